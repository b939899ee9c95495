namespace LocksmithBusinessLogic.Localization
{
    using System.Collections.Generic;

    using System.Globalization;


    using System.Resources;

    /// <summary>
    /// Builds one key-to-text table per call from four resource groups for the requested language.
    /// </summary>
    public class DisplayStringsManager : IDisplayStringsManager
    {
        /// <summary>
        /// The get.
        /// </summary>
        /// <param name="locale">
        /// The locale.
        /// </param>
        /// <returns>
        /// The <see cref="Dictionary"/>.
        /// </returns>
        public Dictionary<string, string> Get(string locale = "en-US")
        {
            CultureInfo culture;

            // The match is exact and case-sensitive. Any value other than "zh-CHS", including
            // "zh-chs" or null, uses the invariant culture, meaning the neutral resources.
            switch (locale)
            {
                case "en-US":
                    culture = CultureInfo.InvariantCulture;
                    break;
                case "zh-CHS":
                    // .NET culture names are case-insensitive, so "ZH-CHS" resolves to the same
                    // culture as "zh-CHS".
                    culture = new CultureInfo("ZH-CHS");
                    break;
                default:
                    culture = CultureInfo.InvariantCulture;
                    break;
            }

            var results = new Dictionary<string, string>();

            // Merge order sets precedence: assessment strings win over constraint, policy and
            // resources strings when the same lower-cased key appears in more than one group.
            results = GetAssessmentStrings(culture);
            MergeDictionaries(results, GetConstraintStrings(culture));
            MergeDictionaries(results, GetPolicyStrings(culture));
            MergeDictionaries(results, GetResourcesStrings(culture));

            return results;
        }

        /// <summary>
        /// The get assessment strings.
        /// </summary>
        /// <param name="culture">
        /// The culture.
        /// </param>
        /// <returns>
        /// The <see cref="Dictionary"/>.
        /// </returns>
        private Dictionary<string, string> GetAssessmentStrings(CultureInfo culture)
        {
            var results = new Dictionary<string, string>();

            this.AddStrings(results, AssessmentStrings.ResourceManager, culture);

            return results;
        }

        /// <summary>
        /// The get constraint strings.
        /// </summary>
        /// <param name="culture">
        /// The culture.
        /// </param>
        /// <returns>
        /// The <see cref="Dictionary"/>.
        /// </returns>
        private Dictionary<string, string> GetConstraintStrings(CultureInfo culture)
        {
            var results = new Dictionary<string, string>();

            this.AddStrings(results, ConstraintStrings.ResourceManager, culture);

            return results;
        }

        /// <summary>
        /// The get policy strings.
        /// </summary>
        /// <param name="culture">
        /// The culture.
        /// </param>
        /// <returns>
        /// The <see cref="Dictionary"/>.
        /// </returns>
        private Dictionary<string, string> GetPolicyStrings(CultureInfo culture)
        {
            var results = new Dictionary<string, string>();

            this.AddStrings(results, PolicyStrings.ResourceManager, culture);

            return results;
        }

        /// <summary>
        /// The get resources strings.
        /// </summary>
        /// <param name="culture">
        /// The culture.
        /// </param>
        /// <returns>
        /// The <see cref="Dictionary"/>.
        /// </returns>
        private Dictionary<string, string> GetResourcesStrings(CultureInfo culture)
        {
            var results = new Dictionary<string, string>();

            this.AddStrings(results, ResourcesStrings.ResourceManager, culture);

            return results;
        }

        /// <summary>
        /// The add strings.
        /// </summary>
        /// <param name="results">
        /// The results.
        /// </param>
        /// <param name="resourceManager">
        /// The resource manager.
        /// </param>
        /// <param name="culture">
        /// The culture.
        /// </param>
        private void AddStrings(IDictionary<string, string> results, ResourceManager resourceManager, CultureInfo culture = null)
        {
            // Parent cultures are added first, down to the neutral resources, so a zh-CHS set
            // overrides them and default texts remain for keys it lacks.
            if (culture != null && !culture.Equals(CultureInfo.InvariantCulture))
            {
                this.AddStrings(results, resourceManager, culture.Parent);
            }

            // With createIfNotExists and tryParents both true, the set is loaded on demand and
            // falls back through parent cultures to the neutral resources when none exists.
            var enumerator = resourceManager.GetResourceSet(culture, true, true).GetEnumerator();

            while (enumerator.MoveNext())
            {
                // Keys are lower-cased so lookups ignore case. Within one resource set, two keys
                // differing only in case collapse to one entry, and the indexer keeps whichever
                // the enumerator yields last.
                results[enumerator.Key.ToString().ToLower()] = enumerator.Value.ToString();
            }
        }
        /// <summary>
        /// The merge dictionaries.
        /// </summary>
        /// <param name="results">
        /// The results.
        /// </param>
        /// <param name="input">
        /// The input.
        /// </param>
        private void MergeDictionaries(IDictionary<string, string> results, IDictionary<string, string> input)
        {
            var enumerator = input.GetEnumerator();

            while (enumerator.MoveNext())
            {
                try
                {
                    // Add throws on a key already present, so the first group to supply a key
                    // keeps its value and later groups cannot override it.
                    results.Add(enumerator.Current.Key, enumerator.Current.Value);
                }
                catch (System.Exception)
                {
                    // This may collide with an existing key which would throw a exception
                }
            }
        }
    }
}
