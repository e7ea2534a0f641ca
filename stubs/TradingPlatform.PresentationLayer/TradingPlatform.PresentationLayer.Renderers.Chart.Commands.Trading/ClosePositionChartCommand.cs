// Stand-in for the trading platform's API: the chart's command that closes a position.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Trading
{
    public partial class ClosePositionChartCommand : IChartCommand
    {
        private readonly Position position;

        public ClosePositionChartCommand(Position position)
        {
            this.position = position;
        }

        public bool Visible => true;

        public bool Enabled => this.position != null;

        public string VisualName => nameof(ClosePositionChartCommand);

        public void Execute()
        {
            Core.Instance.ClosePosition(this.position);
        }
    }
}
