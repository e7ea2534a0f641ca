/*
 * Converts between one SlTpHolder and a collection of them, in both directions. A single holder is
 * wrapped in a one-element list. For a collection, only its first holder is kept. When the value
 * is neither, as with null, the requested valueType decides what comes back: an empty list for
 * SlTpHolder, or null for IList<SlTpHolder>.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;

namespace OrderEntryPanel.ViewModels
{
    internal class SlTpHolderConverter : IBindingValueConverter
    {
        public bool TryConvert(object value, Type valueType, IBindableEntity source, out object convertedValue)
        {
            if (value is SlTpHolder holder)
            {
                convertedValue = new List<SlTpHolder> { holder };
                return true;
            }

            if (value is IEnumerable<SlTpHolder> holders)
            {
                // An empty sequence yields null, and holders after the first are dropped.
                convertedValue = holders.FirstOrDefault();
                return true;
            }

            // Reached only when value is neither a holder nor a holder sequence, for example null.
            if (valueType == typeof(SlTpHolder))
            {
                convertedValue = new List<SlTpHolder>();
                return true;
            }

            if (valueType == typeof(IList<SlTpHolder>))
            {
                convertedValue = null;
                return true;
            }

            // Any other target type fails the conversion.
            convertedValue = null;
            return false;
        }
    }
}
