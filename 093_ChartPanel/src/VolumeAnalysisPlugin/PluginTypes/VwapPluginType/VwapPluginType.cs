/*
 * Builds the HTML panel for a chart's VWAP renderers. The panel's constructor creates a settings
 * button and one row controller per renderer, and Populate only inserts the style block. Each row
 * mirrors its renderer's visibility, base period and standard-deviation multiplier. Period and
 * multiplier edits are written straight into the renderer's settings, tagged as user input.
 * Visibility changes are raised as an event, which the panel turns into a chart command keyed by
 * the renderer's index. The settings button opens the volume analysis settings named after the
 * first renderer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.Chart.Utils;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis;

namespace VolumeAnalysisPlugin.PluginTypes.VwapPluginType
{
    public class VwapPluginType : IPluginType
    {
        private SymbolVolumeType symbolVolumeType;

        public SymbolVolumeType SymbolVolumeType
        {
            get => symbolVolumeType;
            set => symbolVolumeType = value;
        }

        /// <summary>
        /// As a plain constant, not an interpolated string, the literal {vounter} tokens and single
        /// CSS braces stay exactly as written.
        /// </summary>
        const string scheme = ".vImpact-scheme{vounter}{font-size:11px;height:40px;margin:0;padding:3px;text-align:center;}\n" +
                       ".vImpact-wrapper-{vounter}{background-color:#1A1A22;list-style: none;padding:3px;}\n" +
                       ".vImpact-wrapper-{vounter}-like-drop-down{padding-left: 11px;padding-top: 9px;padding-right: 11px;padding-bottom: 9px;}" +
                       ".vImpact-wrapper-{vounter}-like-drop-down-title{float: left;padding-bottom: 6px;padding-right: 76px;}";

        readonly IHTMLNativeControl browser;
        readonly TradingPlatform.PresentationLayer.Renderers.Chart.Chart chart;
        private ButtonViewController btnSettings;
        /// <summary>
        /// Holds the row controllers so Dispose can release them; it is filled in the constructor
        /// in the same order as the renderer array.
        /// </summary>
        private readonly IList<ChartVwapRendererViewController> vwapRendererViewControllerCollection = new List<ChartVwapRendererViewController>();
        /// <summary>
        /// A list made from the constructor's array; when the array is empty, the settings button
        /// has no renderer name to open.
        /// </summary>
        private readonly IList<ChartVwapRenderer> vwapRendererCollection;

        /// <summary>
        /// Unlike the VIP panel, this constructor already creates, initializes and populates the
        /// button and every row, so the controllers exist as soon as the panel is built.
        /// </summary>
        public VwapPluginType(ChartVwapRenderer[] renderers, IHTMLNativeControl browser, Chart chart)
        {
            this.vwapRendererCollection = renderers.ToList();
            this.browser = browser;
            this.chart = chart;

            btnSettings = new ButtonViewController(this.browser, ID.SETTINGS);
            btnSettings.Initialize();
            btnSettings.Populate();
            btnSettings.Click += BtnSettings_Click;

            foreach (var renderer in vwapRendererCollection)
            {
                var rendererViewController = new ChartVwapRendererViewController(this.browser, renderer, JSGenerator.VWAPPrefixId());
                rendererViewController.RendererVwapButtonClick += RendererVwapButtonClick;
                rendererViewController.Initialize();
                rendererViewController.Populate();
                vwapRendererViewControllerCollection.Add(rendererViewController);
            }
        }

        public void Populate()
        {
            // Interpolating the constant inserts its text unchanged; braces inside it are not
            // parsed again.
            browser.UpdateHtml(ID.WINDOW, HtmlAction.INSERT, $"{scheme}");
        }

        /// <summary>
        /// Disposes each row, skipping null entries, then empties the list so a second call finds
        /// no rows; the button is disposed last.
        /// </summary>
        public void Dispose()
        {
            foreach (var childController in vwapRendererViewControllerCollection)
            {
                childController?.Dispose();
            }
            vwapRendererViewControllerCollection.Clear();

            btnSettings?.Dispose();
        }

        /// <summary>
        /// Visibility goes through the chart's command processor with the renderer's command index,
        /// rather than being set on the renderer here.
        /// </summary>
        private void RendererVwapButtonClick(VWAPChartActionDetails actionDetails)
        {
            chart.CommandProcessor.ExecuteCommand(new SetVwapVisibilityChartCommand(
                chart, actionDetails.Index, actionDetails.Visibility));
        }

        private void BtnSettings_Click(object sender, EventArgs e)
        {
            // With no renderers there is no name to pass, so the click does nothing.
            if (vwapRendererCollection.Count > 0)
            {
                chart.CommandProcessor.ExecuteCommand(new OpenVolumeAnalysisSettingsChartCommand(chart, vwapRendererCollection[0].LocalizedRendererName));
            }
        }
    }



    /// <summary>
    /// One panel row bound to one renderer. Its child controllers use ids formed by appending fixed
    /// suffixes to this row's ElementId, and its visibility event carries the renderer's command
    /// index to the owner.
    /// </summary>
    class ChartVwapRendererViewController : TemplateViewController
    {
        private readonly CheckBoxViewController checkBoxViewController;
        private readonly DropDownViewController settingVWAPPeriodDropDown;
        private readonly NumericViewController settingVWAPStdDevDropDown;
        private readonly LabelViewController lblRendererName;
        internal ChartVwapRenderer Renderer { get; private set; }
        internal event Action<VWAPChartActionDetails> RendererVwapButtonClick;

        public ChartVwapRendererViewController(IHtmlBindable htmlBindable, ChartVwapRenderer renderer, string id = null)
            : base(htmlBindable, JSGenerator.ChildElementClass(), id)
        {
            Renderer = renderer;

            lblRendererName = new LabelViewController(htmlBindable, ElementId + JSGenerator.LabelNameSuffix());
            checkBoxViewController = new CheckBoxViewController(htmlBindable, ElementId + JSGenerator.RendererCheckBoxSuffix());
            settingVWAPPeriodDropDown = new DropDownViewController(htmlBindable, ElementId + JSGenerator.SettingVWAPPeriodDropDown());
            settingVWAPStdDevDropDown = new NumericViewController(htmlBindable, ElementId + JSGenerator.SettingVWAPStdDevDropDown());
        }

        /// <summary>
        /// The period and multiplier controls are initialized only when the renderer has a setting
        /// of the expected type under that name.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            checkBoxViewController.Initialize();
            checkBoxViewController.Checked = Renderer.Visible;
            lblRendererName.Initialize();
            lblRendererName.Text = Renderer.LocalizedRendererName;

            if (Renderer.Settings.GetItemByName(ChartBaseRenderer.BASE_PERIOD) is SettingItemSelectorLocalized periodSetting)
            {
                settingVWAPPeriodDropDown.Initialize();
                settingVWAPPeriodDropDown.Items = GetComboItems(periodSetting.Items);
                // FirstOrDefault leaves the selection null when no item's value equals the
                // setting's current value.
                settingVWAPPeriodDropDown.SelectedItem = settingVWAPPeriodDropDown.Items
                    .FirstOrDefault(x => x.Value.Equals((periodSetting.Value as SelectItem).Value));
            }
            if (Renderer.Settings.GetItemByName(ChartVwapRenderer.STANDARD_DEVIATION_MULT) is SettingItemInteger intSetting)
            {
                settingVWAPStdDevDropDown.Initialize();
                settingVWAPStdDevDropDown.Increment = intSetting.Increment;
                // The setting holds integers, so zero decimal places are shown, and the step and
                // bounds are copied from the setting.
                settingVWAPStdDevDropDown.DecimalPlaces = 0;
                settingVWAPStdDevDropDown.Maximum = intSetting.Maximum;
                settingVWAPStdDevDropDown.Minimum = intSetting.Minimum;
                // Convert.ToDecimal turns the setting's integer, e.g. 2, into 2m for the numeric
                // control.
                settingVWAPStdDevDropDown.Value = Convert.ToDecimal(intSetting.Value);
            }
        }

        protected override void OnPopulate()
        {
            // Children are populated before the base template.
            checkBoxViewController.Populate();
            settingVWAPStdDevDropDown.Populate();
            settingVWAPPeriodDropDown.Populate();
            base.OnPopulate();
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();
            // Each handler attached here is removed again in UnsubscribeEvents.
            checkBoxViewController.ValueChanged += CheckBoxViewController_ValueChanged; ;
            settingVWAPPeriodDropDown.ValueChanged += SettingVWAPPeriodDropDown_ValueChanged;
            settingVWAPStdDevDropDown.ValueChanged += SettingVWAPStdDevDropDown_ValueChanged;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            checkBoxViewController.ValueChanged -= CheckBoxViewController_ValueChanged; ;
            settingVWAPPeriodDropDown.ValueChanged -= SettingVWAPPeriodDropDown_ValueChanged;
            settingVWAPStdDevDropDown.ValueChanged -= SettingVWAPStdDevDropDown_ValueChanged;
        }

        private void SettingVWAPStdDevDropDown_ValueChanged(ViewController viewController)
        {
            // Re-reads the setting from the renderer on each change instead of caching it, and
            // does nothing if the name is missing or is not an integer setting.
            if (Renderer.Settings.GetItemByName(ChartVwapRenderer.STANDARD_DEVIATION_MULT) is SettingItemInteger integerSetting)
            {
                integerSetting.InvokeActionWithReason(SettingItemValueChangingReason.UserInput,
                    () =>
                    {
                        // The cast truncates toward zero, e.g. 2.9 becomes 2, though with zero
                        // decimal places the control holds whole numbers.
                        integerSetting.Value = (int)settingVWAPStdDevDropDown.Value;
                        // Assigns a one-item list with only the changed setting back through the
                        // renderer's Settings setter; the other settings are not included.
                        Renderer.Settings = new List<SettingItem>() { integerSetting };
                    });
            }
        }

        private void SettingVWAPPeriodDropDown_ValueChanged(ViewController viewController)
        {
            if (Renderer.Settings.GetItemByName(ChartBaseRenderer.BASE_PERIOD) is SettingItemSelectorLocalized selectorLocalized)
            {
                selectorLocalized.InvokeActionWithReason(SettingItemValueChangingReason.UserInput,
                    () =>
                    {
                        // Builds a new SelectItem from the selected entry's title and value, so
                        // the setting also gets the drop-down's display text.
                        selectorLocalized.Value = new SelectItem(settingVWAPPeriodDropDown.SelectedItem.Title, settingVWAPPeriodDropDown.SelectedItem.Value);
                        Renderer.Settings = new List<SettingItem>() { selectorLocalized };
                    });
            }
        }

        private void CheckBoxViewController_ValueChanged(ViewController viewController)
        {
            // Skips the event when the renderer already has the checked state, e.g. after Checked
            // was set from Renderer.Visible in OnInitialize, so no redundant command is sent.
            if (Renderer.Visible.Equals(checkBoxViewController.Checked)) return;
            RendererVwapButtonClick?.Invoke(new VWAPChartActionDetails()
            {
                Visibility = checkBoxViewController.Checked,
                Index = Renderer.ChartCommand.Index
            });
        }

        /// <summary>
        /// Copies each SelectItem's text and value into a ComboItem, keeping the setting's order.
        /// </summary>
        private List<ComboItem> GetComboItems(IList<SelectItem> items)
        {
            var comboItems = new List<ComboItem>();
            foreach (var item in items)
            {
                comboItems.Add(new ComboItem(item.Text, item.Value));
            }
            return comboItems;
        }
    }


    /// <summary>
    /// Element ids for the panel, each built by appending a fixed suffix to the VWAP prefix. The
    /// static initializers run once, so each id stays the same afterwards.
    /// </summary>
    public static class ID
    {
        public static string SETTINGS = JSGenerator.VWAPPrefixId() + "-settings";
        public static string WINDOW = JSGenerator.VWAPPrefixId() + "-settings-main";
        public static string VISIBLE = JSGenerator.VWAPPrefixId() + "-settings-visible";
        public static string BASE_PERIOD = JSGenerator.VWAPPrefixId() + "-settings-basePeriod";
        public static string PERIOD_VALUE = JSGenerator.VWAPPrefixId() + "-settings-periodValue";
        public static string SHOW_STD = JSGenerator.VWAPPrefixId() + "-settings-ShowStandardDeviation";
    }
}
