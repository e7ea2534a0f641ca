// Stand-in for the trading platform's API: the table alert action that plays the alert's sound.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class SoundAction : MessageAction
    {
        public SoundAction(AlertBase alert)
            : base(alert)
        {
        }

        protected override TableAlertActionCodes ActionCode => TableAlertActionCodes.SoundAction;

        protected override string Channel => "Sound";

        public override object Clone(AlertBase alert) => new SoundAction(alert) { Enabled = this.Enabled, Text = this.Text };
    }
}
