// Stand-in for the trading platform's API: the table alert action that sends the alert's message to the user's Telegram chat.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TelegramMessageAction : MessageAction
    {
        public TelegramMessageAction(AlertBase alert)
            : base(alert)
        {
        }

        protected override TableAlertActionCodes ActionCode => TableAlertActionCodes.TelegramMessageAction;

        protected override string Channel => "Telegram";

        public override object Clone(AlertBase alert) => new TelegramMessageAction(alert) { Enabled = this.Enabled, Text = this.Text };
    }
}
