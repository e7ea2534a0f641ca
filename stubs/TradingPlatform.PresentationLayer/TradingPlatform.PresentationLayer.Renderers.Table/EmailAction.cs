// Stand-in for the trading platform's API: the table alert action that e-mails the alert's message to the user.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class EmailAction : MessageAction
    {
        public EmailAction(AlertBase alert)
            : base(alert)
        {
        }

        protected override TableAlertActionCodes ActionCode => TableAlertActionCodes.EmailAction;

        protected override string Channel => "E-mail";

        public override object Clone(AlertBase alert) => new EmailAction(alert) { Enabled = this.Enabled, Text = this.Text };
    }
}
