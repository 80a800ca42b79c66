/*
 * Holds alternate-name configuration elements as an add/remove/clear map keyed by DisplayName, and
 * exposes the protected ConfigurationElementCollection operations as typed public members. The
 * configuration system builds entries through the parameterless CreateNewElement and keys them
 * through GetElementKey, so two entries with the same DisplayName share one key.
 */
using System.Configuration;

namespace Tobii.ISConfig.Common.Utilities.Configuration
{
    public class AlternateNameCollection : ConfigurationElementCollection
    {
        public override ConfigurationElementCollectionType CollectionType => ConfigurationElementCollectionType.AddRemoveClearMap;

        public new string RemoveElementName => base.RemoveElementName;

        public new int Count => base.Count;

        public AlternateNameElement this[int index]
        {
            get { return (AlternateNameElement)BaseGet(index); }
            set
            {
                // Replaces the element at index by removing any current one first, then inserting
                // value at that same position.
                if (BaseGet(index) != null)
                {
                    BaseRemoveAt(index);
                }
                BaseAdd(index, value);
            }
        }

        public new AlternateNameElement this[string name] => (AlternateNameElement)BaseGet(name);

        public new string AddElementName
        {
            get { return base.AddElementName; }
            set { base.AddElementName = value; }
        }

        public new string ClearElementName
        {
            get { return base.ClearElementName; }
            set { base.ClearElementName = value; }
        }

        public int IndexOf(AlternateNameElement name)
        {
            return BaseIndexOf(name);
        }

        public void Add(AlternateNameElement name)
        {
            BaseAdd(name);
        }

        public void Remove(AlternateNameElement name)
        {
            // Removes by the element's DisplayName key, and only if BaseIndexOf finds a match;
            // otherwise it does nothing.
            if (BaseIndexOf(name) >= 0)
            {
                BaseRemove(name.DisplayName);
            }
        }

        public void RemoveAt(int index)
        {
            BaseRemoveAt(index);
        }

        public new void Remove(string name)
        {
            BaseRemove(name);
        }

        public void Clear()
        {
            BaseClear();
        }

        protected sealed override ConfigurationElement CreateNewElement()
        {
            return new AlternateNameElement();
        }

        protected ConfigurationElement CreateNewElement(string displayName)
        {
            return new AlternateNameElement(displayName);
        }

        /// <summary>
        /// DisplayName is the key that the string indexer and Remove(string) look up.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((AlternateNameElement)element).DisplayName;
        }

        /// <summary>
        /// Add goes through here; passing false means that adding an element whose DisplayName is
        /// already present does not throw.
        /// </summary>
        protected override void BaseAdd(ConfigurationElement element)
        {
            BaseAdd(element, false);
        }
    }
}
