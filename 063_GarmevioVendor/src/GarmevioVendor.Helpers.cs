using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using com.omnesys.rapi;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace GarmevioVendor
{
    /// <summary>Names of the trigger settings that conditional order types add (hidden strings: each gives its own name).</summary>
    internal static class MessagesEx
    {
        internal const string TriggerConditions = nameof(TriggerConditions);
        internal const string TriggerPriceID = nameof(TriggerPriceID);
    }

    /// <summary>The R|API values that the vendor's account filter compares with.</summary>
    internal static class GarmevioDescription
    {
        internal const string AccountInfoAccountStatusActive = Constants.ACCOUNT_STATUS_ACTIVE;
    }

    /// <summary>One symbol's by-order book: its orders by exchange order id, and the updates held back while it is rebuilt.</summary>
    internal sealed class DboData
    {
        public readonly Dictionary<string, DboInfo> orders = new Dictionary<string, DboInfo>();
        public readonly Queue<DboInfo> bufferDbo = new Queue<DboInfo>();
        public string snapshotTradingSymbol;
        public bool startedReceivingSnapshot;
    }

    /// <summary>A line update as the connection's log writes it.</summary>
    internal static class LineInfoFormatter
    {
        public static string Format(LineInfo lineInfo) => lineInfo.Print();
    }

    /// <summary>Every public property of an object, name=value, for the connection's log.</summary>
    internal static class ReflectionHelper
    {
        public static string ToStringAllProperties(object value) => value == null ? "null" :
            string.Join(", ", value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0).Select(p => $"{p.Name}={p.GetValue(value)}"));
    }

    /// <summary>A time relabelled with another kind, not converted.</summary>
    internal static class DateTimeKindExtensions
    {
        public static System.DateTime SetKind(this System.DateTime value, System.DateTimeKind kind) => System.DateTime.SpecifyKind(value, kind);
    }

    /// <summary>The rules provider's rules under the name the vendor asks for them.</summary>
    internal static class GarmevioMessageRulesProviderExtensions
    {
        public static IList<MessageRule> GetRules(this IGarmevioMessageRulesProvider provider, CancellationToken token) => provider.GetMessageRules(token);
    }

    /// <summary>An order's settings from its order type (OrderTypesAndSettings) carried into the engine's order parameters.</summary>
    internal static class OrderRequestParametersExtensions
    {
        /// <summary>Cancel after seconds / at a time.</summary>
        public static void GetCustomObject(this OrderRequestParameters parameters, OrderParams orderParams) =>
            CancellingSettings.DelayAndCancellingSettings(parameters, orderParams);

        /// <summary>What the trigger watches (conditional orders).</summary>
        public static void GetCustomTriggerRefObject(this OrderRequestParameters parameters, OrderParams orderParams, RefDataInfo instrument) =>
            TriggerSettings.TriggerOrderSettings(parameters, orderParams, instrument);

        /// <summary>The delayed start on reject (every order type; those without the setting leave it unset).</summary>
        public static void GetCustomBracketObject(this OrderRequestParameters parameters, OrderParams orderParams) =>
            DelayStartSettings.DelayStart(parameters, orderParams);
    }

    // The trading modes that GetAccounts checks accounts against (each accepts only its firm's accounts). They are
    // rules providers like the connectors; no connection key that Connect knows here picks one of them.
    internal class TradingPlatformMode : GarmevioConnectorPlugin { }
    internal class TradifyTradingMode : GarmevioConnectorPlugin { }
    internal class DynamicTradingMode : GarmevioConnectorPlugin { }
    internal class TptTradingMode : GarmevioConnectorPlugin { }
    internal class VolumetricaTradingMode : GarmevioConnectorPlugin { }
    internal class MboTradingMode : GarmevioConnectorPlugin { }
}

namespace GarmevioVendor
{
    /// <summary>A line's whole order quantity (TotalOrderQty).</summary>
    internal static class LineInfoQuantity
    {
        internal static double Total(LineInfo lineInfo) => OrderInterpolatedStringHandlers.TotalOrderQty(lineInfo);
    }
}
