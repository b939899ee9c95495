/*
 * Converts an ItemId to and from one delimited string, with null standing for a missing ID in both
 * directions.
 */
using System;
using Common;

namespace DataObjects
{
    /// <summary>
    /// The stored form of an ItemId: "resource|name|usage" (usage empty when there is none).
    /// </summary>
    internal static class ItemIdText
    {
        private const char SEPARATOR = '|';

        internal static string ToText(ItemId id)
        {
            if (id == null)
            {
                return null;
            }
            // A null usage is written as empty, so it reads back as empty, not null.
            return id.Resource.ToString() + SEPARATOR + id.Name + SEPARATOR + (id.Usage ?? string.Empty);
        }

        internal static ItemId FromText(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            // The limit of three keeps later separators inside the usage, so "R|a|b|c" gives name
            // "a" and usage "b|c".
            string[] parts = text.Split(new[] { SEPARATOR }, 3);
            ResourceType resource;
            Enum.TryParse(parts[0], out resource);
            return new ItemId(parts.Length > 1 ? parts[1] : string.Empty, parts.Length > 2 ? parts[2] : null, resource);
        }
    }
}
