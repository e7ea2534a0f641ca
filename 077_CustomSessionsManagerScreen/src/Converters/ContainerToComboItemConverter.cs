/*
 * Converts a CustomSessionsContainer to a ComboItem that shows the container's name and carries
 * the container itself as its Value, and converts back.
 */
#nullable enable
namespace CustomSessionsManagerScreen.Converters
{
    using System;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.DataBinding;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

    /// <summary>
    /// This converter makes it possible to bind a CustomSessionsContainer value to a combo item that has a CustomSessionsContainer Value.
    /// </summary>
    public class ContainerToComboItemConverter : IBindingValueConverter
    {
        /// <inheritdoc/>
        public bool TryConvert(object? value, Type valueType, IBindableEntity source, out object? convertedValue)
        {
            convertedValue = null;

            if (valueType == typeof(CustomSessionsContainer))
            {
                var container = value as CustomSessionsContainer;
                // A null container converts to null instead of an empty-item entry.
                convertedValue = container != null ? new ComboItem(container.Name, container) : null;
                return true;
            }

            // The reverse direction is chosen by the requested type, not by the value's runtime
            // type. Any other requested type fails.
            if (valueType == typeof(ComboItem))
            {
                var comboItem = value as ComboItem;
                // A null item, or one whose Value is not a container, converts to null but still
                // succeeds.
                convertedValue = comboItem != null ? (comboItem.Value as CustomSessionsContainer) : null;
                return true;
            }

            return false;
        }
    }
}
