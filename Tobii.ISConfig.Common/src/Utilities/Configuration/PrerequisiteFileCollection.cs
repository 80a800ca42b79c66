/*
 * Typed add/remove/clear map of PrerequisiteFileElement entries keyed by their integer Identifier;
 * FileElement uses it for prerequisiteFiles. Because the key is an int, the string indexer and
 * Remove(string) first parse the text with int.Parse, so only numeric text works: "3" finds the
 * entry whose identifier is 3, while "abc" throws FormatException.
 */
using System.Configuration;

namespace Tobii.ISConfig.Common.Utilities.Configuration
{
    public class PrerequisiteFileCollection : ConfigurationElementCollection
    {
        public override ConfigurationElementCollectionType CollectionType => ConfigurationElementCollectionType.AddRemoveClearMap;

        public new string RemoveElementName => base.RemoveElementName;

        public new int Count => base.Count;

        public PrerequisiteFileElement this[int index]
        {
            get { return (PrerequisiteFileElement)BaseGet(index); }
            set
            {
                // Replaces the element at index by removing any current one, then inserting value
                // at the same position.
                if (BaseGet(index) != null)
                {
                    BaseRemoveAt(index);
                }
                BaseAdd(index, value);
            }
        }

        public new PrerequisiteFileElement this[string name] => (PrerequisiteFileElement)BaseGet(int.Parse(name));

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

        public int IndexOf(PrerequisiteFileElement name)
        {
            return BaseIndexOf(name);
        }

        public void Add(PrerequisiteFileElement name)
        {
            BaseAdd(name);
        }

        public void Remove(PrerequisiteFileElement prereq)
        {
            if (BaseIndexOf(prereq) >= 0)
            {
                // Removes by the boxed Identifier key, and only after BaseIndexOf finds a match.
                BaseRemove(prereq.Identifier);
            }
        }

        public void RemoveAt(int index)
        {
            BaseRemoveAt(index);
        }

        public new void Remove(string name)
        {
            BaseRemove(int.Parse(name));
        }

        public void Clear()
        {
            BaseClear();
        }

        protected sealed override ConfigurationElement CreateNewElement()
        {
            return new PrerequisiteFileElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            // The key is a boxed int, so lookups must pass an int rather than its string form,
            // which is why the string members parse first.
            return ((PrerequisiteFileElement)element).Identifier;
        }

        protected override void BaseAdd(ConfigurationElement element)
        {
            // Passing false means that adding an element whose Identifier already exists does not
            // throw.
            BaseAdd(element, false);
        }
    }
}
