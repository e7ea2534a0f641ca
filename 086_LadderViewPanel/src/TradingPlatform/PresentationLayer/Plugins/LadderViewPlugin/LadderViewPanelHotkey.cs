/*
 * Defines the ladder view panel's hotkeys. Static factories build each one with a default key, a
 * localized name, an id and a group, and Action sends a pressed hotkey to the panel that raised
 * it. Action dispatches by the hotkey's id, so the id each factory assigns must match one of the
 * LadderViewStrings ids that Action checks. Quantity-button hotkeys differ: their ids carry an
 * index suffix and are matched by substring. Their index travels in Tag, which only
 * CreateQuantityButtonHotkey sets.
 */
using System;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;

namespace TradingPlatform.PresentationLayer.Plugins.LadderViewPlugin
{
    class LadderViewPanelHotkey : LadderViewHotkeyBase
    {
        private const System.String GeneralGroup = "General";
        private const System.String CenterDomId = "CENTER_DOM";
        private const System.String ResetBidAskTradeSizeId = "RESET_BID_ASK_TRADE_SIZE";
        private const System.String OrderEntryQuantityButtonId = "OE_QTY_BUTTON";
        private const System.String OrderEntryShowHideId = "OE_SHOWHIDE";
        private const System.String ToggleReduceOnlyId = "TOGGLE_REDUCE_ONLY";
        private const System.String FitAllColumnsWidthToContentId = "FIT_ALL_COLUMNS_WIDTH_TO_CONTENT";
        private const System.String ToggleTableOnlyViewId = "TOGGLE_TABLE_ONLY_VIEW";
        private const System.String ResetVolumeAnalysisId = "RESET_VOLUME_ANALYSIS";
        private const System.String RestoreVolumeAnalysisId = "RESTORE_VOLUME_ANALYSIS";
        private const System.String ResetLiquidityChangesId = "RESET_LIQUIDITY_CHANGES";
        private const System.String ResetNumberOfChangesId = "RESET_NUMBER_OF_CHANGES";

        /// <summary>
        /// Holds extra data for the hotkey. Action reads it only for quantity-button hotkeys, where
        /// it must be a boxed Int32 index; null or any other value makes that branch do nothing.
        /// </summary>
        private System.Object tag;
        public System.Object Tag
        {
            get => this.tag;
            set => this.tag = value;
        }

        public LadderViewPanelHotkey(HotkeyInformation information) : base(information)
        {
        }

        /// <summary>
        /// Runs the command this hotkey stands for on the sender. Ids are compared in order and the
        /// first match wins, so each press calls at most one panel method.
        /// </summary>
        public override void Action(System.Object sender)
        {
            // Senders that do not implement the hotkey command interface are ignored silently, so
            // the hotkey has no effect when fired from any other window.
            var panel = sender as LadderViewPanelPlugins.ILadderViewHotkeyCommands;
            if (panel == null)
            {
                return;
            }

            var id = base.Information.Id;
            if (id == LadderViewStrings.CenterDomHotkeyId())
            {
                panel.CenterDom();
            }
            else if (id == LadderViewStrings.AlternateActionHotkeyId())
            {
                panel.OpenQuantityEditor();
            }
            else if (id == LadderViewStrings.ExtraCommandHotkeyId())
            {
                panel.Autocenter();
            }
            else if (id == LadderViewStrings.ResetBidAskTradeSizeHotkeyId())
            {
                panel.ResetRecentBidAskCumulativeTradeSize();
            }
            else if (id == LadderViewStrings.OrderEntryShowHideHotkeyId())
            {
                panel.ToggleOrderEntry();
            }
            else if (id == LadderViewStrings.ToggleReduceOnlyHotkeyId())
            {
                // Logs the plugin's short name joined to the hotkey id before toggling. It then
                // passes the whole hotkey information on, so the panel can see which hotkey
                // triggered it.
                Core.Instance.Loggers.Log(panel.PluginShortName + LadderViewStrings.LogSeparator() + base.Information.Id, (LoggingLevel)1, null);
                panel.ToggleReduceOnly(base.Information);
            }
            else if (id == LadderViewStrings.FitAllColumnsWidthHotkeyId())
            {
                panel.FitAllColumnsWidth();
            }
            else if (id == LadderViewStrings.ToggleTableOnlyViewHotkeyId())
            {
                panel.ToggleTableOnlyView();
            }
            else if (id == LadderViewStrings.ResetVolumeAnalysisHotkeyId())
            {
                panel.ResetVolumeAnalysis();
            }
            else if (id == LadderViewStrings.RestoreVolumeAnalysisHotkeyId())
            {
                panel.RestoreVolumeAnalysis();
            }
            else if (id == LadderViewStrings.ResetLiquidityChangesHotkeyId())
            {
                panel.ResetLiquidityChanges();
            }
            else if (id == LadderViewStrings.ResetNumberOfChangesHotkeyId())
            {
                panel.ResetLiquidityNumberOfChanges();
            }
            else if (base.Information.Id.Contains(LadderViewStrings.OrderEntryQuantityButtonHotkeyId()))
            {
                var tagValue = this.Tag;
                // The pattern match both unboxes Tag and rejects null or non-Int32 values, so a
                // quantity hotkey whose Tag was never set to an index does nothing.
                if (tagValue is System.Int32 index)
                {
                    panel.PressOrderEntryQuantityButton(index);
                }
            }
        }

        /// <summary>
        /// Each factory wraps a HotkeyInformation built from a key, modifiers, a localized display
        /// name and an id, and sets the group it is listed under. The id given here is the one
        /// Action compares against.
        /// </summary>
        public static Hotkey CreateCenterDomHotkey()
        {
            return new LadderViewPanelHotkey(new HotkeyInformation((NativeKey)18, NativeModifierKeys.None, loc.key(LadderViewStrings.CenterDomName()), LadderViewStrings.CenterDomHotkeyId())
            {
                GroupName = LadderViewStrings.PanelGroupName()
            });
        }

