/*
 * Builds and wires the HTML settings panel for a VIP analysis drawing on a chart. Populate inserts
 * a style block, then creates a settings button, a visibility checkbox, one row controller per
 * non-hidden range item and a data-source drop-down, each bound to the browser by element id. User
 * changes come back through event handlers into the data cache tool, which is reached through the
 * view. Every handler calls the invalidate callback so the chart redraws, and visibility and range
 * changes also reload the tool's data for the stored sessions and time zone. Populate must run
 * before Dispose, which detaches and disposes what Populate created.
 */
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Drawings;


namespace VolumeAnalysisPlugin.PluginTypes.VIPAnalysisIPluginType
{
    internal sealed class VIPAnalysisIPluginType : IPluginType
    {
        private readonly IHTMLNativeControl browser;
        private CheckBoxViewController checkBoxViewController;
        private DropDownViewController dataSourceFieldDropDown;
        private readonly List<SettingsElements.WeekPOCLineCacheViewController> vipAnalysisRangeViewControllers;
        private ButtonViewController btnSettings;
        private readonly Action invalidateCallback;
        private readonly Chart chart;
        private readonly ISessionsContainer sessions;
        private readonly TradingPlatform.BusinessLayer.TimeZone timeZone;

        /// <summary>
        /// Reads the cache tool from the view on every access. The view's dataCacheTool must be a
        /// VIPAnalysisDataCacheTool; otherwise the as-cast yields null and every member that uses
        /// this property throws.
        /// </summary>
        private VIPAnalysisDataCacheTool vipAnalysisDataCacheTool
        {
            get { return viewVIPAnalysis.dataCacheTool as VIPAnalysisDataCacheTool; }
        }

        private readonly TradingPlatform.PresentationLayer.Renderers.Chart.VIPAnalysisLineToolView viewVIPAnalysis;
        private TradingPlatform.BusinessLayer.SymbolVolumeType _symbolVolumeType;

        #region PROPERTIES
        public TradingPlatform.BusinessLayer.SymbolVolumeType SymbolVolumeType
        {
            get => _symbolVolumeType;
            set => _symbolVolumeType = value;
        }

        private bool isVisible;
        /// <summary>
        /// The setter acts only on a real change: it pushes the flag to the cache tool, requests a
        /// redraw, then reloads the tool's data, so assigning the current value does nothing.
        /// </summary>
        private bool IsVisible
        {
            get { return isVisible; }
            set
            {
                if (isVisible != value)
                {
                    isVisible = value;
                    vipAnalysisDataCacheTool.Visible = isVisible;

                    invalidateCallback?.Invoke();
                    vipAnalysisDataCacheTool.ReloadData(sessions, false, false, timeZone);
                }
            }
        }
        #endregion

        public VIPAnalysisIPluginType(TradingPlatform.PresentationLayer.Renderers.Chart.VIPAnalysisLineToolView _viewVIPAnalysis, IHTMLNativeControl browser, Action invalidateCallback, Chart chart, ISessionsContainer sessions, TradingPlatform.BusinessLayer.TimeZone timeZone)
        {
            this.browser = browser;
            this.viewVIPAnalysis = _viewVIPAnalysis;
            vipAnalysisRangeViewControllers = new List<SettingsElements.WeekPOCLineCacheViewController>();
            this.invalidateCallback = invalidateCallback;
            this.chart = chart;
            this.sessions = sessions;
            this.timeZone = timeZone;
        }

        #region METHODS
        public void Populate()
        {
            // Inserts the shared style text into the window element before any controller is
            // created.
            browser.UpdateHtml(ID.WINDOW, HtmlAction.INSERT, $"{scheme}");

            btnSettings = new ButtonViewController(browser, ID.SETTINGS);
            btnSettings.Initialize();
            btnSettings.Populate();
            btnSettings.Click += BtnOpenSettings_Click;

            checkBoxViewController = new CheckBoxViewController(browser, ID.VISIBLE);
            checkBoxViewController.Initialize();
            checkBoxViewController.Populate();
            checkBoxViewController.ValueChanged += ViewController_CheckedChanged;
            // Writes the backing field rather than IsVisible, so reading the tool's current state
            // triggers no redraw or reload. If setting Checked below raises ValueChanged, the
            // setter sees an equal value and does nothing.
            isVisible = vipAnalysisDataCacheTool.Visible;
            checkBoxViewController.Checked = IsVisible;
            checkBoxViewController.Label = JSGenerator.CheckBoxLabel();

            var rangeIndex = 0;
            // Runs before the loop so the Hidden flags the loop reads reflect this update.
            vipAnalysisDataCacheTool.UpdateAdditionalRangesVisibility();
            foreach (var item in vipAnalysisDataCacheTool.AllItems)
            {
                if (!item.Hidden)
                {
                    // rangeIndex counts only non-hidden items, so the flag is true for the 10th,
                    // 19th and 22nd shown rows, not for those positions in AllItems. For example,
                    // with one hidden item earlier in the list, AllItems entry 10 gets rangeIndex
                    // 9.
                    var vipViewController = new SettingsElements.WeekPOCLineCacheViewController(browser, item, rangeIndex == 9 || rangeIndex == 18 || rangeIndex == 21, JSGenerator.VIPRangePrefixId());
                    vipViewController.OnValueChanged += RangeViewController_VipAnalysisSettingChangedEvent;
                    vipViewController.Initialize();
                    vipViewController.Populate();

                    // Kept so Dispose can detach and dispose each row.
                    vipAnalysisRangeViewControllers.Add(vipViewController);
                    rangeIndex++;
                }
            }

            dataSourceFieldDropDown = new DropDownViewController(browser, JSGenerator.CreateLinkToolSettingsPeriodPrefix() + ID.DATASOURCE);
            dataSourceFieldDropDown.Initialize();
            dataSourceFieldDropDown.Populate();
            dataSourceFieldDropDown.ValueChanged += ViewController_DropDownValueChanged;
            // Items are assigned before SetValue so the stored field can be matched against them.
            dataSourceFieldDropDown.Items = GetComboBoxItems();
            dataSourceFieldDropDown.SetValue(vipAnalysisDataCacheTool.Field);
        }

