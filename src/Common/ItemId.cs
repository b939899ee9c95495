using System;
using System.Runtime.Serialization;

namespace Common
{
    /// <summary>
    /// Identity of a policy label, policy control, device item or other named item. An id is a
    /// name with an optional usage ("Name-Usage" in configuration item ids) and the resource
    /// the item's value comes from. Two ids are equal when name, usage and resource are equal;
    /// IdentityMatches compares name and usage only. Ordering is by name, usage (ordinal), then
    /// resource. It travels in the recommendations the WCF operations return.
    /// </summary>
    [DataContract]
    public sealed class ItemId : IEquatable<ItemId>, IComparable<ItemId>, IComparable
    {
        private const char UsageDelimiter = '-';

        public ItemId(string name)
            : this(name, null, ResourceType.PolicyLabel)
        {
        }

        public ItemId(string name, string usage)
            : this(name, usage, ResourceType.PolicyLabel)
        {
        }

        public ItemId(string name, ResourceType resource)
            : this(name, null, resource)
        {
        }

        public ItemId(string name, string usage, ResourceType resource)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            this.Name = name;
            this.Usage = string.IsNullOrEmpty(usage) ? null : usage;
            this.Resource = resource;
        }

        [DataMember]
        public string Name { get; private set; }

        [DataMember]
        public string Usage { get; private set; }

        public bool HasUsage
        {
            get { return this.Usage != null; }
        }

        [DataMember]
        public ResourceType Resource { get; private set; }

        /// <summary>
        /// The id as the device platform knows it: the name, or "Name-Usage".
        /// </summary>
        public string GetConfigItemId()
        {
            return this.HasUsage ? this.Name + UsageDelimiter + this.Usage : this.Name;
        }

        /// <summary>
        /// True when the other id names the same item (same name and usage), whatever resource
        /// each says its value comes from.
        /// </summary>
        public bool IdentityMatches(ItemId other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            return string.Equals(this.Name, other.Name, StringComparison.Ordinal)
                && string.Equals(this.Usage, other.Usage, StringComparison.Ordinal);
        }

        public bool Equals(ItemId other)
        {
            return this.IdentityMatches(other) && this.Resource == other.Resource;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as ItemId);
        }

        public override int GetHashCode()
        {
            int hash = StringComparer.Ordinal.GetHashCode(this.Name);
            if (this.Usage != null)
            {
                hash = (hash * 397) ^ StringComparer.Ordinal.GetHashCode(this.Usage);
            }

            return (hash * 397) ^ (int)this.Resource;
        }

        public int CompareTo(ItemId other)
        {
            if (ReferenceEquals(other, null))
            {
                return 1;
            }

            int result = string.CompareOrdinal(this.Name, other.Name);
            if (result == 0)
            {
                result = string.CompareOrdinal(this.Usage, other.Usage);
            }

            return result != 0 ? result : this.Resource.CompareTo(other.Resource);
        }

        int IComparable.CompareTo(object obj)
        {
            if (obj != null && !(obj is ItemId))
            {
                throw new ArgumentException("Object is not an ItemId.", "obj");
            }

            return this.CompareTo((ItemId)obj);
        }

        public static bool operator ==(ItemId left, ItemId right)
        {
            return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
        }

        public static bool operator !=(ItemId left, ItemId right)
        {
            return !(left == right);
        }

        public override string ToString()
        {
            return this.GetConfigItemId();
        }
    }
}
