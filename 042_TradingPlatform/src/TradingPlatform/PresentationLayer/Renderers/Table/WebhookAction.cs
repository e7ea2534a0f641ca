/*
 * Sends an alert's message by HTTP POST to a configured address when the alert fires for a current
 * symbol. The url, data type and message fields are filled by the Settings setter and shown again
 * by the Settings getter under the same keys. DefaultSettings gives the starting list for a new
 * action, and Clone carries the fields into a copy bound to another alert. Run checks its input,
 * logs the alert name and calls SendMessage, which fills placeholders in the message from the
 * symbol's market data and posts the result with a content type chosen by the data type. Failures
 * are logged, not thrown.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Net.Http;
    using System.Text;
    using System.Text.RegularExpressions;
    using TradingPlatform.BusinessLayer;

    /// <summary>
    /// Represents alert action of simple alert table
    /// </summary>
    public class WebhookAction : TableAlertAction
    {
        /// <summary>
        /// Address the message is posted to
        /// </summary>
        private string url;

        /// <summary>
        /// Type of the data
        /// </summary>
        private DataType dataType;

        /// <summary>
        /// Text of the message that would be sent
        /// </summary>
        private string message;

        /// <summary>
        /// Gets action code of the webhook action
        /// </summary>
        protected override TableAlertActionCodes ActionCode => TableAlertActionCodes.WebhookAction;

        /// <summary>
        /// Initialize new instance of WebhookAction class
        /// </summary>
        /// <param name="alert"></param>
        public WebhookAction(AlertBase alert) : base(alert) { }

        /// <summary>
        /// Make copy of object according got type
        /// </summary>
        /// <param name="alert"></param>
        /// <returns>Copy of current WebhookAction object</returns>
        public override object Clone(AlertBase alert) => new WebhookAction(alert) { Enabled = this.Enabled, url = this.url, dataType = this.dataType, message = this.message };

        /// <summary>
        /// Uses for running action
        /// </summary>
        /// <param name="obj">Data</param>
        public override void Run(object obj)
        {
            // Any exception from the checks, the logging or the sending is caught and logged here.
            // A failing webhook therefore never propagates to the code that runs the alert.
            try
            {
                // Input that is not an ICurrentSymbol, or that has no current symbol, is ignored
                // without logging. As a result, SendMessage is reached from here only with a
                // non-null symbol.
                if (obj is not ICurrentSymbol cs || cs.CurrentSymbol == null)
                    return;

                // The alert name is logged at System level before the request is made, so this
                // entry appears even when the send later fails.
                Core.Instance.Loggers.Log(this.Alert.Name, LoggingLevel.System);
                this.SendMessage(cs.CurrentSymbol);
            }
            catch (Exception e)
            {
                Core.Instance.Loggers.Log(e);
            }
        }

        /// <summary>
        /// List of settings of Action
        /// </summary>
        [Browsable(false)]
        public override System.Collections.Generic.IList<SettingItem> Settings
        {
            // The base list already holds the ActionBase items plus the action code item. All of
            // them are hidden, so only the three webhook items added below stay visible in the
            // editor.
            get
            {
                var settings = base.Settings;

                foreach (var item in settings)
                {
                    item.VisibilityMode = VisibilityMode.Hidden;
                }

                // The current field values are used, so reopening the editor shows what the setter
                // last stored.
                settings.Add(new SettingItemString(g.og.좑죡(), this.url) { Text = g.og.좑죡() });
                settings.Add(new SettingItemSelectorLocalized(g.og.좃좠(), this.dataType, new List<SelectItem>
                {
                    new SelectItem(g.og.죙(), DataType.PlainText),
                    new SelectItem(g.og.좑죵(),
                                   DataType.JSON),
                }) { Text = g.og.좃죈() });
                settings.Add(new SettingItemBigTextArea(g.og.좑죰(), this.message)
                {
                    Text = g.og.좑죰(),
                    Description = g.og.좑죝(),
                    HelpLink = g.og.좑좀(),
                    HelpLinkTitle = g.og.좑죉(),
                });

                return settings;
            }
            
            // The setter looks up each item by the same key that the getter and DefaultSettings
            // use. A missing url or message item leaves that field null through the
            // null-conditional chain.
            set
            {
                base.Settings = value;

                var settingsHolder = new SettingsHolder(value);
                this.url = settingsHolder[g.og.좑죡()]?.Value?.ToString();
                // The selector's value is read as a SelectItem, and its inner Value is unboxed to
                // DataType.
                this.dataType = (DataType)(settingsHolder[g.og.좃좠()]?.Value as SelectItem)?.Value;
                this.message = settingsHolder[g.og.좑죰()]?.Value?.ToString();
            }
        }

        /// <summary>
        /// Function for default creation new instance of settings
        /// </summary>
        public static IList<SettingItem> DefaultSettings
        {
            // Being static, this property cannot use ActionCode. It therefore adds the code item
            // itself with TableAlertActionCodes.WebhookAction, matching what the instance getter
            // appends, and hides that item along with the ActionBase defaults.
            get
            {
                var settings = ActionBase.DefaultSettings;

                foreach (var item in settings)
                    item.VisibilityMode = VisibilityMode.Hidden;

                settings.Add(new SettingItemInteger(g.og.죱(), (int)TableAlertActionCodes.WebhookAction) { VisibilityMode = VisibilityMode.Hidden });
                // A new action starts with an empty address, plain text and an empty message,
                // stored under the same keys the Settings setter reads.
                settings.Add(new SettingItemString(g.og.좑죡(), string.Empty));
                settings.Add(new SettingItemSelectorLocalized(g.og.좃좠(), DataType.PlainText, new List<SelectItem>
                {
                    new SelectItem(g.og.죙(), DataType.PlainText),
                    new SelectItem(g.og.좑죵(), DataType.JSON)
                }));
                settings.Add(new SettingItemBigTextArea(g.og.좑죰(), string.Empty)
                {
                    Description = g.og.좑죝(),
                    HelpLink = g.og.좑좀(),
                    HelpLinkTitle = g.og.좑죉(),
                });

                return settings;
            }
        }

        /// <summary>
        /// Send alert message via webhook if case
        /// </summary>
        /// <param name="symbol"></param>
        private void SendMessage(Symbol symbol)
        {
            // The client exists only for this call and is disposed once the send and its logging
            // finish.
            using (var client = new HttpClient())
            {
                // The null check keeps the raw message when no symbol is given. When called from
                // Run, the symbol is never null, so placeholders are always filled.
                var newMessage = symbol == null ? this.message : this.FormatMessageWithVariables(this.message, symbol);

                // JSON selects one content type, and every other value, including PlainText,
                // selects the other. The body is encoded as UTF-8 in both cases.
                var contentType = this.dataType == DataType.JSON ? g.og.좑죠() : g.og.좑좛();
                var stringContent = new StringContent(newMessage, Encoding.UTF8, contentType);

                try
                {
                    // Send is the synchronous HttpClient call, so the thread running the alert
                    // waits for the response. Any exception from building or sending the request
                    // lands in the catch below.
                    var httpResponse = client.Send(new HttpRequestMessage(HttpMethod.Post, this.url) { Content = stringContent });

                    // A response with a non-success status is not an exception. It is therefore
                    // logged separately at Error level with the alert name, the status code and
                    // the reason phrase.
                    if (!httpResponse.IsSuccessStatusCode)
                        Core.Instance.Loggers.Log($"{g.og.좑좚()}{this.Alert.Name}{g.og.좑죛()}{httpResponse.StatusCode}{g.og.좑좑()}{httpResponse.ReasonPhrase}", LoggingLevel.Error);
                }
                catch (Exception e)
                {
                    // Request and network errors are logged at Error level with the alert name and
                    // the exception message, and they are not rethrown.
                    Core.Instance.Loggers.Log(g.og.좑좚() + this.Alert.Name + g.og.좑죛() + e.Message, LoggingLevel.Error);
                }
            }
        }

        /// <summary>
        /// Builds a map from each placeholder name, taken from the WebhookVariable description, to
        /// the symbol's current value. It then replaces every regex match in the message by looking
        /// up the match's first capture group in that map.
        /// </summary>
        private string FormatMessageWithVariables(string message, Symbol symbol)
        {
            // Values are stored as objects and turned into text with ToString only at replacement
            // time, so numbers and dates get default formatting. A missing exchange or underlier
            // maps to an empty string instead of null.
            var replacements = new Dictionary<string, object>
            {
                { WebhookVariable.Ask.GetDescription(), symbol.Ask },
                { WebhookVariable.Bid.GetDescription(), symbol.Bid },
                { WebhookVariable.AskSize.GetDescription(), symbol.AskSize },
                { WebhookVariable.BidSize.GetDescription(), symbol.BidSize },
                { WebhookVariable.Name.GetDescription(), symbol.Name },
                { WebhookVariable.Description.GetDescription(), symbol.Description },
                { WebhookVariable.SymbolType.GetDescription(), symbol.SymbolType },
                { WebhookVariable.ExpirationDate.GetDescription(), symbol.ExpirationDate },
                { WebhookVariable.StrikePrice.GetDescription(), symbol.StrikePrice },
                { WebhookVariable.Exchange.GetDescription(), symbol.Exchange?.ExchangeName ?? string.Empty},
                { WebhookVariable.Last.GetDescription(), symbol.Last },
                { WebhookVariable.LastSize.GetDescription(), symbol.LastSize },
                { WebhookVariable.LastDateTime.GetDescription(), symbol.LastDateTime },
                { WebhookVariable.Open.GetDescription(), symbol.Open },
                { WebhookVariable.High.GetDescription(), symbol.High },
                { WebhookVariable.Low.GetDescription(), symbol.Low },
                { WebhookVariable.Volume.GetDescription(), symbol.Volume },
                { WebhookVariable.PrevClose.GetDescription(), symbol.PrevClose },
                { WebhookVariable.PrevSettlement.GetDescription(), symbol.PrevSettlement },
                { WebhookVariable.OpenInterest.GetDescription(), symbol.OpenInterest },
                { WebhookVariable.Mark.GetDescription(), symbol.Mark },
                { WebhookVariable.MarkSize.GetDescription(), symbol.MarkSize },
                { WebhookVariable.AverageTradedPrice.GetDescription(), symbol.AverageTradedPrice },
                { WebhookVariable.Change.GetDescription(), symbol.Change },
                { WebhookVariable.ChangePercentage.GetDescription(), symbol.ChangePercentage },
                { WebhookVariable.Connection.GetDescription(), symbol.Connection.Name },
                { WebhookVariable.FundingRate.GetDescription(), symbol.FundingRate },
                { WebhookVariable.Underlier.GetDescription(), symbol.Underlier?.Name ?? string.Empty },
                { WebhookVariable.QuoteAssetVolume.GetDescription(), symbol.QuoteAssetVolume },
            };

            // Only the first capture group of the pattern passed here is used as the lookup key.
            // The whole match is what gets replaced or kept.
            return Regex.Replace(message, g.og.좑좌(), match =>
            {
                // The capture is lowercased, and the dictionary uses the default case-sensitive
                // comparer, so a placeholder resolves only when a description equals the
                // lowercased capture. For example, if a description reads ask, then both ASK and
                // Ask in the message resolve to the Ask value.
                var key = match.Groups[1].Value.ToLower();

                // Unknown placeholders are left in the text as written; a known key whose value is
                // null is replaced with an empty string.
                return replacements.ContainsKey(key) ? replacements[key]?.ToString() ?? string.Empty : match.Value;
            });
        }
    }
}
