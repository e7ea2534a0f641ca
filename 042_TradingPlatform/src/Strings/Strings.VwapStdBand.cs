/*
 * Adds the VWAP band settings' names to the shared Strings class as parameterless static methods
 * rather than properties, so callers write AreaColorKey() with parentheses. Each still returns its
 * own identifier through nameof. Names here share one member space with the property-style parts
 * of Strings, so none may repeat a name used there.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// The VWAP bands' (VwapStdBand) setting keys and texts; each gives its own name.
    /// </summary>
    internal static partial class Strings
    {
        /// <summary>
        /// Key and text members come in pairs, such as AreaColorKey and AreaColorText. Each returns
        /// its own name, so a pair always yields two different strings, for example "AreaColorKey"
        /// and "AreaColorText".
        /// </summary>
        internal static string AreaColorKey() => nameof(AreaColorKey);
        internal static string AreaColorText() => nameof(AreaColorText);
        internal static string DefaultLabelPrefix() => nameof(DefaultLabelPrefix);
        internal static string ForwardExtensionsAreaColorKey() => nameof(ForwardExtensionsAreaColorKey);
        internal static string ForwardExtensionsAreaColorText() => nameof(ForwardExtensionsAreaColorText);
        internal static string ForwardExtensionsKey() => nameof(ForwardExtensionsKey);
        internal static string ForwardExtensionsLineStyleKey() => nameof(ForwardExtensionsLineStyleKey);
        internal static string ForwardExtensionsLineStyleText() => nameof(ForwardExtensionsLineStyleText);
        internal static string ForwardExtensionsText() => nameof(ForwardExtensionsText);
        internal static string ForwardExtensionsTypeKey() => nameof(ForwardExtensionsTypeKey);
        internal static string ForwardExtensionsTypeText() => nameof(ForwardExtensionsTypeText);
        internal static string LabelColorKey() => nameof(LabelColorKey);
        internal static string LabelColorText() => nameof(LabelColorText);
        internal static string LabelFontFamily() => nameof(LabelFontFamily);
        internal static string LabelFontKey() => nameof(LabelFontKey);
        internal static string LabelFontText() => nameof(LabelFontText);
        internal static string LabelText() => nameof(LabelText);
        internal static string LabelTextKey() => nameof(LabelTextKey);
        internal static string LineStyleKey() => nameof(LineStyleKey);
        internal static string LineStyleText() => nameof(LineStyleText);
        /// <summary>
        /// LocalizationGroup, like the rest, returns only its own name, "LocalizationGroup". Every
        /// call gives the same constant string.
        /// </summary>
        internal static string LocalizationGroup() => nameof(LocalizationGroup);
        internal static string PriceMarkerKey() => nameof(PriceMarkerKey);
        internal static string PriceMarkerText() => nameof(PriceMarkerText);
        internal static string ShowKey() => nameof(ShowKey);
        internal static string ShowLabelKey() => nameof(ShowLabelKey);
        internal static string ShowLabelText() => nameof(ShowLabelText);
        internal static string ShowText() => nameof(ShowText);
        internal static string ValueKey() => nameof(ValueKey);
        internal static string ValueText() => nameof(ValueText);
        internal static string ValueTypeKey() => nameof(ValueTypeKey);
        internal static string ValueTypeText() => nameof(ValueTypeText);
    }
}
