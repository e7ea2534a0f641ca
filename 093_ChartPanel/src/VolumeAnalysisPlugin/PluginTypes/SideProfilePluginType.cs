/*
 * Builds and tears down the side-profile settings panel for one chart renderer. Populate creates
 * view controllers bound to fixed HTML ids and seeds them from the renderer, its Settings and the
 * visibility command. It then wires ValueChanged handlers that write edits back into the renderer
 * or run chart commands. One row controller per renderer item is kept in a list, so that a
 * data-source change can relabel every row and Dispose can release them. Populate must run before
 * Dispose, which undoes what Populate created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.Chart.Utils;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis;

namespace VolumeAnalysisPlugin.PluginTypes
{
    /// <summary>
    /// SideProfilePluginType is an implementation of <see cref="T:VolumeAnalysisPlugin.IPluginType" /> interface,
    /// representing the side profile settings view.
    /// </summary>
    /// <remarks>This class handles the configuration and presentation of side profile settings,
    /// allowing users to customize how the profile is shown.</remarks>
    internal sealed class SideProfilePluginType : IPluginType
    {
        private readonly ChartSideProfileRenderer _chartRenderer;

        private readonly IHTMLNativeControl _htmlView;

        private readonly Chart _chart;

        private readonly IChartCommand _cmd;

        private readonly List<LeftProfileChartItemViewController> _valueProfileChartItemViewControllers;

        private readonly IPlugin _plugin;

        /// <summary>
        /// This is the backing field for IsVisible; Populate writes it directly so that seeding the
        /// value from the command does not execute the command.
        /// </summary>
        private bool _Visible;

        private CheckBoxViewController _checkboxView;

        private ButtonViewController _settingsButton;

        private DropDownViewController _ddlView;

        private DropDownViewController _vaViewDdlView;

        private CheckBoxViewController cbxView;

        private SymbolVolumeType _symbolVolumeType;

        /// <summary>
        /// It is used only to localize the data-source item names, so it must be set before
        /// Populate to affect them.
        /// </summary>
        public SymbolVolumeType SymbolVolumeType
        {
            get
            {
                return _symbolVolumeType;
            }
            set
            {
                _symbolVolumeType = value;
            }
        }

        private bool IsVisible
        {
            get
            {
                return _Visible;
            }
            set
            {
                // The command runs only on a real change, so a repeated value never runs it twice.
                if (_Visible != value)
                {
                    _Visible = value;
                    _chart.CommandProcessor.ExecuteCommand(_cmd);
                }
            }
        }

        public SideProfilePluginType(ChartSideProfileRenderer ResultRenderer, IHTMLNativeControl HtmlView, Chart Chart, IChartCommand Command, IPlugin plugin)
        {
            SymbolVolumeType = default(SymbolVolumeType);
            _chartRenderer = ResultRenderer;
            _htmlView = HtmlView;
            _chart = Chart;
            _cmd = Command;
            _valueProfileChartItemViewControllers = new List<LeftProfileChartItemViewController>();
            _plugin = plugin;
        }

        /// <summary>
        /// Populate controllers.
        /// </summary>
        public void Populate()
        {
            // This value is computed once and captured by the click handler, so the settings
            // dialog title depends on whether the renderer is a ChartLeftProfileRenderer when
            // Populate runs.
            string settingsName = ((_chartRenderer is ChartLeftProfileRenderer) ? Languages.VA_VolHistogram : Languages.ResultField_Value);
            _htmlView.UpdateHtml(LeftProfilePluginType.ID.WINDOW, HtmlAction.InnerHTML, Languages.ResultField_BestAskString);
            _settingsButton = new ButtonViewController(_htmlView, LeftProfilePluginType.ID.SETTINGS);
            _settingsButton.Initialize();
            _settingsButton.Populate();
            _settingsButton.Click += delegate
            {
                _chart.CommandProcessor.ExecuteCommand(new OpenVolumeAnalysisSettingsChartCommand(_chart, settingsName));
            };
            _checkboxView = new CheckBoxViewController(_htmlView, LeftProfilePluginType.ID.VISIBLE);
            _checkboxView.Initialize();
            _checkboxView.Populate();
            _checkboxView.ValueChanged += CheckboxView_ValueChanged;
            // When the command reports its active state, visibility is seeded from it through the
            // field. If setting Checked below raises ValueChanged, the IsVisible setter then sees
            // no change and does not run the command.
            ICheckable checkable = _cmd as ICheckable;
            if (checkable != null)
            {
                _Visible = checkable.IsActive;
            }
            _checkboxView.Checked = IsVisible;
            _checkboxView.Label = Languages.ShowHistogram;
            foreach (ChartSideProfileRendererItem chartSideProfileRendererItem in _chartRenderer.Items)
            {
                // Custom-range items get the ChartPanel subclass controller, and all other items
                // get the base row controller. The cast gives both branches of the conditional the
                // same type.
                LeftProfileChartItemViewController leftProfileChartItemViewController = ((chartSideProfileRendererItem is ChartSideProfileRendererChartCustomRangeItem) ? ((LeftProfileChartItemViewController)new global::ChartPanel.ChartSideProfileRendererChartCustomRangeViewController(_htmlView, chartSideProfileRendererItem, Languages.VA_OrderFlowDeltaAnalysis)) : new LeftProfileChartItemViewController(_htmlView, chartSideProfileRendererItem, Languages.VA_OrderFlowDeltaAnalysis));
                leftProfileChartItemViewController.OwnerPlugin = _plugin;
                // OwnerPlugin must be set before Initialize, because the row's OnInitialize passes
                // it on to its trade color picker.
                leftProfileChartItemViewController.Initialize();
                leftProfileChartItemViewController.Populate();
                _valueProfileChartItemViewControllers.Add(leftProfileChartItemViewController);
            }
            _ddlView = new DropDownViewController(_htmlView, LeftProfilePluginType.ID.DATASOURCE);
            _ddlView.Initialize();
            _ddlView.Populate();
            // The handler is attached before Items and SetValue are set, so if SetValue raises
            // ValueChanged, the rows are relabeled for the renderer's current field during
            // Populate.
            _ddlView.ValueChanged += SelectorValueChanged;
            _ddlView.Items = GetVolumeAnalysisFieldItems();
            _ddlView.Label = loc._(Languages.VolumeDataSourceTooltip, null, Static.s_localizationGroup);
            _ddlView.SetValue(_chartRenderer.Field);
            // The value-area view selector is optional and appears only when the renderer's
            // settings contain a localized selector under this name. Its SelectItem entries are
            // copied into ComboItems with the same text and value.
            SettingItemSelectorLocalized settingItemSelectorLocalized = (_chartRenderer.Settings.GetItemByName(Languages.ValueAreaPercent) as SettingItemSelectorLocalized);
            if (settingItemSelectorLocalized != null)
            {
                _vaViewDdlView = new DropDownViewController(_htmlView, LeftProfilePluginType.ID.VA_VIEW);
                _vaViewDdlView.Initialize();
                _vaViewDdlView.Populate();
                _vaViewDdlView.Items = settingItemSelectorLocalized.Items.Select((SelectItem i) => new ComboItem(i.Text, i.Value)).ToList();
                _vaViewDdlView.Label = loc._(Languages.ValueAreaView, null, Static.s_localizationGroup);
                // The handler is attached after SetValue, so the initial selection is not written
                // back to the renderer.
                _vaViewDdlView.SetValue((int)_chartRenderer.ValueAreaView);
                _vaViewDdlView.ValueChanged += VAViewDdlViewOnValueChanged;
            }
            SettingItemPairColor settingItemPairColor = (_chartRenderer.Settings.GetItemByName(Languages.ValueAreaWith) as SettingItemPairColor);
            if (settingItemPairColor != null)
            {
                // The point-of-control checkbox is optional in the same way, and its Checked state
                // is set before its handler is attached.
                cbxView = new CheckBoxViewController(_htmlView, LeftProfilePluginType.ID.SHOW_POC);
                cbxView.Initialize();
                cbxView.Checked = settingItemPairColor.Checked;
                cbxView.ValueChanged += cbx_VAWith_Checked;
                cbxView.Label = loc._(Languages.PointOfControlValueAreaWith, null, Static.s_localizationGroup);
                cbxView.Populate();
            }
        }

        /// <summary>
        /// Dispose controllers.
        /// </summary>
        public void Dispose()
        {
            // The settings button's click handler is anonymous; disposing the button unbinds it.
            _settingsButton.Dispose();
            _checkboxView.ValueChanged -= CheckboxView_ValueChanged;
            _checkboxView.Dispose();
            foreach (LeftProfileChartItemViewController leftProfileChartItemViewController in _valueProfileChartItemViewControllers)
            {
                leftProfileChartItemViewController.Dispose();
            }
            _ddlView.ValueChanged -= SelectorValueChanged;
            _ddlView.Dispose();
            // Only the two optional controls are null-checked; the others must have been created
            // by Populate.
            if (_vaViewDdlView != null)
            {
                _vaViewDdlView.ValueChanged -= VAViewDdlViewOnValueChanged;
                _vaViewDdlView.Dispose();
            }
            if (cbxView != null)
            {
                cbxView.ValueChanged -= cbx_VAWith_Checked;
                cbxView.Dispose();
            }
        }

        private void cbx_VAWith_Checked(ViewController owner)
        {
            // The setting is looked up again rather than cached, and it takes its value from
            // cbxView rather than from the sender. After the change, the setting is handed back
            // through the Settings setter as a one-item list; if the setting is missing, nothing
            // happens.
            SettingItemPairColor settingItemPairColor = (_chartRenderer.Settings.GetItemByName(Languages.ValueAreaWith) as SettingItemPairColor);
            if (settingItemPairColor != null)
            {
                settingItemPairColor.Checked = cbxView.Checked;
                _chartRenderer.Settings = new List<SettingItem> { settingItemPairColor };
            }
        }

        private void SelectorValueChanged(ViewController owner)
        {
            // The combo values are the VolumeAnalysisField values stored by
            // GetVolumeAnalysisFieldItems, so the cast holds for this list.
            VolumeAnalysisField field = (VolumeAnalysisField)_ddlView.SelectedItem.Value;
            _chartRenderer.Field = field;
            foreach (LeftProfileChartItemViewController valueProfileChartItemViewController in _valueProfileChartItemViewControllers)
            {
                // For each row, fields in DeltaGroup switch to the delta labels and all other
                // fields to the standard ones. The colors are then re-read from each item, and
                // Localize reapplies the localized texts.
                if (VolumeAnalysisUtils.DeltaGroup.Contains(field))
                {
                    valueProfileChartItemViewController.SetDeltaView();
                }
                else
                {
                    valueProfileChartItemViewController.SetStdView();
                }
                valueProfileChartItemViewController.SetColors();
                valueProfileChartItemViewController.Localize();
            }
        }

        private void VAViewDdlViewOnValueChanged(ViewController owner)
        {
            // This guards against an empty selection. The stored value is unboxed as an int and
            // then converted to the enum, matching the int passed to SetValue in Populate.
            if (_vaViewDdlView?.SelectedItem != null)
            {
                _chartRenderer.ValueAreaView = (VolumeProfileValueAreaView)(int)_vaViewDdlView.SelectedItem.Value;
            }
        }

        private void CheckboxView_ValueChanged(ViewController owner)
        {
            // Going through IsVisible means the chart command runs only when the checkbox differs
            // from the current visibility.
            IsVisible = _checkboxView.Checked;
        }

        private List<ComboItem> GetVolumeAnalysisFieldItems()
        {
            List<ComboItem> list = new List<ComboItem>();
            // Only total fields are requested, with best ask, best bid and delta turned off. Each
            // label is localized for SymbolVolumeType, and the enum itself becomes the item value.
            VolumeAnalysisField[] array = VolumeAnalysisUtils.VolumeAnalysisResultItemFieldTypes(showBestAsk: false, showBestBid: false, showTotal: true, showDelta: false);
            for (int i = 0; i < array.Length; i++)
            {
                list.Add(new ComboItem(VolumeAnalysisUtils.GetLocalized(array[i], SymbolVolumeType), array[i]));
            }
            return list;
        }
    }
}
