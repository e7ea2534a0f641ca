// Stand-in for the trading platform's API: the table alert action that shows the alert's message to the user.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class MessageAction : TableAlertAction
    {
        public MessageAction(AlertBase alert)
            : base(alert)
        {
        }

        protected override TableAlertActionCodes ActionCode => TableAlertActionCodes.MessageAction;

        public const string TextSettingName = "Text";

        public string Text { get; set; }

        public override IList<SettingItem> Settings
        {
            get
            {
                var settings = base.Settings;
                settings.Add(new SettingItemString(TextSettingName, this.Text));
                return settings;
            }
            set
            {
                base.Settings = value;
                if (value.TryGetValue(TextSettingName, out string text))
                    this.Text = text;
            }
        }

        public override object Clone(AlertBase alert) => new MessageAction(alert) { Enabled = this.Enabled, Text = this.Text };

        public override void Run(object obj)
        {
            this.Notify(this.Channel, this.Text ?? this.Alert?.Name);
        }

        /// <summary>Where the text goes (the e-mail, sound and Telegram actions send it on their channels).</summary>
        protected virtual string Channel => "Message";
    }
}
