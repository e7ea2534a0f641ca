namespace TradingPlatform.PresentationLayer.Renderers.Chart;

using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Drawings;

/// <summary>
/// Removes the selected drawing from its related collection through the chart command processor.
/// </summary>
class RemoveToolButton : TradingPlatform.PresentationLayer.Renderers.Chart.ToolButton
{
    private const string IconGlyph = "\uE907";
    /// <summary>
    /// The largest sort index keeps remove as the last button.
    /// </summary>
    public override int SortIndex => int.MaxValue;
    private readonly string tooltipKey = loc.key(g.pe.쓢쒭());
    protected override string TooltipKey => this.tooltipKey;

    protected override string DefaultImage => g.pe.쓺쒡();

    public override void ProcessAction()
    {
        Renderer.Chart.CommandProcessor.ExecuteCommand(
            new RemoveDrawingChartCommand(
                ToolView?.dataCacheTool.GetRelatedCollection(Renderer.Chart),
                ToolView?.dataCacheTool
        ));
    }
}
