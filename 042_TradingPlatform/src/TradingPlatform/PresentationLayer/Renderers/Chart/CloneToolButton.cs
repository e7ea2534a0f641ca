namespace TradingPlatform.PresentationLayer.Renderers.Chart;

using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Drawings;

/// <summary>
/// Toggles clone mode on the chart, and it is shown pressed while clone mode is on.
/// </summary>
class CloneToolButton : TradingPlatform.PresentationLayer.Renderers.Chart.ToolButton, IStateToolButton
{
    /// <summary>
    /// This is int.MaxValue minus 4, which puts it near the end of the toolbar, ahead of the
    /// settings and remove buttons.
    /// </summary>
    public override int SortIndex => 2_147_483_643;
    private readonly string tooltipKey = loc.key(g.pe.쓺쓃());
    protected override string TooltipKey => this.tooltipKey;

    protected override string DefaultImage => g.pe.쓺쓱();

    public override bool IsVisible => ToolView.dataCacheTool.IsCloneAllowed;
    public bool State => Renderer.Chart.ToolsRenderer is {CloneMode: true};

    public override void ProcessAction()
    {
        Renderer.Chart.CommandProcessor.ExecuteCommand(new ToggleCloneDrawingChartCommand(Renderer.Chart));
    }
}
