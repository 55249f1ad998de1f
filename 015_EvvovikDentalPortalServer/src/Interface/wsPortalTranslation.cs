/*
 * A translation list holds a list type and an ItemList. The ItemList is a string dictionary whose
 * CollectionDataContract names each entry "translation", with "key" and "value" children.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract()]
    public class wsTranslationList
    {
        [DataMember]
        public wsTranslationListType ListType { get; set; }

        [DataMember]
        public ItemList List { get; set; }
        // The identifier that 041's profile maps to TranslationList.Uid.
        [DataMember]
        public System.Guid Guid { get; set; }
    }

    [CollectionDataContract(
        Name = "ItemList",
        ItemName = "translation",
        KeyName = "key",
        ValueName = "value")]
    public class ItemList : Dictionary<string, string>
    {
        public ItemList() { }

        /// <summary>
        /// Copies each pair into this dictionary, which uses the default ordinal comparer whatever
        /// comparer the source had; a null argument throws at the foreach.
        /// </summary>
        public ItemList(Dictionary<string, string> dictionary)
        {
            Clear();
            foreach (KeyValuePair<string, string> pair in dictionary)
                Add(pair.Key, pair.Value);
        }
    }
}
