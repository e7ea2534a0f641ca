/*
 * Builds the market depth panel's hotkeys. Every entry is a static class whose GetHotkey returns a
 * new MarketDepthHotkey named after that class. That one text is both passed through loc.key and
 * kept as the hotkey's id. All entries share the MarketDepth group, and a pressed hotkey only
 * forwards its id to the panel's ExecuteHotkey.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;

namespace LadderViewPanelPlugins
{
    /// <summary>
    /// The market depth panel's hotkeys, one class each: GetHotkey() makes the hotkey (its id is its class's name, no
    /// key bound until the user binds one), and pressing it runs that action on the ladder panel it fires on.
    /// </summary>
    internal static class Hotkeys
    {
        /// <summary>
        /// The one Hotkey subclass behind every entry; entries differ only in the id they pass. The
        /// panel receives Information.Id, the same text as the class name, e.g. "BuyMarketHotkey".
        /// </summary>
        private sealed class MarketDepthHotkey : Hotkey
        {
            /// <summary>
            /// default(NativeKey) with no modifiers leaves the key unbound; the id goes in once
            /// through loc.key and once as it is.
            /// </summary>
            public MarketDepthHotkey(string id)
                : base(new HotkeyInformation(default(NativeKey), NativeModifierKeys.None, loc.key(id), id) { GroupName = LadderViewConstants.MarketDepth })
            {
            }

            /// <summary>Any other sender is ignored.</summary>
            public override void Action(object sender) => (sender as ILadderViewPanel)?.ExecuteHotkey(this.Information.Id);
        }

        internal static class SetBuyLimitOrderHotkey
        {
            /// <summary>
            /// Each call makes a new instance, so two calls give two hotkeys with the same id.
            /// </summary>
            public static Hotkey GetHotkey() => new MarketDepthHotkey(nameof(SetBuyLimitOrderHotkey));
        }

        internal static class BuyMarketHotkey
        {
            public static Hotkey GetHotkey() => new MarketDepthHotkey(nameof(BuyMarketHotkey));
        }

        internal static class BuyBracketHotkey
        {
            public static Hotkey GetHotkey() => new MarketDepthHotkey(nameof(BuyBracketHotkey));
        }

        internal static class CancelAllHotkey
        {
            public static Hotkey GetHotkey() => new MarketDepthHotkey(nameof(CancelAllHotkey));
        }

        internal static class CenterPriceHotkey
        {
            public static Hotkey GetHotkey() => new MarketDepthHotkey(nameof(CenterPriceHotkey));
        }

        internal static class RiskProfileHotkey
        {
            public static Hotkey GetHotkey() => new MarketDepthHotkey(nameof(RiskProfileHotkey));
        }

        internal static class SetSellLimitOrderHotkey
        {
            public static Hotkey GetHotkey() => new MarketDepthHotkey(nameof(SetSellLimitOrderHotkey));
        }

        internal static class SellMarketHotkey
        {
            public static Hotkey GetHotkey() => new MarketDepthHotkey(nameof(SellMarketHotkey));
        }

        internal static class SellBracketHotkey
        {
            public static Hotkey GetHotkey() => new MarketDepthHotkey(nameof(SellBracketHotkey));
        }

        /// <summary>
        /// Renaming any of these classes changes its id as well, so the panel then receives the new
        /// text.
        /// </summary>
        internal static class TriggerFlattenGoFlatPosition
        {
            public static Hotkey GetHotkey() => new MarketDepthHotkey(nameof(TriggerFlattenGoFlatPosition));
        }

        internal static class TriggerFlattenGoneFlatAnyPosition
        {
            public static Hotkey GetHotkey() => new MarketDepthHotkey(nameof(TriggerFlattenGoneFlatAnyPosition));
        }

        /// <summary>
        /// The Reverse and GoneFlat names share the TriggerFlatten start, but nameof keeps each id
        /// whole, so none collide.
        /// </summary>
        internal static class TriggerFlattenReverseAnyPosition
        {
            public static Hotkey GetHotkey() => new MarketDepthHotkey(nameof(TriggerFlattenReverseAnyPosition));
        }

        internal static class TriggerFlattenReversePosition
        {
            public static Hotkey GetHotkey() => new MarketDepthHotkey(nameof(TriggerFlattenReversePosition));
        }

        internal static class TriggerFlattenTips
        {
            public static Hotkey GetHotkey() => new MarketDepthHotkey(nameof(TriggerFlattenTips));
        }

        internal static class FocusOrderEntry
        {
            public static Hotkey GetHotkey() => new MarketDepthHotkey(nameof(FocusOrderEntry));
        }

        internal static class RefreshOrderEntry
        {
            public static Hotkey GetHotkey() => new MarketDepthHotkey(nameof(RefreshOrderEntry));
        }

        internal static class DisableMouseTrading
        {
            public static Hotkey GetHotkey() => new MarketDepthHotkey(nameof(DisableMouseTrading));
        }

        internal static class EnableKeyboardTrading
        {
            public static Hotkey GetHotkey() => new MarketDepthHotkey(nameof(EnableKeyboardTrading));
        }

        /// <summary>
        /// The Add, Reset and Subtract quantity entries differ only by their leading word.
        /// </summary>
        internal static class AddQuantityToOrderEntry
        {
            public static Hotkey GetHotkey() => new MarketDepthHotkey(nameof(AddQuantityToOrderEntry));
        }

        internal static class ResetOrderEntryQuantity
        {
            public static Hotkey GetHotkey() => new MarketDepthHotkey(nameof(ResetOrderEntryQuantity));
        }

        internal static class SubtractQuantityFromOrderEntry
        {
            public static Hotkey GetHotkey() => new MarketDepthHotkey(nameof(SubtractQuantityFromOrderEntry));
        }

        /// <summary>
        /// XPlusOrderEntryQuantity, NPlusOrderEntryQuantity and NPlus2OrderEntryQuantity take their
        /// ids from their class names like the rest.
        /// </summary>
        internal static class XPlusOrderEntryQuantity
        {
            public static Hotkey GetHotkey() => new MarketDepthHotkey(nameof(XPlusOrderEntryQuantity));
        }

        internal static class NPlusOrderEntryQuantity
        {
            public static Hotkey GetHotkey() => new MarketDepthHotkey(nameof(NPlusOrderEntryQuantity));
        }

        /// <summary>
        /// Adding a hotkey means a new class in this same form, passing nameof of the new class.
        /// </summary>
        internal static class NPlus2OrderEntryQuantity
        {
            public static Hotkey GetHotkey() => new MarketDepthHotkey(nameof(NPlus2OrderEntryQuantity));
        }
    }
}
