// Stand-in for the trading platform's API: what runs the chart's commands, and undoes and redoes them.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial interface IChartCommandProcessor
    {
        bool IsUndoRedoAllowed { get; set; }

        void ExecuteCommand(IChartCommand command);

        bool CanUndo();

        bool CanRedo();

        void Undo();

        void Redo();
    }
}
