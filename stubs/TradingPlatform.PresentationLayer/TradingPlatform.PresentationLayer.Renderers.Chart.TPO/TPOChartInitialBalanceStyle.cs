// Stand-in for the trading platform's API: how the TPO chart draws the initial balance: plain, or as a bar (which may mark the open price).
namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO
{
    public enum TPOChartInitialBalanceStyle
    {
        Simple,
        Bar,
    }
}
