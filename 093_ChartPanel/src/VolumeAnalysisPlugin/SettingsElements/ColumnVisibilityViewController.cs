/*
 * Binds one renderer column's settings to a labelled checkbox inside a BarStatisticColumn template
 * row. Initialize labels the checkbox with the description and checks it from the column's Visible
 * flag. Populate renders the checkbox, and each ValueChanged event flips Visible.
 */
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace VolumeAnalysisPlugin.SettingsElements
{
    class ColumnVisibilityViewController : TemplateViewController
    {
        CheckBoxViewController checkBox;

        readonly ChartBarStatisticRendererColumnSettings columnSettings;

        readonly string description;

        public ColumnVisibilityViewController(IHtmlBindable bindedObject, ChartBarStatisticRendererColumnSettings columnSettings, string _description, string _elementId = null) : base(bindedObject, OrderFlowResources.CssTemplate.BarStatisticColumn, _elementId)
        {
            this.description = _description;
            this.columnSettings = columnSettings;

            // Created in the constructor, so Initialize, Populate and Dispose always find it. For
            // an element id "a", the checkbox id is "a" + Separator + "checkbox".
            checkBox = new CheckBoxViewController(BindedObject, ElementId + OrderFlowResources.CssCommon.Separator + VolumeAnalysisPlugin.PluginTypes.TimeStatisticsPluginType.ID.CHECKBOX);
        }
        protected override void OnInitialize()
        {
            base.OnInitialize();


            checkBox.Initialize();
            checkBox.Label = description;
            checkBox.Checked = columnSettings.Visible;
        }
        protected override void OnPopulate()
        {
            base.OnPopulate();

            checkBox.Populate();
        }
        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();

            checkBox.ValueChanged += OnCheckedChanged;
        }
        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            checkBox.ValueChanged -= OnCheckedChanged;
        }
        public override void Dispose()
        {
            base.Dispose();

            checkBox.Dispose();
        }

        private void OnCheckedChanged(ViewController sender)
        {
            // Flips Visible instead of reading Checked, so the flag follows the box only while
            // each event is exactly one toggle.
            columnSettings.Visible = !columnSettings.Visible;
        }
    }
}
