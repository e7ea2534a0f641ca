using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.Business
{
    /// <summary>
    /// A paper (simulated) order: the order's parameters, kept by the panel until it is placed for real.
    /// </summary>
    public class PaperRequest : PlaceOrderRequestParameters
    {
        public PaperRequest()
        {
        }

        public PaperRequest(PaperRequest request) : base(request)
        {
        }
    }

    /// <summary>
    /// How a paper request updates the one already kept: it replaces it, or its quantity is added to it.
    /// </summary>
    internal enum ModifyRequestMode { Replace, Sum }

    /// <summary>
    /// Where a paper request goes: it stays simulated, or it is netted as a real order's leg.
    /// </summary>
    internal enum OA_PaperSendOrderToAPIMethods { Simulation, Real }

    /// <summary>
    /// The sending source of the panel's orders (its text is not in the repo: it gives its own name).
    /// </summary>
    internal static class OA_SendingSourceFactory
    {
        internal static string Create() => nameof(OA_SendingSourceFactory);
    }

    /// <summary>
    /// The panel's column header texts (their resource is not in the repo: each gives its own name).
    /// </summary>
    internal static class Constants
    {
        internal const string ColumndHeaderToopTip = nameof(ColumndHeaderToopTip);
        internal const string PercentSymbol = nameof(PercentSymbol);
    }
}
