/*
 * Keeps one PositionUsageWrapper per trading symbol for the panel connection's account and feeds
 * it orders. Wrappers are created on first lookup, under a lock, so concurrent callers share one
 * instance. A forced GetData seeds the wrappers from current positions, while UpdateChangedOrder
 * passes on later order changes. Clear and Dispose drop all wrappers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace LocalCopyTradingPanel.BusinessLayer.SymbolsMapping;

internal class UsagePositionObserver : IDisposable
{
	private readonly ICopyTradingPanelConnection _connection;

	private readonly Dictionary<Symbol, PositionUsageWrapper> _wrappers;

	private readonly object _syncRoot;

	public UsagePositionObserver(ICopyTradingPanelConnection connection)
	{
		_connection = connection;
		_wrappers = new Dictionary<Symbol, PositionUsageWrapper>();
		_syncRoot = new object();
	}

	public void GetData(bool forced)
	{
		// Only a forced request rescans positions; otherwise the call does nothing.
		if (forced)
		{
			SubscribeData();
		}
	}

	public void UpdateChangedOrder(OrderHistory changedOrder)
	{
		// Orders belonging to another account are ignored.
		if (!Test((ITradingObject)changedOrder))
		{
			return;
		}
		GetPositionUsageWrapper(changedOrder.Symbol)?.UpdateChangedOrder(changedOrder);
	}

	public void Clear()
	{
		lock (_syncRoot)
		{
			_wrappers.Clear();
		}
	}

	public void Dispose()
	{
		Clear();
	}

	public PositionUsageWrapper CreateUsageWrapper(Symbol symbol)
	{
		return GetPositionUsageWrapper(symbol);
	}

	private void SubscribeData()
	{
		// Without a connection or its business objects there is nothing to seed, so it returns
		// quietly.
		if (_connection?.Connection?.BusinessObjects == null)
		{
			return;
		}
		// Positions are wrapped as PositionAsOrder so they go through the same wrapper update path
		// as changed orders.
		foreach (PositionAsOrder current in _connection.Connection.BusinessObjects.Positions.Where(Test).Select(x => new PositionAsOrder(x)))
		{
			GetPositionUsageWrapper(current.Symbol).UpdateChangedOrder(current);
		}
	}

	private PositionUsageWrapper GetPositionUsageWrapper(Symbol symbol)
	{
		// Keys are normalized to the trading symbol so a symbol and its trading symbol share one
		// wrapper. Without a trading symbol, the symbol itself is the key.
		Symbol tradingSymbol = SymbolExtensions.GetTradingSymbol(symbol);
		if (tradingSymbol != null)
		{
			symbol = tradingSymbol;
		}
		lock (_syncRoot)
		{
			if (_wrappers.TryGetValue(symbol, out PositionUsageWrapper value))
			{
				return value;
			}
			// The new wrapper is stored before returning, so later lookups for the same key get
			// this instance.
			_wrappers.Add(symbol, value = new PositionUsageWrapper(_connection));
			return value;
		}
	}

	private bool Test(ITradingObject entity)
	{
		// object.Equals treats two null accounts as a match.
		return object.Equals(entity.Account, _connection.Account);
	}

	private bool Test(Position position)
	{
		return object.Equals(position.Account, _connection.Account);
	}
}
