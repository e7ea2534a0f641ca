using System;
using TradingPlatform.BusinessLayer.DataBinding;

namespace OrderEntryPanel.Business.ButtonActions
{
    internal class ButtonVisibleConverter : IBindingValueConverter
    {
        public bool TryConvert(object value, Type valueType, IBindableEntity source, out object convertedValue)
        {
            convertedValue = null;
            // Reads visibility from the bound source rather than from value, so the source must be
            // a ButtonAction.
            if (source is not ButtonAction ba)
                return false;

            // A button shows only when it is visible and also not hidden.
            convertedValue = ba.Visible && !ba.Hidden;
            return true;
        }
    }
}
