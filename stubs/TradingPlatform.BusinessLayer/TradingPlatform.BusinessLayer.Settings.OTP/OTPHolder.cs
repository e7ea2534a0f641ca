// Stand-in for the trading platform's API: a one-time password that a connection asks the user for, and the callback
// that the connection waits on.
using System;

namespace TradingPlatform.BusinessLayer.Settings.OTP
{
    public partial class OTPHolder
    {
        public string OTPValue { get; set; }

        public Action Callback { get; set; }
    }
}
