using System;
using System.Linq; 
using Common;

namespace LocksmithBusinessLogic
{
    public static class DatUtil
    {
        private const Char DatUsageDelimeter = '-';

        /// <summary>
        /// Builds an ItemID from the specified string.  This string may be
        /// an Id in it's own right, or it may be a name-usage combination, 
        /// where the item name and usage is delimitted with a dash.
        /// </summary>
        public static ItemId GetItemId(String cid)
        {
            ItemId cidObj;
            // A name with more than one dash yields only the first two parts as name and usage,
            // and the rest is dropped.
            var split = cid.Split(DatUsageDelimeter);
            // With no dash the whole string is the id, so "Name-Usage" splits but "Name" does not.
            if (split.Count() > 1)
            {
                cidObj = new ItemId(split[INAME], split[IUSAGE]);
            }
            else
            {
                cidObj = new ItemId(cid);
            }

            return cidObj;
        }

        public static String GetConfigItemId(ItemId id)
        {
            if (!id.HasUsage)
            {
                return (id.Name);
            }

            // Joins name and usage with the same dash that GetItemId splits on, so ids made here
            // parse back the same way.
            return (String.Format("{0}{1}{2}", id.Name, DatUsageDelimeter, id.Usage));
        }

        #region Localized Values
        private const Int32 INAME = 0;
        private const Int32 IUSAGE = 1;
        #endregion
    }
}