        /// <summary>
        /// Uses default(NativeKey) and no modifiers, like several factories below, unlike the
        /// factories that pass a specific key.
        /// </summary>
        public static Hotkey CreateOrderEntryShowHideHotkey()
        {
            return new LadderViewPanelHotkey(new HotkeyInformation(default(NativeKey), NativeModifierKeys.None, loc.key(LadderViewStrings.OrderEntryShowHideName()), LadderViewStrings.OrderEntryShowHideHotkeyId())
            {
                GroupName = LadderViewStrings.PanelGroupName()
            });
        }

        public static Hotkey CreateAlternateActionHotkey()
        {
            return new LadderViewPanelHotkey(new HotkeyInformation((NativeKey)60, (NativeModifierKeys)4, loc.key(LadderViewStrings.AlternateActionName()), LadderViewStrings.AlternateActionHotkeyId())
            {
                GroupName = LadderViewStrings.PanelGroupName()
            });
        }

        /// <summary>
        /// Builds one hotkey per order-entry quantity button. The display name counts from one,
        /// while the id and Tag keep the zero-based index. Index 0 gives a name ending in the
        /// separator plus "1", an id ending in "0", and Tag 0, which Action passes to
        /// PressOrderEntryQuantityButton.
        /// </summary>
        public static Hotkey CreateQuantityButtonHotkey(NativeKey key, Int32 index)
        {
            var hotkey = new LadderViewPanelHotkey(new HotkeyInformation(key, (NativeModifierKeys)4, $"{loc.key(LadderViewStrings.QuantityButtonName())}{LadderViewStrings.QuantityButtonSeparator()}{index + 1}", LadderViewStrings.OrderEntryQuantityButtonHotkeyId() + index.ToString())
            {
                GroupName = LadderViewStrings.PanelGroupName()
            });
            // Tag must be set for Action's quantity branch to run, because Action reads the index
            // from Tag rather than parsing it back from the id.
            hotkey.Tag = index;
            return hotkey;
        }

        public static Hotkey CreateResetBidAskTradeSizeHotkey()
        {
            return new LadderViewPanelHotkey(new HotkeyInformation(default(NativeKey), NativeModifierKeys.None, loc.key(LadderViewStrings.ResetBidAskTradeSizeName()), LadderViewStrings.ResetBidAskTradeSizeHotkeyId())
            {
                GroupName = LadderViewStrings.PanelGroupName()
            });
        }

        public static Hotkey CreateResetLiquidityChangesHotkey()
        {
            return new LadderViewPanelHotkey(new HotkeyInformation(default(NativeKey), NativeModifierKeys.None, loc.key(LadderViewStrings.ResetLiquidityChangesName()), LadderViewStrings.ResetLiquidityChangesHotkeyId())
            {
                GroupName = LadderViewStrings.PanelGroupName()
            });
        }

        public static Hotkey CreateResetNumberOfChangesHotkey()
        {
            return new LadderViewPanelHotkey(new HotkeyInformation(default(NativeKey), NativeModifierKeys.None, loc.key(LadderViewStrings.ResetNumberOfChangesName()), LadderViewStrings.ResetNumberOfChangesHotkeyId())
            {
                GroupName = LadderViewStrings.PanelGroupName()
            });
        }

        /// <summary>
        /// Unlike the other factories, this one files its hotkey under the order group rather than
        /// the panel group.
        /// </summary>
        public static Hotkey CreateToggleReduceOnlyHotkey()
        {
            return new LadderViewPanelHotkey(new HotkeyInformation((NativeKey)61, NativeModifierKeys.None, loc.key(LadderViewStrings.ToggleReduceOnlyName()), LadderViewStrings.ToggleReduceOnlyHotkeyId())
            {
                GroupName = LadderViewStrings.OrderGroupName()
            });
        }

        public static Hotkey CreateFitAllColumnsWidthHotkey()
        {
            return new LadderViewPanelHotkey(new HotkeyInformation(default(NativeKey), NativeModifierKeys.None, loc.key(LadderViewStrings.FitAllColumnsWidthName()), LadderViewStrings.FitAllColumnsWidthHotkeyId())
            {
                GroupName = LadderViewStrings.PanelGroupName()
            });
        }

        public static Hotkey CreateToggleTableOnlyViewHotkey()
        {
            return new LadderViewPanelHotkey(new HotkeyInformation(default(NativeKey), NativeModifierKeys.None, loc.key(LadderViewStrings.ToggleTableOnlyViewName()), LadderViewStrings.ToggleTableOnlyViewHotkeyId())
            {
                GroupName = LadderViewStrings.PanelGroupName()
            });
        }

        public static Hotkey CreateResetVolumeAnalysisHotkey()
        {
            return new LadderViewPanelHotkey(new HotkeyInformation(default(NativeKey), NativeModifierKeys.None, loc.key(LadderViewStrings.ResetVolumeAnalysisName()), LadderViewStrings.ResetVolumeAnalysisHotkeyId())
            {
                GroupName = LadderViewStrings.PanelGroupName()
            });
        }

        public static Hotkey CreateRestoreVolumeAnalysisHotkey()
        {
            return new LadderViewPanelHotkey(new HotkeyInformation(default(NativeKey), NativeModifierKeys.None, loc.key(LadderViewStrings.RestoreVolumeAnalysisName()), LadderViewStrings.RestoreVolumeAnalysisHotkeyId())
            {
                GroupName = LadderViewStrings.PanelGroupName()
            });
        }
    }
}
