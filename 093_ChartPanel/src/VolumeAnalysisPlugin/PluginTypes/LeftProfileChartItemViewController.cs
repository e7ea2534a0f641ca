/*
 * Binds one side-profile renderer item to a settings row made of an enable checkbox and three
 * color pickers. Each element id is the row's ElementId plus a fixed suffix, so each row addresses
 * only its own HTML elements. OnInitialize creates the child controllers, OnPopulate copies the
 * item's state into them, and the ValueChanged handlers write user edits straight back into the
 * item and its HistogramSettings. The child fields stay null until OnInitialize runs, so
 * subscribing, populating and the handlers all depend on it having run first.
 */
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace VolumeAnalysisPlugin.PluginTypes
{
    internal class LeftProfileChartItemViewController : TemplateViewController
    {
        private CheckBoxViewController cbxView;

        private ColorPickerViewController colorPickerTradeView;

        private ColorPickerViewController colorPickerHistView;

        private ColorPickerViewController colorPrickerHistNegativeView;

        private readonly ChartSideProfileRendererItem _item;

        /// <summary>
        /// The public constructor uses a fixed localized key as the controller id, while the
        /// protected one lets a subclass pass its own UniqueId.
        /// </summary>
        public LeftProfileChartItemViewController(IHtmlBindable HtmlView, ChartSideProfileRendererItem item, string ELementId = null)
            : base(HtmlView, Languages.ValueAreaDistribution, ELementId)
        {
            _item = item;
        }

        protected LeftProfileChartItemViewController(IHtmlBindable HtmlView, string UniqueId, ChartSideProfileRendererItem item, string ELementId = null)
            : base(HtmlView, UniqueId, ELementId)
        {
            _item = item;
        }

        /// <summary>
        /// Initialize.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            cbxView = new CheckBoxViewController(base.BindedObject, base.ElementId + Static.s_elementId_Tooltip + LeftProfilePluginType.ID.CHECKBOX);
            colorPickerTradeView = new ColorPickerViewController(base.BindedObject, base.ElementId + Static.s_elementId_COLORPICKER1)
            {
                OwnerPlugin = base.OwnerPlugin
            };
            colorPickerHistView = new ColorPickerViewController(base.BindedObject, base.ElementId + Static.s_elementId_COLORPICKER2);
            colorPrickerHistNegativeView = new ColorPickerViewController(base.BindedObject, base.ElementId + Static.s_elementId_COLORPICKER3);
            // Each child is initialized before SetStdView writes the label texts, so a fresh row
            // starts with the standard, non-delta labels.
            cbxView.Initialize();
            colorPickerTradeView.Initialize();
            colorPickerHistView.Initialize();
            colorPrickerHistNegativeView.Initialize();
            SetStdView();
        }

        /// <summary>
        /// This assumes OnInitialize has already created all four child controllers; before that
        /// these fields are null.
        /// </summary>
        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();
            cbxView.ValueChanged += Checkbox_ValueChanged;
            colorPickerTradeView.ValueChanged += ColorPickerTradeView_ValueChanged;
            colorPickerHistView.ValueChanged += ColorPickerHist_ValueChanged;
            colorPrickerHistNegativeView.ValueChanged += ColorPricerHistNegative_ValueChanged;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            cbxView.ValueChanged -= Checkbox_ValueChanged;
            colorPickerTradeView.ValueChanged -= ColorPickerTradeView_ValueChanged;
            colorPickerHistView.ValueChanged -= ColorPickerHist_ValueChanged;
            colorPrickerHistNegativeView.ValueChanged -= ColorPricerHistNegative_ValueChanged;
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();
            // The item is the source of truth here: colors, the label (the item's ID) and the
            // enabled state are all read from it after the children are populated.
            cbxView.Populate();
            colorPickerTradeView.Populate();
            colorPickerHistView.Populate();
            colorPrickerHistNegativeView.Populate();
            SetColors();
            cbxView.Label = _item.ID;
            cbxView.Checked = _item.Enabled;
        }

        public override void Localize()
        {
            base.Localize();
            // Localize writes LABEL1 and LABEL3 as plain text. When it runs after SetStdView or
            // SetDeltaView, those two labels end up with the localized texts, and only LABEL2
            // keeps the view-specific text.
            base.BindedObject.UpdateHtml(base.ElementId + Static.s_elementId_LABEL1, HtmlAction.InnerText, TradingPlatform.BusinessLayer.loc._(Languages.VA_VolumeColor, null, Static.s_localizationGroup));
            base.BindedObject.UpdateHtml(base.ElementId + Static.s_elementId_LABEL3, HtmlAction.InnerText, TradingPlatform.BusinessLayer.loc._(Languages.VA_VolHistogram, null, Static.s_localizationGroup));
        }

        internal void SetColors()
        {
            // The trade picker shows VolumeColor, and its handler writes the picked color to both
            // TradeColor and VolumeColor, so reading VolumeColor here returns what the user chose.
            colorPickerHistView.Color = _item.HistogramSettings.PositiveColor;
            colorPrickerHistNegativeView.Color = _item.HistogramSettings.NegativeColor;
            colorPickerTradeView.Color = _item.HistogramSettings.VolumeColor;
        }

        protected virtual void Checkbox_ValueChanged(ViewController owner)
        {
            // The styling follows _item.Enabled as read back after SetEnabled, not the checkbox
            // value, so the pickers match the state the item actually ends up in. The method is
            // virtual so a subclass row can extend the reaction.
            _item.SetEnabled(((CheckBoxViewController)owner).Checked);
            if (_item.Enabled)
            {
                colorPickerTradeView.RemoveClass(Static.s_item_DISABLED);
                colorPickerHistView.RemoveClass(Static.s_item_DISABLED);
                colorPrickerHistNegativeView.RemoveClass(Static.s_item_DISABLED);
            }
            else
            {
                colorPickerTradeView.AddClass(Static.s_item_DISABLED);
                colorPickerHistView.AddClass(Static.s_item_DISABLED);
                colorPrickerHistNegativeView.AddClass(Static.s_item_DISABLED);
            }
            colorPickerTradeView.Enabled = _item.Enabled;
            colorPickerHistView.Enabled = _item.Enabled;
            colorPrickerHistNegativeView.Enabled = _item.Enabled;
        }

        private void ColorPricerHistNegative_ValueChanged(ViewController owner)
        {
            // Each color handler casts the sender to ColorPickerViewController, which holds
            // because these handlers are subscribed only to the color pickers.
            _item.HistogramSettings.NegativeColor = ((ColorPickerViewController)owner).Color;
        }

        private void ColorPickerHist_ValueChanged(ViewController owner)
        {
            _item.HistogramSettings.PositiveColor = ((ColorPickerViewController)owner).Color;
        }

        private void ColorPickerTradeView_ValueChanged(ViewController owner)
        {
            Color color = ((ColorPickerViewController)owner).Color;
            _item.HistogramSettings.TradeColor = color;
            _item.HistogramSettings.VolumeColor = color;
        }

        internal void SetDeltaView()
        {
            // SetDeltaView and SetStdView write the same two strings to the three labels with the
            // assignments swapped. The owner panel calls one of them whenever the data-source
            // field changes.
            base.BindedObject.UpdateHtml(base.ElementId + Static.s_elementId_LABEL2, HtmlAction.InnerHTML, Languages.ResultField_Value);
            base.BindedObject.UpdateHtml(base.ElementId + Static.s_elementId_LABEL1, HtmlAction.InnerHTML, Languages.ResultField_BestAskString);
            base.BindedObject.UpdateHtml(base.ElementId + Static.s_elementId_LABEL3, HtmlAction.InnerHTML, Languages.ResultField_BestAskString);
        }

        internal void SetStdView()
        {
            base.BindedObject.UpdateHtml(base.ElementId + Static.s_elementId_LABEL2, HtmlAction.InnerHTML, Languages.ResultField_BestAskString);
            base.BindedObject.UpdateHtml(base.ElementId + Static.s_elementId_LABEL1, HtmlAction.InnerHTML, Languages.ResultField_Value);
            base.BindedObject.UpdateHtml(base.ElementId + Static.s_elementId_LABEL3, HtmlAction.InnerHTML, Languages.ResultField_Value);
        }
    }
}
