// Stand-in for the trading platform's API: the requests that cancel all working orders of a symbol, of an account, or of
// a symbol on an account.
namespace TradingPlatform.BusinessLayer
{
    public static partial class CancelAllOpenOrdersRequests
    {
        public partial class CancelAllOpenOrdersOnSymbolRequest : RequestParameters
        {
            public SymbolComplexIdentifier SymbolComplexIdentifier { get; set; }
        }

        public partial class CancelAllOpenOrdersOnAccountRequest : RequestParameters
        {
        }

        public partial class CancelAllOpenOrdersOnSymbolAndAccountRequest : RequestParameters
        {
            public SymbolComplexIdentifier SymbolComplexIdentifier { get; set; }
        }
    }
}
