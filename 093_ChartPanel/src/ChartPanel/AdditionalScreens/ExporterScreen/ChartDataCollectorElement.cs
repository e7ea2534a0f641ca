using System.Collections.Generic;
using ChartPanel.Export;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace ChartPanel.AdditionalScreens.ExporterScreen
{
    /// <summary>
    /// One collector's group in the exporter's list: its name and a checkbox row per column it can export (defined
    /// nowhere in the repo; written from its caller, the exporter screen).
    /// </summary>
    internal sealed class ChartDataCollectorElement : TemplateViewController
    {
        private readonly IChartDataCollector collector;
        private readonly List<SubscriptionColumnElement> columns = new List<SubscriptionColumnElement>();

        public ChartDataCollectorElement(IHtmlBindable bindable, IChartDataCollector collector, string rootId)
            : base(bindable, nameof(ChartDataCollectorElement), rootId)
        {
            this.collector = collector;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            this.BindedObject.UpdateHtml(this.LabelId, HtmlAction.SetInnerHtml, this.collector.Name);
            foreach (var column in this.collector.AllExportColumns)
            {
                var row = new SubscriptionColumnElement(this.BindedObject, column, this.ElementId);
                row.Initialize();
                row.Label = column.Header;
                row.Populate();
                this.columns.Add(row);
            }
        }

        public override void Dispose()
        {
            foreach (var column in this.columns)
                column.Dispose();
            this.columns.Clear();
            base.Dispose();
        }
    }
}
