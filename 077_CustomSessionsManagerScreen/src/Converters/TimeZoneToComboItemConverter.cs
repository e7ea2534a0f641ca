#nullable enable
namespace CustomSessionsManagerScreen.Converters
{
    using System;
    using TradingPlatform.BusinessLayer.DataBinding;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

    /// <summary>
    /// This converter makes it possible to bind a TimeZone value to a combo item that has a TimeZone Value.
    /// </summary>
    public class TimeZoneToComboItemConverter : IBindingValueConverter
    {
        /// <inheritdoc/>
        public bool TryConvert(object? value, Type valueType, IBindableEntity source, out object? convertedValue)
        {
            convertedValue = null;

            // Null is checked before the type tests, so it succeeds in either direction with no
            // item and no time zone.
            if (value == null)
            {
                return true;
            }

            if (value is TradingPlatform.BusinessLayer.TimeZone timeZone)
            {
                convertedValue = new ComboItem(timeZone.ToString(), timeZone);
                return true;
            }

            var comboItem = value as ComboItem;

            if (comboItem != null)
            {
                // A ComboItem with a null Value reports failure, so choosing an empty entry leaves
                // the stored time zone unchanged.
                convertedValue = (TradingPlatform.BusinessLayer.TimeZone?)comboItem.Value;
                return convertedValue != null;
            }

            return false;
        }
    }
}
