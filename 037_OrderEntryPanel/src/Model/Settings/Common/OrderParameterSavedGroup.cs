/*
 * Names a group of saved order parameters, identified by a short GUID-based id and serialized as
 * id, name and name index.
 */
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils.Extensions;

namespace OrderEntryPanel.Model.Settings.Common
{
    internal class OrderParameterSavedGroup : IUniqueID, ICustomizable
    {
        public string UniqueId { get; private set; }

        public string Name { get; set; }

        /// <summary>
        /// Tells apart groups with the same name; ToString appends it in parentheses when it is
        /// positive.
        /// </summary>
        public int NameIndex { get; set; }

        public IList<SettingItem> Settings
        {
            get
            {
                return [
                    new SettingItemString("id", UniqueId),
                    new SettingItemString("name", Name),
                    new SettingItemInteger("nameIndex", NameIndex),
                    ];
            }
            set
            {
                // The parameterless constructor leaves UniqueId null until Settings is assigned.
                UniqueId = value.GetValue<string>("id");
                Name = value.GetValue<string>("name");
                NameIndex = value.GetValue<int>("nameIndex");
            }
        }

        public OrderParameterSavedGroup()
        { 
        }

        public OrderParameterSavedGroup(string name, int nameIndex = 0)
        {
            UniqueId = GuidExtensions.ToShortString(System.Guid.NewGuid());
            Name = name;
            NameIndex = nameIndex;
        }

        public override string ToString()
        {
            // For example, "Scalp" with index 2 gives "Scalp (2)", while index 0 gives just
            // "Scalp".
            if (NameIndex > 0)
                return $"{Name} ({NameIndex})";
            return Name;
        }
    }
}
