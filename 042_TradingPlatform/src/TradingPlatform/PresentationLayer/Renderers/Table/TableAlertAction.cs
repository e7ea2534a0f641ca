/*
 * Provides the common base for table alert actions. Each concrete action reports a
 * TableAlertActionCodes value, and the settings list adds that value as an integer item on top of
 * the ActionBase settings. CreateActionByCode works in the other direction: it turns such a code
 * into a new instance of the matching concrete action bound to a given alert, and it throws for
 * any code it has no case for. ToString shows the description of the code, so an action's display
 * text follows from its code alone.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    using System;
    using TradingPlatform.BusinessLayer;

    /// <summary>
    /// Represents base abstract alert action for simple table alert
    /// </summary>
    public abstract class TableAlertAction : ActionBase
    {
        /// <summary>
        /// Gets action code of the Alert action
        /// </summary>
        protected abstract TableAlertActionCodes ActionCode { get; }

        /// <summary>
        /// List of settings of Action
        /// </summary>
        public override System.Collections.Generic.IList<SettingItem> Settings
        {
            // Each read takes the list from ActionBase and appends one integer item that holds the
            // numeric action code. That value is the one CreateActionByCode accepts to pick a
            // concrete class. WebhookAction calls this getter first, so in its list the code item
            // comes after the ActionBase items and before the webhook items.
            get
            {
                var baseSettings = base.Settings;
                baseSettings.Add(new SettingItemInteger(g.og.죱(), (int)this.ActionCode));

                return baseSettings;
            }

            // The setter passes the whole list to ActionBase unchanged. The code item is not read
            // back here, because each concrete class fixes its own code.
            set
            {
                base.Settings = value;
            }
        }

        /// <summary>
        /// Initialize new instance of TableAlertAction class
        /// </summary>
        /// <param name="alert"></param>
        protected TableAlertAction(AlertBase alert) : base(alert) { }

        /// <summary>
        /// Initialize new instance of TableAlertAction class as copy of type object
        /// </summary>
        /// <param name="origin">Copy this</param>
        /// <param name="alert"></param>
        public TableAlertAction(TableAlertAction origin, AlertBase alert) : base(origin, alert) { }

        /// <summary>
        /// Create action that dependent on code
        /// </summary>
        /// <param name="code">Code of action</param>
        /// <param name="alert"></param>
        /// <returns></returns>
        /// <exception cref="Exception">Thrown when the code is unknown</exception>
        public static TableAlertAction CreateActionByCode(TableAlertActionCodes code, AlertBase alert)
        {
            TableAlertAction action;

            // Every case builds the action with the alert alone. Any per-action values, such as a
            // webhook address, have to be applied afterwards, for example through the Settings
            // setter.
            switch (code)
            {
                case TableAlertActionCodes.MessageAction:
                    action = new MessageAction(alert);
                    break;
                case TableAlertActionCodes.TelegramMessageAction:
                    action = new TelegramMessageAction(alert);
                    break;
                case TableAlertActionCodes.WebhookAction:
                    action = new WebhookAction(alert);
                    break;
                case TableAlertActionCodes.SoundAction:
                    action = new SoundAction(alert);
                    break;
                case TableAlertActionCodes.EmailAction:
                    action = new EmailAction(alert);
                    break;
                case TableAlertActionCodes.ColoringRow:
                    action = new FillAction(alert);
                    break;
                case TableAlertActionCodes.ColoringCellAction:
                    action = new FillAction(alert);
                    break;
                case TableAlertActionCodes.HidingAction:
                    action = new HidingAction(alert);
                    break;
                case TableAlertActionCodes.PlaceOrderAction:
                    action = new PlaceOrderAction(alert);
                    break;
                case TableAlertActionCodes.PlaceBuyMarkerOrder:
                    action = new PlaceBuyMarkerOrder(alert);
                    break;
                case TableAlertActionCodes.PlaceSellMarkerOrder:
                    action = new PlaceSellMarkerOrder(alert);
                    break;
                case TableAlertActionCodes.CancelOrderAction:
                    action = new CancelOrderAction(alert);
                    break;
                case TableAlertActionCodes.ClosePositionAction:
                    action = new ClosePositionAction(alert);
                    break;
                case TableAlertActionCodes.CloseNegativePositionsAction:
                    action = new CloseNegativePositionsAction(alert);
                    break;
                case TableAlertActionCodes.ClosePositivePositionsAction:
                    action = new ClosePositivePositionsAction(alert);
                    break;
                case TableAlertActionCodes.CloseLongPositionsAction:
                    action = new CloseLongPositionsAction(alert);
                    break;
                case TableAlertActionCodes.CloseShortPositionsAction:
                    action = new CloseShortPositionsAction(alert);
                    break;
                case TableAlertActionCodes.CancelAllOrdersAction:
                    action = new CancelAllOrdersAction(alert);
                    break;
                case TableAlertActionCodes.CloseAllPositions:
                    action = new CloseAllPositions(alert);
                    break;
                case TableAlertActionCodes.ClosePositionBySymbol:
                    action = new ClosePositionBySymbol(alert);
                    break;
                case TableAlertActionCodes.Flatten:
                    action = new FlattenPositions(alert);
                    break;
                case TableAlertActionCodes.CancelBuyOrdersAction:
                    action = new CancelBuyOrdersAction(alert);
                    break;
                case TableAlertActionCodes.CancelSellOrdersAction:
                    action = new CancelSellOrdersAction(alert);
                    break;
                case TableAlertActionCodes.CancelLimitOrdersAction:
                    action = new CancelLimitOrdersAction(alert);
                    break;
                case TableAlertActionCodes.CancelStopOrdersAction:
                    action = new CancelStopOrdersAction(alert);
                    break;
                // Any code value with no case here, such as an integer cast to the enum that
                // matches no listed member, ends in an exception rather than a null action. So a
                // caller never receives null from this method.
                default:
                    throw new Exception(g.og.죡죖());
            }

            return action;
        }

        /// <summary>
        /// Get inner code of alert as string according alert code
        /// </summary>
        /// <returns></returns>
        public override string ToString() => ActionCode.GetDescription();
    }
}
