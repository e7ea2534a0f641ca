using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.PresentationLayer.Plugins.OrderEntry;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace OrderEntryPanel.ViewModels
{
    /// <summary>
    /// Converts a brackets mode to a bool that is true only when it equals the mode given to this
    /// converter, for example to drive one option of a group.
    /// </summary>
    internal class BracketsModeConverter : IBindingValueConverter
    {
        private readonly BracketsMode mode;

        public BracketsModeConverter(BracketsMode mode)
        {
            this.mode = mode;
        }

        public bool TryConvert(object value, Type valueType, IBindableEntity source, out object convertedValue)
        {
            convertedValue = null;
            if (value is not BracketsMode m)
                return false;

            convertedValue = m == mode;
            return true;
        }
    }

    /// <summary>
    /// Two-way bridge between a BracketsMode and a combo SelectItem whose Value holds the enum as
    /// an int.
    /// </summary>
    internal class BracketsModeComboConverter : IBindingValueConverter
    {
        public bool TryConvert(object value, Type valueType, IBindableEntity source, out object convertedValue)
        {
            convertedValue = null;
            if (value is BracketsMode mode)
            {
                convertedValue = new SelectItem(null, (int)mode);
                return true;
            }

            if (value is SelectItem s)
            {
                // The cast assumes s.Value holds a boxed int; a value of another type throws here
                // instead of returning false.
                convertedValue = (BracketsMode)s.Value;
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Picks the active value of the setting named settingName out of a settings collection; fails
    /// when the setting is absent or not of type TValue.
    /// </summary>
    internal class ComboBindingConverter<TValue>(string settingName) : IBindingValueConverter
    {
        public bool TryConvert(object value, Type valueType, IBindableEntity source, out object convertedValue)
        {
            convertedValue = null;
            if (value is not IEnumerable<SettingItem> settings || !settings.TryGetValue(settingName, out TValue activeValue))
                return false;

            convertedValue = activeValue;
            return true;
        }
    }

    internal class OrderTypeListConverter : IBindingValueConverter
    {
        public bool TryConvert(object value, Type valueType, IBindableEntity source, out object convertedValue)
        {
            convertedValue = null;
            if (value is not OrderType[] orderTypes)
                return false;

            convertedValue = orderTypes.Select(o => new ComboItem(o.Name, o)).ToList();
            return true;
        }
    }

    internal class OrderTypeConveter:IBindingValueConverter
    {
        public bool TryConvert(object value, Type valueType, IBindableEntity source, out object convertedValue)
        {
            convertedValue = null;

            // A null order type counts as a successful conversion to null, so the combo can be
            // cleared.
            if (value is null)
                return true;
            
            if (value is OrderType ot)
            {
                convertedValue = new ComboItem(ot.Name, ot);
                return true;
            }

            if (value is ComboItem ci)
            {
                convertedValue = ci.Value as OrderType;
                // A combo item whose value is not an OrderType is reported as a failed conversion.
                return convertedValue != null;
            }

            return false;
        }
    }

    internal class OrderTypesConveter:IBindingValueConverter
    {
        public bool TryConvert(object value, Type valueType, IBindableEntity source, out object convertedValue)
        {
            convertedValue = null;

            if (value is not ICollection orderTypes)
                return false;
            // Shows only the number of order types next to a localized caption, not their names.
            convertedValue = $"{loc._("_text_ot_order_types", null, "OrderTypes")}: {orderTypes.Count}";
            return true;
        }
    }
}
