// Stand-in for the trading platform's API: the chart's command that opens the platform's editing screen of an order
// (a plug-in of the command's name, given the order; none of the modules here registers one).
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Trading
{
    public partial class ModifyOrderChartCommand : IChartCommand
    {
        private readonly IOrder order;

        public ModifyOrderChartCommand(IOrder order) => this.order = order;

        public bool Visible => true;

        public bool Enabled => this.order != null;

        public string VisualName => nameof(ModifyOrderChartCommand);

        public void Execute() => Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
        {
            Name = this.VisualName,
            Parameters = new PluginParameters().Add(nameof(IOrder), this.order)
        });
    }
}
