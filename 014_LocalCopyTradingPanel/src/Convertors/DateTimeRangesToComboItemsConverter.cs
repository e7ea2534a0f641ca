/*
 * Turns a sequence of name-to-range pairs, such as a dictionary of named ranges, into a list of
 * ComboItem, using each key as the label and each DateTimeRange as the value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace LocalCopyTradingPanel.Convertors
{
    public class DateTimeRangesToComboItemsConverter : TradingPlatform.BusinessLayer.DataBinding.IBindingValueConverter
    {
        public bool TryConvert(object value, Type valueType, IBindableEntity source, out object convertedValue)
        {
            convertedValue = null;
            if (value is not IEnumerable<System.Collections.Generic.KeyValuePair<string, DateTimeRange>> dateTimeRanges)
                return false;
            // Items keep the input's enumeration order.
            convertedValue = dateTimeRanges.Select(e => new ComboItem(e.Key, e.Value)).ToList();
            return true;
        }
    }
}
