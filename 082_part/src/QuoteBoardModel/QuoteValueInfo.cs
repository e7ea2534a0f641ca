/*
 * Defines the fixed catalogue of quote values a board can show. Each value has an id, short and
 * full display names, a value type and an IsChecked flag. The instances are static and shared, so
 * IsChecked works as global state. ApplySettings writes it from a saved settings tree,
 * CreateSettingItem turns it back into one, and the QuoteItemSettings constructor copies it into
 * new items. GetAll fixes the display order, which differs from the field order.
 */
namespace QuoteBoardModel
{
    using System.Linq;
    using Strings = a.t;

    internal sealed class QuoteValueInfo
    {
        /// <summary>
        /// Each entry passes an id string, then a short name and a full name from loc.key, then the
        /// value type that QuoteItemSettings uses as its dictionary key.
        /// </summary>
        public static readonly QuoteValueInfo Value1 = new(
            Strings.쒔(),
            TradingPlatform.BusinessLayer.loc.key(Strings.쒾()),
            TradingPlatform.BusinessLayer.loc.key(Strings.쒃()),
            쒤쓅.쓢쓤쓛);

        public static readonly QuoteValueInfo Value2 = new(
            Strings.쓅(),
            TradingPlatform.BusinessLayer.loc.key(Strings.쓬()),
            TradingPlatform.BusinessLayer.loc.key(Strings.쒰()),
            쒤쓅.쓢쓤쓸);

        public static readonly QuoteValueInfo Value3 = new(
            Strings.쓁(),
            TradingPlatform.BusinessLayer.loc.key(Strings.쒝()),
            TradingPlatform.BusinessLayer.loc.key(Strings.쓦()),
            쒤쓅.쓢쓤쓈);

        public static readonly QuoteValueInfo Value4 = new(
            Strings.쒂(),
            TradingPlatform.BusinessLayer.loc.key(Strings.쒩()),
            TradingPlatform.BusinessLayer.loc.key(Strings.쓉()),
            쒤쓅.쓢쓤쒄);

        public static readonly QuoteValueInfo Value5 = new(
            Strings.쒘(),
            TradingPlatform.BusinessLayer.loc.key(Strings.쑿()),
            TradingPlatform.BusinessLayer.loc.key(Strings.쒠()),
            쒤쓅.쓢쓤쒓);

        public static readonly QuoteValueInfo Value6 = new(
            Strings.쒯(),
            TradingPlatform.BusinessLayer.loc.key(Strings.쒒()),
            TradingPlatform.BusinessLayer.loc.key(Strings.쓕()),
            쒤쓅.쓢쓤쓗);

        public static readonly QuoteValueInfo Value7 = new(
            Strings.쒞(),
            TradingPlatform.BusinessLayer.loc.key(Strings.쓋()),
            TradingPlatform.BusinessLayer.loc.key(Strings.쓢쒵()),
            쒤쓅.쓢쓤쒦);

        public static readonly QuoteValueInfo Value8 = new(
            Strings.쓢쓢(),
            TradingPlatform.BusinessLayer.loc.key(Strings.쓢쓀()),
            TradingPlatform.BusinessLayer.loc.key(Strings.쓢쓴()),
            쒤쓅.쓢쓤쓧);

        public static readonly QuoteValueInfo Value9 = new(
            Strings.쓢쒇(),
            TradingPlatform.BusinessLayer.loc.key(Strings.쓬()),
            TradingPlatform.BusinessLayer.loc.key(Strings.쓢쑻()),
            쒤쓅.쓢쓤쒷);

        public static readonly QuoteValueInfo Value10 = new(
            Strings.쓢쒁(),
            TradingPlatform.BusinessLayer.loc.key(Strings.쓢쓺()),
            TradingPlatform.BusinessLayer.loc.key(Strings.쓢쓠()),
            쒤쓅.쓢쓤쓝);

