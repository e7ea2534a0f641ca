// Stand-in for the trading platform's API: a command that the chart runs through its command processor (menus, toolbar
// buttons, hotkeys).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial interface IChartCommand
    {
        bool Visible { get; }

        bool Enabled { get; }

        string VisualName { get; }

        void Execute();
    }
}
