// Stand-in for the trading platform's API: the view of a number setting item: the user's number is kept within the
// item's minimum and maximum (and its decimal places).
using System;
using System.Globalization;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class SettingItemNumberViewController<T> : SettingItemViewController
        where T : struct, IConvertible
    {
        public SettingItemNumberViewController(IHtmlBindable bindedObject, SettingItem settingItem, string containerClass = null, string parentId = null)
            : base(bindedObject, settingItem, containerClass, parentId)
        {
        }

        protected override bool TryParse(string text, out object value)
        {
            value = null;
            if (!decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal number))
                return false;
            var (minimum, maximum, decimals) = this.SettingItem switch
            {
                SettingItemInteger i => ((decimal)i.Minimum, (decimal)i.Maximum, 0),
                SettingItemDouble d => (ToDecimal(d.Minimum, decimal.MinValue), ToDecimal(d.Maximum, decimal.MaxValue), d.DecimalPlaces),
                _ => (decimal.MinValue, decimal.MaxValue, 28),
            };
            number = Math.Round(Math.Min(maximum, Math.Max(minimum, number)), decimals);
            value = Convert.ChangeType(number, typeof(T), CultureInfo.InvariantCulture);
            return true;
        }

        private static decimal ToDecimal(double value, decimal outside) => value <= (double)decimal.MinValue || value >= (double)decimal.MaxValue ? outside : (decimal)value;
    }
}
