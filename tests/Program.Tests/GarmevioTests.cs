using System.Linq;
using System.Threading;
using com.omnesys.rapi;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using Xunit;
using 쑻;

namespace Program.Tests
{
    /// <summary>
    /// The 063 connection's vendor ends the process in its static constructor (its signature and publisher checks), and
    /// its R|API handlers are its own members, so they stay out of reach; its jobs are tested behind that check through
    /// the classes it calls that stand apart from it: the connector it picks for a connection and its order types' settings.
    /// </summary>
    public class GarmevioTests
    {
        [Fact]
        public void TheConnectorChosenForAConnectionSaysWhetherLevel2IsAggregatedAndAddsItsLicenceRule()
        {
            var connector = new 쑻쓑 { AggregatedLevel2 = true };
            var rules = connector.GetMessageRules(CancellationToken.None);
            Assert.Equal(true, rules.Single(r => r.Name == "Rule.SubscribeToAggregatedLevel2").Value);
            Assert.Contains(rules, r => r is LicenceMessageRule && r.Name == "Connector 1 - Professional");
            Assert.DoesNotContain(new 쑻쓄().GetMessageRules(CancellationToken.None), r => r is LicenceMessageRule);
        }

        [Fact]
        public void AnOrderTypesCancellingAndTriggerSettingsReachTheEngineOrder()
        {
            var parameters = new PlaceOrderRequestParameters();
            parameters.AdditionalParameters = new GarmevioVendor.FlexibleOrderType_CrossLimitIfTouched(TimeInForce.Day).GetOrderSettings(parameters, null);
            parameters.AdditionalParameters.GetItemByPath(GarmevioVendor.CancellingSettings.CancelAfterSecondsType).Value = 1;
            parameters.AdditionalParameters.GetItemByPath(GarmevioVendor.CancellingSettings.CancelAfterSeconds).Value = 30;
            parameters.AdditionalParameters.GetItemByPath(GarmevioVendor.MessagesEx.TriggerConditions).Value = 3u;
            parameters.AdditionalParameters.GetItemByPath(GarmevioVendor.MessagesEx.TriggerPriceID).Value = Constants.PRICE_ID_BEST_BID;
            var order = new OrderParams();

            GarmevioVendor.CancellingSettings.DelayAndCancellingSettings(parameters, order);
            GarmevioVendor.TriggerSettings.TriggerOrderSettings(parameters, order, new RefDataInfo("CME", "ESZ6"));

            Assert.Equal((true, 30, false), (order.CancelAfterFlag, order.CancelAfter, order.CancelSsboeFlag));
            Assert.Equal(("CME", "ESZ6", CmpOperator.CMP_OP_GTE, Constants.PRICE_ID_BEST_BID), (order.TriggerExchange, order.TriggerSymbol, order.TriggerCmpOperator, order.TriggerPriceId));

            // Cancel at a custom time that the user never picked: no cancel time is sent.
            parameters.AdditionalParameters.GetItemByPath(GarmevioVendor.CancellingSettings.CancelAfterSecondsType).Value = 2;
            order = new OrderParams();
            GarmevioVendor.CancellingSettings.DelayAndCancellingSettings(parameters, order);
            Assert.Equal((false, false), (order.CancelSsboeFlag, order.CancelUsecsFlag));
        }
    }
}
