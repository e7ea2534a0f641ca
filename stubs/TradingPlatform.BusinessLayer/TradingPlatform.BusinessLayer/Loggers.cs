// Stand-in for the trading platform's API: the platform's log, which writes what the modules log to the error output.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class Loggers
    {
        public void Log(Exception exception, string message = null) =>
            Console.Error.WriteLine(message == null ? exception.ToString() : message + ": " + exception);

        public void Log(string message) => Console.Error.WriteLine(message);
    }
}
