// Stand-in for the trading platform's API: a group of a table alert's conditions, which must all hold (the groups of an
// alert are joined by OR).
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers.TableFilterControllers
{
    public partial class ConditionGroup
    {
        public List<ConditionItem> ConditionItems { get; set; } = new List<ConditionItem>();
    }
}