        /// <summary>
        /// The combined entries build their names from Value1's and Value2's names with extra
        /// strings around them: the short name joins the two short names and the full name joins
        /// the two full names.
        /// </summary>
        public static readonly QuoteValueInfo Value11 = new(
            Strings.쓢쒤(),
            Strings.쓢쓖() +
            TradingPlatform.BusinessLayer.loc.key(Strings.쒾()) +
            Strings.쓢쓯() +
            TradingPlatform.BusinessLayer.loc.key(Strings.쓬()),
            Strings.쓢쓖() +
            TradingPlatform.BusinessLayer.loc.key(Strings.쒃()) +
            Strings.쓢쓯() +
            TradingPlatform.BusinessLayer.loc.key(Strings.쒰()),
            쒤쓅.쓢쓤쒙);

        /// <summary>
        /// Same pattern as Value11, with one more string added to the end of each name.
        /// </summary>
        public static readonly QuoteValueInfo Value12 = new(
            Strings.쓢쒉(),
            $"{Strings.쓢쓖()}{TradingPlatform.BusinessLayer.loc.key(Strings.쒾())}{Strings.쓢쓯()}{TradingPlatform.BusinessLayer.loc.key(Strings.쓬())}{Strings.쓢쒊()}",
            $"{Strings.쓢쓖()}{TradingPlatform.BusinessLayer.loc.key(Strings.쒃())}{Strings.쓢쓯()}{TradingPlatform.BusinessLayer.loc.key(Strings.쒰())}{Strings.쓢쓏()}",
            쒤쓅.쓢쓤쓍);

        public static readonly QuoteValueInfo Value13 = new(
            Strings.쓢쒹(),
            $"{Strings.쓢쓖()}{TradingPlatform.BusinessLayer.loc.key(Strings.쒾())}{Strings.쓢쓯()}{TradingPlatform.BusinessLayer.loc.key(Strings.쓬())}{Strings.쓢쒜()}",
            $"{Strings.쓢쓖()}{TradingPlatform.BusinessLayer.loc.key(Strings.쒃())}{Strings.쓢쓯()}{TradingPlatform.BusinessLayer.loc.key(Strings.쒰())}{Strings.쓢쒜()}",
            쒤쓅.쓢쓤쓞);

        /// <summary>
        /// Unlike Value11 to Value13, no leading string is added here, and only the full name gets
        /// a trailing string.
        /// </summary>
        public static readonly QuoteValueInfo Value14 = new(
            Strings.쓢쒌(),
            $"{TradingPlatform.BusinessLayer.loc.key(Strings.쒾())}{Strings.쓢쓯()}{TradingPlatform.BusinessLayer.loc.key(Strings.쓬())}",
            $"{TradingPlatform.BusinessLayer.loc.key(Strings.쒃())}{Strings.쓢쓯()}{TradingPlatform.BusinessLayer.loc.key(Strings.쒰())}{Strings.쓢쒿()}",
            쒤쓅.쓢쓤쓐);

        public static readonly QuoteValueInfo Value15 = new(
            Strings.쓢쓮(),
            TradingPlatform.BusinessLayer.loc.key(Strings.쓢쑾()),
            TradingPlatform.BusinessLayer.loc.key(Strings.쓢쓎()),
            쒤쓅.쓢쓤쓄);

        public static readonly QuoteValueInfo Value16 = new(
            Strings.쓢쓤(),
            TradingPlatform.BusinessLayer.loc.key(Strings.쓢쒮()),
            TradingPlatform.BusinessLayer.loc.key(Strings.쓢쒏()),
            쒤쓅.쓢쓤쒲);

        public static readonly QuoteValueInfo Value17 = new(
            Strings.쓢쒥(),
            TradingPlatform.BusinessLayer.loc.key(Strings.쓢쒀()),
            TradingPlatform.BusinessLayer.loc.key(Strings.쓢쒍()),
            쒤쓅.쓢쓤쒟);

