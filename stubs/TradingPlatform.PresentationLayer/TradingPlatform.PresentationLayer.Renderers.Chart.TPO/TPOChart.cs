// Stand-in for the trading platform's API: the host's TPO (market profile) chart: a chart whose bars (the build-from
// aggregation of its settings, over their history range) are grouped into TPO profiles, drawn by its profile renderer
// with its statistics under them; an aggregation change of its settings loads its history again. Its licence check asks
// the platform's licences (the stand-in refuses every licence: the profiles are hidden once the check has run).
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.Controller;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.View;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO
{
    public partial class TPOChart : Chart
    {
        public readonly TPOChartStatisticRenderer tpoChartStatisticrender;

        public TPOChart(IRenderingNativeControl control, Plugin owner, IFormattedValueProvider formattedValueProvider)
            : base(control, owner, formattedValueProvider)
        {
            this.TPOChartRenderer = new TPOChartRenderer(this);
            this.tpoChartStatisticrender = new TPOChartStatisticRenderer(this);
            this.TPOChartSettings.SettingsChanged += this.TPOChartSettings_SettingsChanged;
        }

        public TPOChartSettings TPOChartSettings { get; } = new TPOChartSettings();

        public TPOChartRenderer TPOChartRenderer { get; }

        public CashItem CashItem => this.MainCashItemSeries?.CashItem;

        public bool ShowTPOStatistics
        {
            get => this.tpoChartStatisticrender.Visible;
            set => this.tpoChartStatisticrender.Visible = value;
        }

        public void CheckLicense()
        {
            if (Core.Instance.Licences.IsAllowed(nameof(TPOChart)))
                return;
            Core.Instance.Licences.OnLicenceCheckError(nameof(TPOChart), string.Empty);
            this.TPOChartRenderer.Visible = false;
            this.tpoChartStatisticrender.Visible = false;
        }

        protected override CashItem CreateCashItem(HistoricalData history) => new TPOChartCasheItem(history, this.TPOChartSettings);

        private void TPOChartSettings_SettingsChanged(TPOChartSettingsChangesType type)
        {
            if (type != TPOChartSettingsChangesType.Aggregation)
                return;
            this.Controller.SuspendRefreshChart = true;
            this.Controller.ExecuteCommand(new ChartMvcCommand(ModelDataType.Period), this.TPOChartSettings.BuildFromHistoryAggregation);
            this.Controller.ExecuteCommand(new ChartMvcCommand(ModelDataType.Range), this.TPOChartSettings.HistoryRange);
            this.Controller.SuspendRefreshChart = false;
            this.RefreshChart();
        }
    }
}
