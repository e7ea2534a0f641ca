// Stand-in for the trading platform's API: a drawing tool as drawn on the chart, over its drawing's data: shown or not,
// selected by the user or not (its selection state).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ToolView
    {
        public ToolView(DataCacheTool dataCacheTool) => this.dataCacheTool = dataCacheTool;

        public readonly DataCacheTool dataCacheTool;

        public bool Selected => this.쓐쓜.CurrentState == SelectionState.Selected;

        public bool Visible { get; set; } = true;

        public virtual string Title => this.dataCacheTool.CustomName ?? this.dataCacheTool.Name;

        public ChartToolElement ToolElement { get; } = new ChartToolElement();

        public void SelectTool() => this.쓐쓜.CurrentState = SelectionState.Selected;

        public void ResetSelection() => this.쓐쓜.CurrentState = SelectionState.None;
    }
}
