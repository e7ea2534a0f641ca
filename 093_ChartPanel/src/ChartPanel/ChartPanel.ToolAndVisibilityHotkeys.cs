/*
 * Declares the chart panel's nested Hotkey subclasses for copying and pasting drawings, panel
 * commands, screenshots, trading-tool and volume-analysis visibility, and out-of-session history.
 * Each is built with a HotkeyInformation holding a default key (NativeKey.None for none) and an
 * id. Its Action receives a sender, tests that it is a ChartPanel, then builds a command for
 * plugin.chart and runs it through chart.CommandProcessor. Most visibility hotkeys call
 * base.Action first and log any command exception through Core.Instance.Loggers.
 * ChangeTradingToolVisibilityHotkey serves three hotkeys and picks its command from the id it was
 * built with.
 */
using System;
using System.Drawing.Drawing2D;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Chart;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
using TradingPlatform.PresentationLayer.Plugins.Services.SymbolsMapping;
using TradingPlatform.PresentationLayer.Renderers;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.LadderView;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Drawings;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Overlays;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Trading;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.Controller;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.View;

#nullable enable

namespace ChartPanel
{
    public partial class ChartPanel
        : Plugin,
        IGetOrderParameters,
        IIndicatorSupportedPlugin,
        IAggregationSupportedPlugin,
        IDrawingToolSupportedPlugin, 
        ISymbolsMappingDependency,
        ILinkable,
        ILinkingArgumentProvider,
        ILinkingArgumentHandler,
        ISupportGlobalRefreshAndReloadHistory
    {
        #region Hotkeys
        #region Drawing

        /// <summary>
        /// Ctrl+C by default; the same a.bj value is passed to loc.key and as the id. Like the
        /// other drawing and panel hotkeys, there is no try/catch here, so an exception from the
        /// command reaches whoever called Action.
        /// </summary>
        public class CopySelectedToolsHotkey : Hotkey
        {
            public CopySelectedToolsHotkey()
            : base(new HotkeyInformation(NativeKey.C, NativeModifierKeys.Ctrl, loc.key(a.bj.쓺쓭()), a.bj.쓺쓭()))
            {
            }

            public override void Action(object sender)
            {
                // Hotkeys are shared across panels, so any sender that is not a ChartPanel is
                // ignored.
                if (sender is not ChartPanel plugin)
                    return;

                // Only selected drawings are copied; unselected ones stay out of the clipboard.
                var copyDrawingsCommand =
                    new CopyDrawingsChartCommand(plugin.chart, CopyDrawingsScope.Selected);
                plugin.chart.CommandProcessor.ExecuteCommand(copyDrawingsCommand);
            }
        }

        public class PasteAllToolsHotkey : Hotkey
        {
            /// <summary>
            /// Ctrl+V by default. Unlike copy, the paste command takes no scope, so whatever the
            /// copy command left is pasted in full.
            /// </summary>
            public PasteAllToolsHotkey()
            : base(new HotkeyInformation(NativeKey.V, NativeModifierKeys.Ctrl, loc.key(a.bj.쓺쒖()), a.bj.쓺쒖()))
            {
            }

            public override void Action(object sender)
            {
                if (sender is not ChartPanel plugin)
                    return;

                plugin.chart.CommandProcessor.ExecuteCommand(new PasteDrawingsChartCommand(plugin.chart));
            }
        }

        #endregion

        #region Chart Panel

        public class ChangeSymbolHotkey : Hotkey
        {
            public ChangeSymbolHotkey()
                : base(new HotkeyInformation(NativeKey.Q, NativeModifierKeys.Ctrl, loc.key(a.bj.쓺쒅()), a.bj.쓺쒅()))
            { }

            public override void Action(object sender)
            {
                // A sender that is not a ChartPanel makes the press a no-op; the test is positive
                // here, but it has the same effect as the early return in the drawing hotkeys.
                if (sender is ChartPanel plugin)
                    plugin.chart.CommandProcessor.ExecuteCommand(new OpenSymbolLookupChartCommand(plugin.chart));
            }
        }

        public class RefreshHotkey : Hotkey
        {
            /// <summary>
            /// No default key is bound; the user has to assign one in the hotkey settings. The same
            /// applies to every hotkey built with NativeKey.None.
            /// </summary>
            public RefreshHotkey()
                : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓺쓶()), a.bj.쓺쓶()))
            { }

            public override void Action(object sender)
            {
                if (sender is ChartPanel plugin)
                    plugin.chart.CommandProcessor.ExecuteCommand(new RefreshChartCommand(plugin.chart));
            }
        }

        public class ReloadFromServerHotkey : Hotkey
        {
            public ReloadFromServerHotkey()
                : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓺쓂()), a.bj.쓺쓂()))
            { }

            public override void Action(object sender)
            {
                // Identical to RefreshHotkey except for the extra true argument, which is the only
                // thing that separates a reload from a refresh.
                if (sender is ChartPanel plugin)
                    plugin.chart.CommandProcessor.ExecuteCommand(new RefreshChartCommand(plugin.chart, true));
            }
        }

        public class ShowObjectMangerHotkey : Hotkey
        {
            public ShowObjectMangerHotkey()
                : base(new HotkeyInformation(NativeKey.I, NativeModifierKeys.Ctrl, loc.key(a.bj.쓺쒽()), a.bj.쓺쒽()))
            {
            }

            public override void Action(object sender)
            {
                if (sender is not ChartPanel plugin)
                    return;

                plugin.chart.CommandProcessor.ExecuteCommand(new ShowObjectsManagerChartCommand(plugin.chart));
            }
        }

        public class MakeScreenshotHotkey : Hotkey
        {
            /// <summary>
            /// The public constructor takes any HotkeyInformation; the static list uses Create,
            /// which fixes Ctrl+P.
            /// </summary>
            public MakeScreenshotHotkey(HotkeyInformation hotkeyInfo) : base(hotkeyInfo)
            {
            }

            internal static Hotkey Create()
			{
				// Built through a factory because the base constructor takes the
				// HotkeyInformation; the localized text uses a formatted lookup rather than a
				// plain key.
				return new ChartPanel.MakeScreenshotHotkey(new HotkeyInformation(NativeKey.P, NativeModifierKeys.Ctrl, loc._(a.bj.쓺쓨(), null, a.bj.쓀쒲()), a.bj.쓺쓨()));
			}

            public override void Action(object sender)
            {
                // The base action runs before the screenshot is taken.
                base.Action(sender);
                // Any Plugin can take a screenshot, not only a ChartPanel, so the type test is
                // broader than in the other hotkeys.
                if (sender is Plugin plugin)
                    plugin.SaveScreenshotToClipboard();
            }
        }

        #endregion

        #region Trading Panel elements

        /// <summary>
        /// A single class backs three hotkeys. Each factory passes NativeKey.None and a different
        /// id, and Action dispatches on that id.
        /// </summary>
        public class ChangeTradingToolVisibilityHotkey : Hotkey
        {
            /// <summary>
            /// These constants are not compared in Action; dispatch uses the a.bj values that the
            /// factories pass.
            /// </summary>
            private const string PositionsVisibilityId = "CHANGE_POSITIONS_VISIBILITY_ID";
            private const string OrdersVisibilityId = "CHANGE_ORDERS_VISIBILITY_ID";
            private const string TradesVisibilityId = "CHANGE_TRADES_VISIBILITY_ID";

            internal static Hotkey CreatePositionsVisibilityHotkey()
			{
				// The localization key and the id differ here on purpose: the id is what Action
				// dispatches on, the key only supplies the display text.
				return new ChartPanel.ChangeTradingToolVisibilityHotkey(
                    new HotkeyInformation(NativeKey.None,
											NativeModifierKeys.None,
											loc.key(a.bj.쓺쓫()),
                                            a.bj.쓺쒎()
                                            ));
			}


            /// <summary>
            /// As in the other two factories, loc.key and the id take different a.bj values; Action
            /// only compares the second.
            /// </summary>
            internal static Hotkey CreateOrdersVisibilityHotkey()
			{
				return new ChartPanel.ChangeTradingToolVisibilityHotkey(new HotkeyInformation(NativeKey.None,
											NativeModifierKeys.None,
											loc.key(a.bj.쓺쑼()),
											a.bj.쓺쓔()));
			}

			internal static Hotkey CreateTradesVisibilityHotkey()
			{
				return new ChartPanel.ChangeTradingToolVisibilityHotkey(new HotkeyInformation(NativeKey.None,
											NativeModifierKeys.None,
											loc.key(a.bj.쓺쒬()),
											a.bj.쓺쓓()
											));
			}

			public ChangeTradingToolVisibilityHotkey(HotkeyInformation hotkeyInfo) : base(hotkeyInfo)
            {
            }

            public override void Action(object sender)
            {
                if (sender is not ChartPanel plugin)
                    return;

                // Information.Id is the id handed to the base constructor. A hotkey built by
                // CreateOrdersVisibilityHotkey has id a.bj.쓺쓔(), so the second branch runs and
                // SetOrdersVisibilityChartCommand executes.
                var id = Information.Id;

                // The Id is matched against the same keys the factories pass as the
                // HotkeyInformation id, so renaming a factory's id without changing this chain
                // silently makes that hotkey do nothing. No branch matches an unknown id, and then
                // nothing runs.
                if (id == a.bj.쓺쒎())
                    plugin.chart.CommandProcessor.ExecuteCommand(new SetPositionsVisibilityChartCommand(plugin.chart));
                else if (id == a.bj.쓺쓔())
                    plugin.chart.CommandProcessor.ExecuteCommand(new SetOrdersVisibilityChartCommand(plugin.chart));
                else if (id == a.bj.쓺쓓())
                    plugin.chart.CommandProcessor.ExecuteCommand(new SetTradesVisibilityChartCommand(plugin.chart));
            }
        }

        #endregion

        #region VolumeAnalyses

        public class SetClusterVisibilityHotkey : Hotkey
        {
            /// <summary>
            /// GroupName a.bj.쓢쓑() is shared by the cluster, left and right profile, time
            /// statistics, time histogram, time-and-sales and power-trades hotkeys, so changing it
            /// here and not in the others splits that group.
            /// </summary>
            public SetClusterVisibilityHotkey()
            : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓺쒡()), a.bj.쓺쒡())
                    {GroupName = a.bj.쓢쓑()}
                  )
            { }

            public override void Action(object sender)
            {
                // base.Action runs before the sender test and outside the try, so an exception it
                // throws is not caught by this catch.
                base.Action(sender);

                // Exceptions from the command are logged and swallowed so a failing overlay toggle
                // cannot escape the hotkey dispatcher.
                try
                {
                    if (sender is ChartPanel plugin)
                        plugin.chart.CommandProcessor.ExecuteCommand(new SetClusterVisibilityChartCommand(plugin.chart));
                }
                catch (Exception e)
                {
                    Core.Instance.Loggers.Log(e);
                }
            }
        }

        public class OEQtyButtonByIndexHotkey : Hotkey
        {
            /// <summary>
            /// Set once by the constructor; it is the value written to the shared property on every
            /// press.
            /// </summary>
            private int btnIndex;

            public OEQtyButtonByIndexHotkey(int btnIndex) => this.btnIndex = btnIndex;

            public override void Action(object sender)
            {
                base.Action(sender);
                try
                {
                    // A sender that is not a ChartPanel, or a panel with no shared properties,
                    // turns the whole chain into a no-op rather than an exception.
                    var plugin = sender as ChartPanel;
                    ((ISharedProperties?)plugin?.auxiliaryPlugin)?.SetSharedPropertyValue(a.bj.쓺쓖(), btnIndex);
                }
                catch (Exception ex)
                {
                    Core.Instance.Loggers.Log(ex);
                }
            }
        }

        public class SetStepProfileVisibilityHotkey : Hotkey
        {
            /// <summary>
            /// Passed unchanged to the step-profile command; nothing here assigns it, so it keeps
            /// its default of 0 unless set elsewhere in the class.
            /// </summary>
            private readonly int stepProfile;

            public override void Action(object sender)
            {
                base.Action(sender);

                try
                {
                    // No constructor is declared, so the base is built through its parameterless
                    // constructor and no GroupName is set here.
                    if (sender is ChartPanel plugin)
                        plugin.chart.CommandProcessor.ExecuteCommand(new SetStepProfileVisibilityChartCommand(plugin.chart,stepProfile));
                }
                catch (Exception e)
                {
                    Core.Instance.Loggers.Log(e);
                }
            }
        }

        public class SetLeftProfileVisibilityHotkey : Hotkey
        {
            /// <summary>
            /// Same key, id and group pattern as the cluster hotkey: NativeKey.None, with one a.bj
            /// value for both loc.key and the id.
            /// </summary>
            public SetLeftProfileVisibilityHotkey()
                : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓺쒣()), a.bj.쓺쒣())
                        {GroupName = a.bj.쓢쓑()}
                      )
            { }

            public override void Action(object sender)
            {
                base.Action(sender);

                try
                {
                    if (sender is ChartPanel plugin)
                        plugin.chart.CommandProcessor.ExecuteCommand(new SetLeftProfileVisibilityChartCommand(plugin.chart));
                }
                catch (Exception e)
                {
                    Core.Instance.Loggers.Log(e);
                }
            }
        }

        public class SetRightProfileVisibilityHotkey : Hotkey
        {
            public SetRightProfileVisibilityHotkey()
                : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓺쓆()), a.bj.쓺쓆())
                        { GroupName = a.bj.쓢쓑()}
                      )
            { }

            public override void Action(object sender)
            {
                base.Action(sender);

                // The cast sits outside the try, but as-casting never throws, so only the command
                // execution is guarded.
                var plugin = sender as ChartPanel;
                try
                {
                    if (plugin != null)
                        plugin.chart.CommandProcessor.ExecuteCommand(new SetRightProfileVisibilityChartCommand(plugin.chart));
                }
                catch (Exception e)
                {
                    Core.Instance.Loggers.Log(e);
                }
            }
        }

        public class SetTimeStatisticsVisibilityHotkey : Hotkey
        {
            public SetTimeStatisticsVisibilityHotkey()
                : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓺쓲()), a.bj.쓺쓲())
                        {GroupName = a.bj.쓢쓑()}
                      )
            { }

            public override void Action(object sender)
            {
                base.Action(sender);

                try
                {
                    // Here the as-cast and the null check sit inside the try. The outcome matches
                    // SetRightProfileVisibilityHotkey, since neither step can throw.
                    var plugin = sender as ChartPanel;
                    if (plugin != null)
                        plugin.chart.CommandProcessor.ExecuteCommand(new SetTimeStatisticsVisibilityChartCommand(plugin.chart));
                }
                catch (Exception e)
                {
                    Core.Instance.Loggers.Log(e);
                }
            }
        }

        public class SetTimeHistogramVisibilityHotkey : Hotkey
        {
            public SetTimeHistogramVisibilityHotkey()
                : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓺쓥()), a.bj.쓺쓥())
                        {GroupName = a.bj.쓢쓑()}
                      )
            { }

            public override void Action(object sender)
            {
                base.Action(sender);

                try
                {
                    var plugin = sender as ChartPanel;
                    if (plugin != null)
                        plugin.chart.CommandProcessor.ExecuteCommand(new SetTimeHistogramVisibilityChartCommand(plugin.chart));
                }
                catch (Exception e)
                {
                    Core.Instance.Loggers.Log(e);
                }
            }
        }

        public class SetVwapVisibilityHotkey : Hotkey
        {
            /// <summary>
            /// Passed unchanged to the VWAP command; nothing here assigns it, so it keeps its
            /// default of 0 unless set elsewhere in the class.
            /// </summary>
            private readonly int vwapGraphType;

            public override void Action(object sender)
            {
                base.Action(sender);

                try
                {
                    var plugin = sender as ChartPanel;
                    // vwapGraphType goes to the command as its second argument, so every press
                    // passes the same value.
                    if (plugin != null)
                        plugin.chart.CommandProcessor.ExecuteCommand(new SetVwapVisibilityChartCommand(plugin.chart, vwapGraphType));
                }
                catch (Exception e)
                {
                    Core.Instance.Loggers.Log(e);
                }
            }
        }

        public class SetTimeAndSalesVisibilityHotkey : Hotkey
        {
            public SetTimeAndSalesVisibilityHotkey()
                : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓺쓚()), a.bj.쓺쓚())
                        {GroupName = a.bj.쓢쓑()}
                      )
            { }

            public override void Action(object sender)
            {
                base.Action(sender);
                
                try
                {
                    // This hotkey runs ShowTimeAndSalesChartCommand rather than a
                    // Set...VisibilityChartCommand, though it shares the volume-analysis group.
                    if (sender is ChartPanel plugin)
                        plugin.chart.CommandProcessor.ExecuteCommand(new ShowTimeAndSalesChartCommand(plugin.chart));
                }
                catch (Exception e)
                {
                    Core.Instance.Loggers.Log(e);
                }
            }
        }

        public class SetPowerTradesVisibilityHotkey : Hotkey
        {
            public SetPowerTradesVisibilityHotkey()
                : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓺쓣()), a.bj.쓺쓣())
                        {GroupName = a.bj.쓢쓑()}
                      )
            { }

            public override void Action(object sender)
            {
                base.Action(sender);

                try
                {
                    if (sender is ChartPanel plugin)
                        plugin.chart.CommandProcessor.ExecuteCommand(new SetPowerTradesVisibilityChartCommand(plugin.chart));
                }
                catch (Exception e)
                {
                    Core.Instance.Loggers.Log(e);
                }
            }
        }

        #endregion

        public class ToggleShowOutOfSessionHistoryHotkey : Hotkey
        {
            /// <summary>
            /// Unlike most hotkeys here, loc.key and the id take different a.bj values.
            /// </summary>
            public ToggleShowOutOfSessionHistoryHotkey()
                : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓺쒭()), a.bj.쓺쓇()))
            { }

            public override void Action(object sender)
            {
                base.Action(sender);

                try
                {
                    if (sender is ChartPanel plugin)
                    {
                        // Null-conditional access yields a nullable bool, so a missing chart or
                        // model leaves this null and the toggle is skipped instead of throwing.
                        var isShowAllSessions = plugin.chart?.Model?.ShowAllSessions;

                        if (isShowAllSessions != null)
                            plugin.chart?.Controller?.ExecuteCommand(new ChartMvcCommand(ModelDataType.Show24K), !isShowAllSessions.Value);
                    }
                }
                catch (Exception e)
                {
                    Core.Instance.Loggers.Log(e);
                }
            }
        }

        public class SetPriceLevelsVisibilityHotkey : Hotkey
        {
            /// <summary>
            /// No GroupName is set, so this hotkey stays out of the volume-analysis group used
            /// above.
            /// </summary>
            public SetPriceLevelsVisibilityHotkey()
                : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓺쒚()), a.bj.쓺쒚()))
            { }

            public override void Action(object sender)
            {
                base.Action(sender);

                try
                {
                    if (sender is ChartPanel plugin)
                        plugin.chart.CommandProcessor.ExecuteCommand(new ShowOrHideAllPriceLevelsChartCommand(plugin.chart));
                }
                catch (Exception e)
                {
                    Core.Instance.Loggers.Log(e);
                }
            }
        }

        public class CollapseAllPositionsAndOrdersHotkey : Hotkey
        {
            public CollapseAllPositionsAndOrdersHotkey()
                : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓺쓊()), a.bj.쓺쓊()))
            { }

            public override void Action(object sender)
            {
                base.Action(sender);

                try
                {
                    if (sender is ChartPanel plugin)
                        plugin.chart.CommandProcessor.ExecuteCommand(new CollapseAllPositionsOrdersChartCommand(plugin.chart));
                }
                catch (Exception e)
                {
                    Core.Instance.Loggers.Log(e);
                }
            }
        }

        public partial class BarByBarMovingHotkey : Hotkey
        {
            /// <summary>
            /// This override neither calls base.Action nor catches exceptions, unlike the
            /// visibility hotkeys above.
            /// </summary>
            public override void Action(object sender)
            {
                // Each press advances the chart by exactly one bar; there is no guard here for
                // being already at the last bar, which is left to the command.
                if (sender is ChartPanel plugin)
                    plugin.chart.CommandProcessor.ExecuteCommand(new MoveToNextBarChartCommand(plugin.chart));
            }
        }
        #endregion
    }
}
