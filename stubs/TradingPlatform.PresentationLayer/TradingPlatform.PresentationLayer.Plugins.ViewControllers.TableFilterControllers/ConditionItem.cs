// Stand-in for the trading platform's API: one condition of a table alert: a column's cell compared with a value.
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers.TableFilterControllers
{
    public partial class ConditionItem
    {
        public ColumnBaseInformation Column { get; set; }

        public TableConditionType ConditionType { get; set; }

        public string Value { get; set; }
    }
}
