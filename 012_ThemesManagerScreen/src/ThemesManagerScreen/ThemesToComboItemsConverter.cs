/*
 * Turns any sequence of themes into a list of combo-box items, each labelled with the theme's
 * name, holding the theme itself as its value and keeping its separator group; anything that is
 * not a theme sequence, null included, is refused.
 */
namespace ThemesManagerScreen
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TradingPlatform.BusinessLayer.DataBinding;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
    
    class ThemesToComboItemsConverter : IBindingValueConverter
    {
        public bool TryConvert(object value, Type valueType, IBindableEntity source, out object convertedValue)
        {
            convertedValue = null;

            if (value is not IEnumerable<ITheme> themes)
                return false;

            // ToList builds the items once, so the bound list does not re-run the projection each
            // time it is enumerated.
            convertedValue = themes
                .Select(theme => new ComboItem(theme.Name, (IComparable)theme)
                {
                    SeparatorGroup = theme.GetSeparatorGroup(),
                })
                .ToList();

            return true;
        }
    }
}
