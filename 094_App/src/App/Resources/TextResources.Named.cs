/*
 * Adds to the partial TextResources class static members that each return their own identifier via
 * nameof. The first group are read-only properties, read without parentheses; the Hangul-named
 * group are parameterless methods, called with them. Both kinds yield the same sort of value, and
 * neither keeps state. Because the class is partial, these names share one type with its other
 * parts and must not be declared there again. Nothing here reads a table or resource file, so
 * every result is known at build time even though none of the members is const.
 */
namespace App.Resources
{
    /// <summary>
    /// The names that the panel and its rows call and that the table doesn't hold: each gives its own name
    /// (no entry of the table is guessed or decoded).
    /// </summary>
    internal partial class TextResources
    {
        /// <summary>
        /// Each property is expression-bodied with no backing field, so reading
        /// DisplayQuantityInLots always returns the literal "DisplayQuantityInLots".
        /// </summary>
        internal static string DisplayQuantityInLots => nameof(DisplayQuantityInLots);
        internal static string controlTable => nameof(controlTable);
        internal static string controlTopToolbar => nameof(controlTopToolbar);
        /// <summary>
        /// The prefixes are part of the returned text, so g_border gives "g_border" and gr_border
        /// gives "gr_border": two distinct keys despite the shared tail.
        /// </summary>
        internal static string g_background => nameof(g_background);
        internal static string g_bgColor => nameof(g_bgColor);
        internal static string g_border => nameof(g_border);
        internal static string g_cellBorder => nameof(g_cellBorder);
        internal static string g_formatSettings => nameof(g_formatSettings);
        internal static string g_level1Panel => nameof(g_level1Panel);
        internal static string g_line => nameof(g_line);
        internal static string g_lines => nameof(g_lines);
        internal static string g_oi => nameof(g_oi);
        internal static string g_panelSettings => nameof(g_panelSettings);
        internal static string g_position => nameof(g_position);
        internal static string g_pricePair => nameof(g_pricePair);
        internal static string g_priceText => nameof(g_priceText);
        internal static string g_text => nameof(g_text);
        internal static string g_theoreticalPrice => nameof(g_theoreticalPrice);
        internal static string g_visual => nameof(g_visual);
        internal static string g_vol => nameof(g_vol);
        internal static string gr_border => nameof(gr_border);
        internal static string gr_chart => nameof(gr_chart);
        internal static string gr_level1Panel => nameof(gr_level1Panel);
        internal static string gr_options => nameof(gr_options);
        internal static string n_showLevel1Panel => nameof(n_showLevel1Panel);
        internal static string n_vol => nameof(n_vol);
        internal static string na_quantity => nameof(na_quantity);
        internal static string nameEventTrading => nameof(nameEventTrading);
        internal static string nisPlugin => nameof(nisPlugin);
        internal static string np_OI => nameof(np_OI);
        internal static string np_pos => nameof(np_pos);
        internal static string nshortName => nameof(nshortName);
        internal static string nvolume => nameof(nvolume);
        internal static string t_ClosePosition => nameof(t_ClosePosition);
        internal static string t_OpenPosition => nameof(t_OpenPosition);
        internal static string t_quantity => nameof(t_quantity);
        /// <summary>
        /// The terr_ members return their names letter for letter, including the exact spelling of
        /// terr_quanitytySuggestMultipleTickStep, so a lookup should go through the member rather
        /// than a retyped string.
        /// </summary>
        internal static string terr_quanitytySuggestMultipleTickStep => nameof(terr_quanitytySuggestMultipleTickStep);
        internal static string terr_quantityGreaterMaxLot => nameof(terr_quantityGreaterMaxLot);
        internal static string terr_quantityLessMinLot => nameof(terr_quantityLessMinLot);
        internal static string terr_quantityNotMultipleStep => nameof(terr_quantityNotMultipleStep);
        internal static string titleEventTrading => nameof(titleEventTrading);
        /// <summary>
        /// The Hangul-named members are methods, called as 쑻(), and each returns its own
        /// one-character name, so 쑻() yields the string "쑻".
        /// </summary>
        internal static string 쑻() => nameof(쑻);
        internal static string 쑽() => nameof(쑽);
        internal static string 쑾() => nameof(쑾);
        internal static string 쒀() => nameof(쒀);
        internal static string 쒁() => nameof(쒁);
        internal static string 쒇() => nameof(쒇);
        internal static string 쒉() => nameof(쒉);
        internal static string 쒊() => nameof(쒊);
        internal static string 쒌() => nameof(쒌);
        internal static string 쒍() => nameof(쒍);
        internal static string 쒏() => nameof(쒏);
        internal static string 쒜() => nameof(쒜);
        internal static string 쒤() => nameof(쒤);
        internal static string 쒥() => nameof(쒥);
        internal static string 쒮() => nameof(쒮);
        internal static string 쒹() => nameof(쒹);
        internal static string 쒿() => nameof(쒿);
        internal static string 쓀() => nameof(쓀);
        internal static string 쓈() => nameof(쓈);
        internal static string 쓎() => nameof(쓎);
        internal static string 쓏() => nameof(쓏);
        internal static string 쓖() => nameof(쓖);
        internal static string 쓠() => nameof(쓠);
        internal static string 쓢() => nameof(쓢);
        internal static string 쓤() => nameof(쓤);
        internal static string 쓮() => nameof(쓮);
        internal static string 쓯() => nameof(쓯);
        internal static string 쓴() => nameof(쓴);
        internal static string 쓺() => nameof(쓺);
    }
}
