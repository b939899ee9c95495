/*
 * Returns a string-to-string map for a locale; callers that omit the locale get "en-US".
 */
using System.Collections.Generic;

namespace LocksmithBusinessLogic.Localization
{
    public interface IDisplayStringsManager
    {
        Dictionary<string, string> Get(string locale = "en-US");
    }
}
