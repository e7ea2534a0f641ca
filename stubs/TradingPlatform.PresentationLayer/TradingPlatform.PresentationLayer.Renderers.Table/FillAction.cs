// Stand-in for the trading platform's API: the table alert action that colours the alert's row (or cell) with its colour.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class FillAction : TableAlertAction
    {
        public FillAction(AlertBase alert)
            : base(alert)
        {
        }

        protected override TableAlertActionCodes ActionCode => TableAlertActionCodes.ColoringRow;

        public const string ColorSettingName = "Color";

        public Color Color { get; set; } = Color.Yellow;

        public override IList<SettingItem> Settings
        {
            get
            {
                var settings = base.Settings;
                settings.Add(new SettingItemString(ColorSettingName, ColorTranslator.ToHtml(this.Color)));
                return settings;
            }
            set
            {
                base.Settings = value;
                if (value.TryGetValue(ColorSettingName, out string color))
                    this.Color = ColorTranslator.FromHtml(color);
            }
        }

        public override object Clone(AlertBase alert) => new FillAction(alert) { Enabled = this.Enabled, Color = this.Color };

        public override void Run(object obj)
        {
            if (obj is TableRow row)
                row.ForeColor = this.Color;
        }
    }
}