        public string Id { get; private set; }
        public string ShortName { get; private set; }
        public string FullName { get; private set; }
        public 쒤쓅 ValueType { get; private set; }

        /// <summary>
        /// Settable on a shared static instance, so changing it for one caller changes it for
        /// everyone who reads these values afterwards.
        /// </summary>
        public bool IsChecked { get; set; }

        private QuoteValueInfo(string id, string shortName, string fullName, 쒤쓅 valueType)
        {
            Id = id;
            ShortName = shortName;
            FullName = fullName;
            ValueType = valueType;
            // Every value starts enabled until ApplySettings loads a saved false.
            IsChecked = true;
        }

        /// <summary>
        /// Returns a new list holding the same 17 shared instances, with Value3 first and Value6
        /// after Value7 and Value8. This order sets the order of the settings checkboxes and of the
        /// QuoteItemSettings dictionary.
        /// </summary>
        internal static System.Collections.Generic.IList<QuoteValueInfo> GetAll()
        {
            return new System.Collections.Generic.List<QuoteValueInfo>()
            {
                Value3,
                Value1,
                Value2,
                Value4,
                Value5,
                Value7,
                Value8,
                Value6,
                Value9,
                Value10,
                Value11,
                Value12,
                Value13,
                Value14,
                Value15,
                Value16,
                Value17,
            };
        }

        /// <summary>
        /// Returns 1 unless obj is a QuoteValueInfo with the same Id. In that case it compares the
        /// value types, so an instance compared with itself gives 0.
        /// </summary>
        public int CompareTo(object obj) => obj is QuoteValueInfo other &&
                                other.Id == Id
                            ? other.ValueType.CompareTo(ValueType)
                            : 1;

        /// <summary>
        /// Finds the first value whose ValueType matches. First throws InvalidOperationException if
        /// no value matches.
        /// </summary>
        internal static QuoteValueInfo FromValueType(쒤쓅 valueType)
        {
            return GetAll().First(info => info.ValueType == valueType);
        }

        /// <summary>
        /// Builds a group setting under the same key that ApplySettings reads. It holds one boolean
        /// child for each value, named by Id, in GetAll order, and each child starts from the
        /// current IsChecked. The child text is the localized FullName, so saving and loading this
        /// group round-trips the flags through ApplySettings.
        /// </summary>
        internal static TradingPlatform.BusinessLayer.SettingItemBooleanLocalized CreateSettingItem() => new(
            Strings.쒕(),
            new System.Collections.Generic.List<TradingPlatform.BusinessLayer.SettingItem>(
                GetAll().Select(info => new TradingPlatform.BusinessLayer.SettingItemBoolean(
                    info.Id,
                    info.IsChecked)
                {
                    Text = TradingPlatform.BusinessLayer.loc._(info.FullName, null, Strings.쒛())
                })),
            0)
        {
            SeparatorGroup = new (TradingPlatform.BusinessLayer.loc._(Strings.쓙(), null, Strings.쒛()))
        };

        /// <summary>
        /// Does nothing if the group key is missing or its value is not a List of SettingItem.
        /// Values with no child of their Id keep their current flag, so older saved settings with
        /// fewer entries still load.
        /// </summary>
        internal static void ApplySettings(TradingPlatform.BusinessLayer.SettingsHolder settings)
        {
            if (settings.TryGetValue(Strings.쒕(), out var settingItem))
            {
                if (settingItem.Value is System.Collections.Generic.List<TradingPlatform.BusinessLayer.SettingItem> items)
                {
                    var holder = new TradingPlatform.BusinessLayer.SettingsHolder(items);
                    foreach (var info in GetAll())
                    {
                        if (holder.TryGetValue(info.Id, out var infoItem))
                        {
                            // A hard cast, so a child whose value is not a bool throws instead of
                            // being skipped.
                            info.IsChecked = (bool)infoItem.Value;
                        }
                    }
                }
            }
        }
    }
}
