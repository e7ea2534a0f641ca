/*
 * Event data that carries one LocalCopyTradingLoggerEvent to subscribers of a copy-trading event;
 * the event is fixed at construction and exposed read-only.
 */
namespace LocalCopyTradingPanel.Misc;

using System;
using TradingPlatform.BusinessLayer;

public class LocalCopyTradingEventArgs : EventArgs
{
	private readonly LocalCopyTradingLoggerEvent loggerEvent;

	public LocalCopyTradingLoggerEvent LoggerEvent
	{
		get
		{
			return loggerEvent;
		}
	}

	public LocalCopyTradingEventArgs(LocalCopyTradingLoggerEvent loggerEvent)
	{
		this.loggerEvent = loggerEvent;
	}
}
