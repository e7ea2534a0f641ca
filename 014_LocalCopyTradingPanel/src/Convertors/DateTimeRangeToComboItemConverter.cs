/*
 * Wraps a DateTimeRange in a ComboItem for display and unwraps it again. Every range gets the same
 * fixed label, so the label never shows the range's dates.
 */
using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.BusinessLayer.Utils;

namespace LocalCopyTradingPanel.Convertors
{
    public class DateTimeRangeToComboItemConverter : IBindingValueConverter
    {
        public bool TryConvert(object value, Type valueType, IBindableEntity source, out object convertedValue)
        {
            convertedValue = null;
            // Null converts successfully to null, while an item whose value is not a DateTimeRange
            // fails.
            if (value == null)
                return true;
            if (value is DateTimeRange dateTimeRange)
            {
                convertedValue = new ComboItem("Custom Date Range", dateTimeRange);
                return true;
            }
            if (value is ComboItem comboItem)
            {
                convertedValue = comboItem.Value as DateTimeRange;
                return convertedValue != null;
            }
            return false;
        }
    }
}
