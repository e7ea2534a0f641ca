// Stand-in for the trading platform's API: the chart's command that opens the platform's editing screen of a position
// (a plug-in of the command's name, given the position; none of the modules here registers one).
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Trading
{
    public partial class ModifyPositionChartCommand : IChartCommand
    {
        private readonly Position position;

        public ModifyPositionChartCommand(Position position) => this.position = position;

        public bool Visible => true;

        public bool Enabled => this.position != null;

        public string VisualName => nameof(ModifyPositionChartCommand);

        public void Execute() => Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
        {
            Name = this.VisualName,
            Parameters = new PluginParameters().Add(nameof(Position), this.position)
        });
    }
}
