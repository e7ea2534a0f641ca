// Stand-in for the trading platform's API: the chart's controller: a command sets the model's data of its kind (the
// symbol, the aggregation or its period, the range, whether bars out of the sessions show), tells the model's listeners
// (a symbol as its model item and as a change), and the chart reloads what it shows,
// unless refreshing is suspended.
using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.Model;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.View;

namespace TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.Controller
{
    public partial class ChartMvcController
    {
        private readonly ChartMvcModel model;
        private readonly Action refresh;

        public ChartMvcController(ChartMvcModel model, Action refresh)
        {
            this.model = model;
            this.refresh = refresh;
        }

        public bool SuspendRefreshChart { get; set; }

        public void ExecuteCommand(ChartMvcCommand command, object value)
        {
            switch (command.DataType)
            {
                case ModelDataType.Symbol:
                    this.model.Symbol = (Symbol)value;
                    this.model.RaiseItemChanged(ModelDataType.Symbol, value);
                    this.model.RaiseItemChanged(ModelDataType.SymbolChanged, value);
                    break;
                case ModelDataType.Period:
                    this.model.Aggregation = value as HistoryAggregation ?? new HistoryAggregationTime((Period)value, this.model.Symbol?.HistoryType ?? HistoryType.Last);
                    this.model.RaiseItemChanged(ModelDataType.AggregationChanged, this.model.Aggregation);
                    break;
                case ModelDataType.Range:
                    this.model.SetRange((DateTimeRange)value);
                    break;
                case ModelDataType.Show24K:
                    this.model.ShowAllSessions = (bool)value;
                    this.model.RaiseItemChanged(ModelDataType.Show24K, value);
                    break;
            }
            if (!this.SuspendRefreshChart)
                this.refresh();
        }
    }
}