        /// <summary>
        /// Every row gets the same response to any change: a redraw, then a reload of the whole
        /// tool's data.
        /// </summary>
        private void RangeViewController_VipAnalysisSettingChangedEvent(SettingsElements.WeekPOCLineCacheViewController viewController)
        {
            invalidateCallback?.Invoke();
            vipAnalysisDataCacheTool.ReloadData(sessions, false, false, timeZone);
        }

        /// <summary>
        /// Detaches each handler before disposing its controller; this depends on Populate having
        /// created every controller.
        /// </summary>
        public void Dispose()
        {
            checkBoxViewController.ValueChanged -= ViewController_CheckedChanged;
            checkBoxViewController?.Dispose();
            btnSettings.Click -= BtnOpenSettings_Click;
            btnSettings.Dispose();
            foreach (var vipViewController in vipAnalysisRangeViewControllers)
            {
                vipViewController.OnValueChanged -= RangeViewController_VipAnalysisSettingChangedEvent;
                vipViewController.Dispose();
            }
            dataSourceFieldDropDown.ValueChanged -= ViewController_DropDownValueChanged;
            dataSourceFieldDropDown.Dispose();
        }

        private List<ComboItem> GetComboBoxItems()
        {
            var items = new List<ComboItem>();
            // Each returned field type becomes one entry whose title is localized for the current
            // SymbolVolumeType and whose value is the field itself, which the drop-down handler
            // casts back.
            var dataSources = VolumeAnalysisUtils.VolumeAnalysisResultItemFieldTypes(false, false, true, false);
            for (int i = 0; i < dataSources.Length; i++)
            {
                items.Add(new ComboItem(VolumeAnalysisUtils.GetLocalized(dataSources[i], SymbolVolumeType), dataSources[i]));
            }
            return items;
        }

        /// <summary>
        /// Changing the field only redraws; unlike visibility and range changes, no data reload is
        /// requested here.
        /// </summary>
        private void ViewController_DropDownValueChanged(ViewController viewController)
        {
            var item = (VolumeAnalysisField)dataSourceFieldDropDown.SelectedItem.Value;
            vipAnalysisDataCacheTool.Field = item;
            invalidateCallback?.Invoke();
        }

        private void ViewController_CheckedChanged(ViewController viewController)
        {
            IsVisible = checkBoxViewController.Checked;
        }

        /// <summary>
        /// Opens the settings of this view's drawing through the chart's command processor.
        /// </summary>
        private void BtnOpenSettings_Click(object sender, EventArgs e)
        {
            chart.CommandProcessor.ExecuteCommand(new ShowSelectedDrawingSettingsChartCommand(chart, viewVIPAnalysis));
        }
        #endregion

        /// <summary>
        /// The doubled braces in this interpolated verbatim string become single braces, so the
        /// inserted text holds literal {vounter} tokens and the same rules as the VWAP panel's
        /// scheme constant.
        /// </summary>
        static string scheme = $@"
                        .vImpact-scheme{{vounter}}{{font-size:11px;height:40px;margin:0;padding:3px;text-align:center;}}
                        .vImpact-wrapper-{{vounter}}{{background-color:#1A1A22;list-style: none;padding:3px;}}
                        .vImpact-wrapper-{{vounter}}-like-drop-down{{padding-left: 11px;padding-top: 9px;padding-right: 11px;padding-bottom: 9px;}}
                        .vImpact-wrapper-{{vounter}}-like-drop-down-title{{float: left;padding-bottom: 6px;padding-right: 76px;}}";
    }
}
