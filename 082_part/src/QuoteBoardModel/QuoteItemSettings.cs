/*
 * Holds the settings of one quote item: its identifier, a type tag, style, range, symbol, text
 * colour and a map from value type to an on/off flag. A new instance starts from Hour1, the
 * selected theme's info colour and the IsChecked flag each QuoteValueInfo has at that moment.
 * Because ApplySettings on QuoteValueInfo changes those flags on shared static instances, new
 * settings always reflect the last applied choice. FromItem instead copies an existing QuoteItem's
 * state and value flags.
 */
namespace QuoteBoardModel
{
    using System.Collections.Generic;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Plugins;

    internal class QuoteItemSettings
    {
        public System.Guid ID { get; private set; }

        public 쒤쒩 Type { get; private set; }

        public QuoteItemStyle Style { get; set; }

        public QuoteRange Range { get; set; }

        public TradingPlatform.BusinessLayer.Symbol Symbol { get; set; }

        public System.Drawing.Color TextColor { get; set; }

        public Dictionary<쒤쓅, bool> Values { get; set; }

        public QuoteItemSettings(System.Guid id, 쒤쒩 type)
        {
            ID = id;
            Type = type;
            Style = QuoteItemStyle.쓢쓤쒵;
            Range = QuoteRange.Hour1;
            TextColor = Application.Instance.Themes.SelectedTheme.InfoColor;
            Values = new Dictionary<쒤쓅, bool>();

            foreach (var info in QuoteValueInfo.GetAll())
            {
                Values.Add(
                    info.ValueType,
                    info.IsChecked);
            }
        }

        internal static QuoteItemSettings FromItem(QuoteItem item)
        {
            // Dictionary.Add throws ArgumentException if two entries in item.Values share a
            // ValueType, so each value type may appear only once in the item.
            var values = new Dictionary<쒤쓅, bool>();

            foreach (var value in item.Values)
            {
                values.Add(value.Info.ValueType, value.Info.IsChecked);
            }

            // The constructor runs before the initializer, so it still reads the current theme and
            // QuoteValueInfo flags, and the initializer then replaces those defaults with the
            // item's own state and value map.
            return new QuoteItemSettings(item.Id, 쒤쒩.쓢쓤쑼)
            {
                Symbol = item.State.Symbol,
                Range = item.State.Range,
                Style = item.State.Style,
                TextColor = item.State.TextColor,
                Values = values,
            };
        }
    }
}
