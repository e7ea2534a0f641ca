namespace TradingPlatform.PresentationLayer.Renderers.Chart;

using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Drawings;

/// <summary>
/// Opens the settings of the selected drawing.
/// </summary>
class SettingsToolButton : TradingPlatform.PresentationLayer.Renderers.Chart.ToolButton
{
    /// <summary>
    /// This is int.MaxValue minus 1, which places it just before the remove button.
    /// </summary>
    public override int SortIndex => 2_147_483_646;
    private readonly string tooltipKey = loc.key(g.pe.쒇쓘());
    protected override string TooltipKey => this.tooltipKey;

    protected override string DefaultImage => g.pe.쓺쓳();

    public override void ProcessAction()
    {
        Renderer.Chart.CommandProcessor.ExecuteCommand(new ShowSelectedDrawingSettingsChartCommand(Renderer.Chart, ToolView));
    }
}
