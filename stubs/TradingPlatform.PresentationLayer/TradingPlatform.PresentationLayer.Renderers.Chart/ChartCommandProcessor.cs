// Stand-in for the trading platform's API: the chart's command processor: it runs an enabled command and redraws the
// chart. While undo is allowed, each on/off command run is kept: undoing it switches it back, redoing switches it again.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartCommandProcessor : IChartCommandProcessor
    {
        private readonly Chart chart;
        private readonly Stack<IChartCommand> undo = new Stack<IChartCommand>();
        private readonly Stack<IChartCommand> redo = new Stack<IChartCommand>();

        public ChartCommandProcessor(Chart chart) => this.chart = chart;

        public bool IsUndoRedoAllowed { get; set; } = true;

        public void ExecuteCommand(IChartCommand command)
        {
            if (command == null || !command.Enabled)
                return;
            command.Execute();
            if (this.IsUndoRedoAllowed && command is ICheckable)
            {
                this.undo.Push(command);
                this.redo.Clear();
            }
            this.chart.RedrawBuffer();
        }

        public bool CanUndo() => this.undo.Count > 0;

        public bool CanRedo() => this.redo.Count > 0;

        public void Undo() => this.Move(this.undo, this.redo);

        public void Redo() => this.Move(this.redo, this.undo);

        private void Move(Stack<IChartCommand> from, Stack<IChartCommand> to)
        {
            if (from.Count == 0)
                return;
            var command = from.Pop();
            command.Execute();
            to.Push(command);
            this.chart.RedrawBuffer();
        }
    }
}
