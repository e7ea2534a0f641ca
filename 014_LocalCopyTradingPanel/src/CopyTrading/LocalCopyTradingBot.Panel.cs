using System;
using System.Collections.Generic;
using LocalCopyTradingPanel.Misc;

namespace LocalCopyTradingPanel.CopyTrading;

/// <summary>
/// The bot as the panel's view model names it: its log events, subscribed and read by a time range.
/// </summary>
internal partial class LocalCopyTradingBot
{
	public void Subscribe(EventHandler<LocalCopyTradingEventArgs> handler) => Event += handler;

	public void Unsubscribe(EventHandler<LocalCopyTradingEventArgs> handler) => Event -= handler;

	public List<TradingPlatform.BusinessLayer.LocalCopyTradingLoggerEvent> GetLogsFor(DateTime from, DateTime to) => GetHistory(from, to);
}
