/*
 * Converts a connection id string to a ComboItem and back. Going forward, it looks the id up in
 * the platform's connection list to get the display name. Going back, it returns the item's string
 * Value.
 */
#nullable enable
namespace CustomSessionsManagerScreen.Converters
{
    using System;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.DataBinding;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

    /// <summary>
    /// This converter makes it possible to bind a string value to a combo item that has a string Value.
    /// </summary>
    public class ConnectionIdToComboItemConverter : IBindingValueConverter
    {
        /// <inheritdoc/>
        public bool TryConvert(object? value, Type valueType, IBindableEntity source, out object? convertedValue)
        {
            convertedValue = null;

            if (valueType == typeof(string))
            {
                string? str = value as string;
                // A null id, or one equal to the empty-item name, becomes the empty entry with a
                // null Value. If the connection lookup returns null, the item's display text is
                // null.
                convertedValue = (str != null) && str != StringTable.EmptyItemName() ? new ComboItem(Core.Instance.Connections[str]?.Name, str) : new ComboItem(StringTable.EmptyItemName(), null);
                return true;
            }

            // Any requested type other than string is handled in reverse. A ComboItem whose Value
            // is not a string converts to null but still reports success.
            var comboItem = value as ComboItem;

            if (comboItem != null)
            {
                convertedValue = comboItem.Value as string;
                return true;
            }

            return false;
        }
    }
}
