/*
 * Converts in both directions between a theme and the combo-box entry that shows it. A theme
 * becomes an item labelled with its name, holding the theme itself as its value and keeping its
 * separator group, and an item is turned back into the theme it holds.
 */
namespace ThemesManagerScreen
{
    using System;
    using TradingPlatform.BusinessLayer.DataBinding;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

    class ThemeToComboItemConverter : IBindingValueConverter
    {
        public bool TryConvert(object value, Type valueType, IBindableEntity source, out object convertedValue)
        {
            convertedValue = null;

            // A null value counts as a successful conversion to null, so an empty selection is not
            // a failure.
            if (value == null)
                return true;

            if (value is ITheme theme)
            {
                convertedValue = new ComboItem(theme.Name, (IComparable)theme)
                {
                    SeparatorGroup = theme.GetSeparatorGroup(),
                };

                return true;
            }

            if (value is ComboItem comboItem)
            {
                convertedValue = comboItem.Value as ITheme;
                // An item whose value is not a theme reports failure rather than passing null on.
                return convertedValue is not null;
            }

            return false;
        }
    }
}
