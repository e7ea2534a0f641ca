// Stand-in for the trading platform's API: the outcome of a vendor's Connect.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class ConnectionResult
    {
        public bool Success { get; private set; }
        public string Message { get; private set; }

        public static ConnectionResult CreateSuccess(string message, object data = null) => new ConnectionResult { Success = true, Message = message };
        public static ConnectionResult CreateFail(string message, object data) => new ConnectionResult { Success = false, Message = message };
    }
}
