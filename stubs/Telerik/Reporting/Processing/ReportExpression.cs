// Stand-in for the commercial report renderer: evaluates the value of a text box or picture box.
// A value that does not start with "=" is used as it is. An expression is "=" followed by terms
// joined with "+", which are concatenated as text (a single term keeps its own value, e.g. an
// image). Terms: "quoted text", Parameters.Name.Value, Fields.Name (a property of the data row),
// PageNumber and PageCount.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace Telerik.Reporting.Processing
{
    internal class ReportExpression
    {
        private readonly Report report;
        private readonly object row;
        private readonly int pageNumber;
        private readonly int pageCount;

        public ReportExpression(Report report, object row, int pageNumber, int pageCount)
        {
            this.report = report;
            this.row = row;
            this.pageNumber = pageNumber;
            this.pageCount = pageCount;
        }

        public object Evaluate(object value)
        {
            string text = value as string;
            if (text == null || !text.TrimStart().StartsWith("="))
            {
                return value;
            }

            List<string> terms = SplitTerms(text.TrimStart().Substring(1));
            if (terms.Count == 1)
            {
                return this.EvaluateTerm(terms[0]);
            }

            StringBuilder result = new StringBuilder();
            foreach (string term in terms)
            {
                result.Append(Convert.ToString(this.EvaluateTerm(term)));
            }
            return result.ToString();
        }

        /// <summary>
        /// Splits at the "+" signs that are not inside quoted text.
        /// </summary>
        private static List<string> SplitTerms(string expression)
        {
            List<string> terms = new List<string>();
            StringBuilder term = new StringBuilder();
            bool quoted = false;
            foreach (char c in expression)
            {
                if (c == '"')
                {
                    quoted = !quoted;
                }

                if (c == '+' && !quoted)
                {
                    terms.Add(term.ToString().Trim());
                    term.Clear();
                }
                else
                {
                    term.Append(c);
                }
            }
            terms.Add(term.ToString().Trim());
            return terms;
        }

        private object EvaluateTerm(string term)
        {
            if (term.Length >= 2 && term.StartsWith("\"") && term.EndsWith("\""))
            {
                return term.Substring(1, term.Length - 2);
            }

            if (term == "PageNumber")
            {
                return this.pageNumber;
            }

            if (term == "PageCount")
            {
                return this.pageCount;
            }

            string[] parts = term.Split('.');
            if (parts.Length == 3 && parts[0] == "Parameters" && parts[2] == "Value")
            {
                ReportParameter parameter = this.report.ReportParameters[parts[1]];
                if (parameter == null)
                {
                    throw new InvalidOperationException("The report has no parameter '" + parts[1] + "'.");
                }
                return parameter.Value;
            }

            if (parts.Length == 2 && parts[0] == "Fields")
            {
                if (this.row == null)
                {
                    return null;
                }

                PropertyInfo property = this.row.GetType().GetProperty(parts[1]);
                if (property == null)
                {
                    throw new InvalidOperationException("The data row has no field '" + parts[1] + "'.");
                }
                return property.GetValue(this.row, null);
            }

            throw new InvalidOperationException("Unknown expression term '" + term + "'.");
        }
    }
}
