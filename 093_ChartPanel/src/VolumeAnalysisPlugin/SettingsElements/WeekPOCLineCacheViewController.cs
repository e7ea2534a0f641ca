/*
 * Binds one week POC line cache item to a template row that holds a show-line checkbox and a color
 * picker. OnInitialize creates both child controls, hides the row element and, when
 * mTradingSession is true, shows the cache panel. Populate renders the controls and loads the
 * color, label and checked state from the item. A checkbox change writes ShowLine back, enables or
 * disables the picker and raises OnValueChanged. A color change writes straight to the item and
 * raises nothing.
 */
using System;
using System.Drawing;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace VolumeAnalysisPlugin.SettingsElements
{
    /// <summary>
    /// Контроллер кэша линии недельного POC, 
    /// </summary>
    class WeekPOCLineCacheViewController : TemplateViewController
    {
        CheckBoxViewController showLineCheckBox;
        ColorPickerViewController colorPicker;

        readonly WeekPOCLineDataCacheToolItem cacheToolItem;

        /// <summary>
        /// Fixed at construction and read only in OnInitialize, where it decides whether the cache
        /// panel is shown.
        /// </summary>
        bool mTradingSession;

        /// <summary>
        /// Raised only when ShowLine actually changes, never for color changes.
        /// </summary>
        public event Action<WeekPOCLineCacheViewController> OnValueChanged;

        public WeekPOCLineCacheViewController(IHtmlBindable _bindedObject, WeekPOCLineDataCacheToolItem cacheToolItem, bool mTradingSession, string _elementId = null) : base(_bindedObject, OrderFlowResources.CssTemplate.WeekPOCLineCache, _elementId)
        {
            this.cacheToolItem = cacheToolItem;
            this.mTradingSession = mTradingSession;
        }
        protected override void OnInitialize()
        {
            base.OnInitialize();

            // The child controls are created here rather than in the constructor, so Populate and
            // the event handlers depend on Initialize having run first.
            showLineCheckBox = new CheckBoxViewController(BindedObject, ElementId + OrderFlowResources.CssCommon.Separator + VolumeAnalysisPlugin.PluginTypes.VIPAnalysisIPluginType.ID.CHECKBOX);
            // The picker's id uses ColorPickerSuffix, while the checkbox id uses Separator plus
            // CHECKBOX.
            colorPicker = new ColorPickerViewController(BindedObject, ElementId + OrderFlowResources.CssCommon.ColorPickerSuffix);

            showLineCheckBox.Initialize();
            colorPicker.Initialize();

            // Изначально скрываю эту строчку
            BindedObject.UpdateHtml(ElementId + OrderFlowResources.CssCommon.RowSuffix, HtmlAction.HideClass, OrderFlowResources.CssCommon.NoDisplay);
            if (mTradingSession)
            {
                // Отображь панель кеша
                BindedObject.UpdateHtml(ElementId + OrderFlowResources.CssCommon.CachePanel, HtmlAction.ShowContent, OrderFlowResources.CssCommon.Display);
            }
        }
        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();

            showLineCheckBox.ValueChanged += OnShowLineChanged;
            colorPicker.ValueChanged += OnColorChanged;
        }
        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            showLineCheckBox.ValueChanged -= OnShowLineChanged;
            colorPicker.ValueChanged -= OnColorChanged;
        }
        protected override void OnPopulate()
        {
            base.OnPopulate();

            showLineCheckBox.Populate();
            colorPicker.Populate();

            // DisplayValues only copies the item's color into the picker. It can be called again
            // from within the assembly to refresh the picker.
            DisplayValues();

            showLineCheckBox.Label = cacheToolItem.Text;
            // If setting Checked raises ValueChanged, the equality guard in OnShowLineChanged
            // returns early because the value already matches.
            showLineCheckBox.Checked = cacheToolItem.ShowLine;
        }

        internal void DisplayValues()
        {
            colorPicker.Color = cacheToolItem.Color;
        }

        private void OnShowLineChanged(ViewController sender)
        {
            // An unchanged value returns early, so neither the picker nor subscribers are touched.
            if (cacheToolItem.ShowLine == ((CheckBoxViewController)sender).Checked)
            {
                return;
            }

            cacheToolItem.ShowLine = ((CheckBoxViewController)sender).Checked;

            // The Disabled class and the Enabled flag both follow ShowLine: showing the line
            // enables the picker, and hiding it disables the picker.
            if (cacheToolItem.ShowLine)
            {
                colorPicker.RemoveClass(OrderFlowResources.CssCommon.Disabled);
            }
            else
            {
                colorPicker.AddClass(OrderFlowResources.CssCommon.Disabled);
            }

            colorPicker.Enabled = cacheToolItem.ShowLine;

            Action<WeekPOCLineCacheViewController> onValueChanged = OnValueChanged;
            // Invokes only when a subscriber exists and passes this row so the listener knows
            // which cache item changed.
            onValueChanged?.Invoke(this);
        }
        private void OnColorChanged(ViewController sender)
        {
            Color Color = ((ColorPickerViewController)sender).Color;

            // Writes the color straight to the item. Unlike a show-line change, this does not
            // raise OnValueChanged.
            cacheToolItem.Color = Color;
        }
    }
}
