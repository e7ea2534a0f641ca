using System.Linq;
using TradingPlatform.BusinessLayer.Chart;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// The drawings' saved templates (written from its caller, the floating toolbar's template button): the templates of a
    /// drawing kind, as the platform keeps them (its templates manager), and one applied to a drawing on a chart (the
    /// template's settings become the drawing's, and the chart is drawn again).
    /// </summary>
    internal class DrawingTemplatesManager
    {
        internal static DrawingTemplatesManager Instance { get; } = new DrawingTemplatesManager();

        internal DrawingTemplate[] GetTemplates(DrawingType type) =>
            Application.Instance.TemplatesManager.DrawingTemplates.Where(t => t.Type == type).ToArray();

        internal void ApplyTemplate(DrawingTemplate template, DataCacheTool tool, Chart chart)
        {
            tool.Settings = template.Settings;
            chart.RedrawBuffer();
        }
    }
}
