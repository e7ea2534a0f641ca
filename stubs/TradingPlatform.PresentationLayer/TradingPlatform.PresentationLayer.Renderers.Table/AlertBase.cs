// Stand-in for the trading platform's API: an alert of a table (on a row or a cell): its name and the actions it runs.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class AlertBase
    {
        public AlertBase(string name)
        {
            this.Name = name;
        }

        public string Name { get; set; }

        public List<ActionBase> actions = new List<ActionBase>();

        /// <summary>Runs each enabled action for the row's item.</summary>
        public void Run(object item)
        {
            foreach (var action in this.actions)
                if (action.Enabled)
                    action.Run(item);
        }
    }
}
