// Stand-in for the trading platform's API: a table alert's custom action that colours the alert's row (its text colour).
using System.Drawing;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace TradingPlatform.PresentationLayer.Plugins.CustomActions.Table
{
    public partial class FillRowCustomAction : FillAction
    {
        public FillRowCustomAction(AlertBase alert)
            : base(alert)
        {
        }

        public Color ForeColor
        {
            get => this.Color;
            set => this.Color = value;
        }

        public override object Clone(AlertBase alert) => new FillRowCustomAction(alert) { Enabled = this.Enabled, Color = this.Color };
    }
}
