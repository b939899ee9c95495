/*
 * Collects the recommendations produced by an assessment and answers whether any can be fixed
 * automatically or concern the identity certificate.
 */
using System;
using System.Collections.Generic;
using DataObjects;
using LocksmithCore;
using EapXmlRepository;
using PolicyFramework;
using Common;
using System.Xml.XPath;

namespace AssessmentRemediation {
    public class AssessmentResults {
        List<Recommendation> recommendations;
        
        public AssessmentResults() {
            recommendations = new List<Recommendation>();
        }

        /// <summary>
        /// Stores the given list itself, so additions made here are visible through the caller's
        /// reference too.
        /// </summary>
        public AssessmentResults(List<Recommendation> recommendations) {
            this.recommendations = recommendations;
        }

        public List<Recommendation> Recommendations {
            get { return recommendations; }
        }

        /// <summary>
        /// Returns true as soon as one recommendation allows automatic remediation, and false for
        /// an empty list.
        /// </summary>
        public bool HasFixableAutomaticRecommendations() {
            foreach (Recommendation rec in recommendations) {
                if (rec.OkForAutomaticRemediation()) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Matches with Equals against the plain string IdentityCertificate.
        /// </summary>
        public bool HasIdentityCertificateRecommendations() {
            foreach (Recommendation rec in recommendations) {
                if (rec.AssessmentItemId.Equals("IdentityCertificate")) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first recommendation whose id IdentityMatches an ItemId named
        /// IdentityCertificate. When none matches, recommendation is null and the result is false.
        /// </summary>
        public bool GetIdentityCertificateRecommendation(out Recommendation recommendation) {
            recommendation = null;
            foreach (Recommendation rec in recommendations) {
                if (rec.AssessmentItemId.IdentityMatches(new ItemId("IdentityCertificate"))) {
                    recommendation = rec;
                    return true;
                }
            }
            return false;
        }

        public void AddRecommendation(Recommendation recommendation) {
            this.recommendations.Add(recommendation);
        }
    }
}
