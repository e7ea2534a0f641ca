/*
 * Declares a disposable logger that takes system, trading, error and debug messages per connection
 * name, exposes a NewLog event, and returns stored entries between two times.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using LocalCopyTradingPanel.Misc;
using TradingPlatform.BusinessLayer;

namespace LocalCopyTradingPanel.BusinessLayer.Logging
{
    public interface ILocalCopyLogger : IDisposable
    {
        event EventHandler<LocalCopyTradingEventArgs> NewLog;
        void ChangeFolderPath(string folderPath);
        /// <summary>
        /// With CallerMemberName, the compiler fills callerName with the calling member's name when
        /// the argument is omitted.
        /// </summary>
        void LogSystem(string connectionName, string message, [CallerMemberName] string callerName = null);
        void LogTrading(string connectionName, string message, [CallerMemberName] string callerName = null);
        /// <summary>
        /// The optional request parameters let an error entry carry the order request it concerns.
        /// </summary>
        void LogError(string connectionName, string errorText, PlaceOrderRequestParameters requestParameters = null, [CallerMemberName] string callerName = null);
        void DebugLog(string connectionName, string message, [CallerMemberName] string callerName = null);
        List<LocalCopyTradingLoggerEvent> GetHistory(DateTime from, DateTime to);
    }
}
