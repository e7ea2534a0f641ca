/*
 * Shows an order-flow surface on a chart panel by placing an OrderFlowSurfaceRenderer ahead of the
 * chart's main price renderer. GetInfo registers the plugin. Initialize must run before the
 * renderer is used, since it creates the renderer, hides the timeframe, range, style and overlay
 * controls, and subscribes to cache-series replacement so the renderer follows the chart's current
 * data. The async timer, settings updates and series replacement each pass state on to the
 * renderer behind null checks. The Settings property reshapes the inherited settings tree when
 * read and adds a delta-colour entry when written.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.Controller;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.View;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;

namespace ChartPanel
{
	public class OrderFlowSurfacePanel : ChartPanel
	{
		/// <summary>
		/// Null until Initialize runs, which is why the handlers below check it before use.
		/// </summary>
		public OrderFlowSurfaceRenderer orderFlowSurfaceRenderer;

		public override bool UseCloseConfirmation => false;

		protected override string OESendingSource => "OrderFlowSurface";

		public static PluginInfo GetInfo()
		{
			var pluginWindowParameters = NativeWindowParameters.Panel;
			pluginWindowParameters.AllowDrop = true;
			pluginWindowParameters.BrowserUsageType = BrowserUsageType.Full;

			return new PluginInfo
			{
				Name = "OrderFlowSurface",
				Title = loc.key("Order Flow Surface"),
				FolderName = "ChartPanel",
				TemplateName = "OrderFlowSurface",
				IconName = "Plugins/ChartPanel/iconOrderFlowSurface.png",
				Group = PluginGroup.Charts,
				ShortName = "OrderFlowSurface",
				SortIndex = 100,
				WindowParameters = pluginWindowParameters,
				HelpURL = "quote-order-flow-surface.html",
				CustomProperties = new Dictionary<string, object>()
				{
					{"LocalizationStrings", true},
					{"IgnoreLocalizationDefaults", true}
				},
			};
		}

		/// <summary>
		/// Twice the unit size in each dimension, so a 300×200 unit gives a 600×400 panel.
		/// </summary>
		public override Size DefaultSize => new Size(this.UnitSize.Width * 2, this.UnitSize.Height * 2);

		//хоткеи
		public static List<Hotkey> Hotkeys => new List<Hotkey>
		{
			MakeScreenshotHotkey.Create()
		};

		public override void Initialize()
		{
			base.Initialize();

			// The setting value is unboxed straight to bool, so a missing or non-bool value throws
			// here.
			orderFlowSurfaceRenderer = new OrderFlowSurfaceRenderer(chart)
			{
				AbbreviateVolumes = (bool)Application.Instance.Settings.GetSettingValue("SurfaceAbbreviateVolumes")
			};
			orderFlowSurfaceRenderer.ThemeChanged(true);
			// Inserting at the main price renderer's index shifts that renderer one place back,
			// leaving the surface just ahead of it in the list.
			chart.MainWindow.Renderers.Insert(chart.MainWindow.Renderers.IndexOf(chart.mainPriceRenderer), orderFlowSurfaceRenderer);
			chart.OnReplaceCacheItemSeries += ChartOnOnReplaceCacheItemSeries;

			tfController.Visible = false;
			rangeController.Visible = false;
			styleController.Visible = false;
			sidebarManager.addOverlayButton.Visible = false;

			chart.InfoWindowRenderer.DisplayVariants = DisplayVariants.None;
			chart.timeScaleRendererSettings.DaySeparatorsVisibility = true;

			this.CustomPluginTitle = new SymbolInPluginTitle(this);
			chart.MainWindow.CheckAndSetXScale(20);
			ShowOe = false;
		}

		protected override void InitializeSymbolLookup()
		{
			// Replaces the base symbol lookup with a toolbar symbol item owned by this panel,
			// wired to the value-change and drag-drop handlers.
			symbolController = new ToolBarRendererSymbolItem
			{
				Owner = this
			};

			symbolController.ValueChanged += SymbolController_ValueChanged;
			symbolController.OnDoDragDrop += SymbolController_OnDoDragDrop;
		}

		private void ChartOnOnReplaceCacheItemSeries(ChartCashItemSeries cashItemSeries)
		{
			// Keeps the renderer reading from the newly supplied cache item whenever the chart
			// swaps its series.
			if (orderFlowSurfaceRenderer != null)
			{
				this.orderFlowSurfaceRenderer.CashItem = cashItemSeries.CashItem;
			}
		}

		protected override void SelectHistoryRange()
		{
			// With no range control or no selected range, no history request is sent.
			if (rangeController == null || rangeController.SelectedItem == null)
				return;

			// The selected value must be a DateTimeRange; any other type makes this cast throw.
			var selectedRange = (DateTimeRange)rangeController.SelectedItem.Value;

			// Passes the range's From and To bounds to the chart controller as a history-period
			// command.
			chart.Controller.ExecuteCommand(new ChartMvcCommand(ModelDataType.HistoryPeriod), new[] { selectedRange.From, selectedRange.To });
		}

		public override void OnAsyncTimer()
		{
			base.OnAsyncTimer();
			// The base tick runs first; the null-conditional call skips the renderer until
			// Initialize has created it.
			orderFlowSurfaceRenderer?.TickAsync();
		}


		protected override HistoryAggregation DefaultHistoryAggregation => new HistoryAggregationTick(HistoryType.Last);

		public override IList<SettingItem> Settings
		{
			get
			{
				// If the base list is not a List<SettingItem>, the cast gives null, the loop is
				// skipped and null is returned.
				var settings = base.Settings as List<SettingItem>;

				var settingsGroup = settings?.GetItemByName("Settings");
				// Captured so that SurfaceUseShowBoth can be put under the same separator as the
				// general Settings group.
				var separatorName = settingsGroup?.SeparatorGroup;

				if (settings != null)
				{
					foreach (var item in settings)
					{
						if (item.Name == "SurfaceSettings")
						{
							if (item.Value is List<SettingItem> surfaceSettingsGroup)
							{
								// The group as a whole is shown only in the platform, while the
								// chosen children below are forced to show always.
								item.VisibilityMode = VisibilityMode.OnlyPlatform;
								foreach (var setting in surfaceSettingsGroup)
								{
									if (setting.Name == "SurfaceDisplayMode" || setting.Name == "SurfaceAbbreviateVolumes" ||
									setting.Name == "SurfaceMinCount" || setting.Name == "SurfaceMaxCount" || setting.Name == "Separator"
									)
									{
										setting.VisibilityMode = VisibilityMode.Always;
									}
									if (setting.Name == "ChartSettings")
									{
										if (setting.Value is List<SettingItem> chartSettingsGroup)
										{
											foreach (var chartSettings in chartSettingsGroup)
											{
												if (chartSettings.Name == "SurfaceUseShowBoth" || chartSettings.Name == "SurfaceUseShowFootprint"
												|| chartSettings.Name == "SurfaceSeparator1")
												{
													chartSettings.VisibilityMode = VisibilityMode.Always;
												}
											}
										}
									}
									if (setting.Name == "Symbol")
									{
										if (setting.Value is List<SettingItem> symbolSettingsGroup)
										{
											foreach (var symbolSettings in symbolSettingsGroup)
											{
												if (symbolSettings.Name == "Symbol")
												{
													// Hides the nested Symbol item and relabels
													// SurfaceSwitch, clearing its relation so it no
													// longer depends on another item.
													symbolSettings.Visible = false;
												}
												if (symbolSettings.Name == "SurfaceSwitch")
												{
													symbolSettings.Text = loc._("Symbol 1", null, "Symbol");
													symbolSettings.Relation = null;
												}
											}
										}
									}
									if (separatorName != null && setting.Name == "SurfaceUseShowBoth")
									{
										setting.SeparatorGroup = separatorName;
									}
								}
							}
						}
						// The top-level Symbol item is limited to the platform, matching the
						// surface group above.
						if (item.Name == "Symbol")
						{
							item.VisibilityMode = VisibilityMode.OnlyPlatform;
						}
						else if (item.Name == "UseMagicChartMethods")
						{
							item.VisibilityMode = VisibilityMode.Always;
						}
						else if (item.Name == "SurfacePrecalculateStyle")
						{
							item.VisibilityMode = VisibilityMode.Always;
						}
					}
				}
				return settings;
			}
			set
			{
				// A copy of SurfaceColor, renamed SurfaceDeltaColor, goes into a new Symbol group
				// appended to the surface settings before the base setter applies them; if any
				// lookup fails, the value passes through unchanged.
				if (value.GetItemByName("SurfaceSettings") is SettingItemGroup surfaceSettinsGroup)
				{
					if (surfaceSettinsGroup.Value is List<SettingItem> surfaceSettingsGroup)
					{
						if (surfaceSettingsGroup.GetItemByName("SurfaceColor") is SettingItemPairColor surfaceColor)
						{
							var deltaColor = surfaceColor.GetCopy();
							deltaColor.Name = "SurfaceDeltaColor";

							surfaceSettingsGroup.Add(new SettingItemGroup("Symbol", new List<SettingItem> { deltaColor }, 0));
						}
					}
				}
				base.Settings = value;
			}
		}

		public override void ProcessSettingsVisualGroups(IList<SettingItem> settings)
		{
			base.ProcessSettingsVisualGroups(settings);

			// The item is dereferenced without a null check, so this relies on
			// ProcessSevVisualGroups being present after the base call.
			var visualGroup = settings.GetItemByName("ProcessSevVisualGroups").VisualGroup as SettingItemVisualGroup;
			settings.ApplyVisualGroup(visualGroup, new[] { "SurfacePrecalculateStyle" });

		}

		public override void UpdateSettings()
		{
			base.UpdateSettings();

			if (orderFlowSurfaceRenderer != null)
			{
				// Re-reads the abbreviation setting, then redraws the buffer so the change shows
				// without waiting for new data.
				orderFlowSurfaceRenderer.AbbreviateVolumes = (bool)Application.Instance.Settings.GetSettingValue("SurfaceAbbreviateVolumes");

				this.chart.RedrawBuffer();
			}
		}
	}
}
