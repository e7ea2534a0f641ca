/*
 * Steps through a list of history items by index, starting before the first item. It can report
 * the next item's time without moving forward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace SimulationEnvironmentControls.Models;

internal sealed class SynhroniserItem : IEnumerator<IHistoryItem>, IEnumerator, IDisposable
{
	private readonly IList<IHistoryItem> history;

	private int position;

	public IHistoryItem Current
	{
		get
		{
			if (position == -1)
			{
				return null;
			}
			// Current is null before the first MoveNext and past the end; MoveNext keeps raising
			// the index even after it returns false.
			if (position >= history?.Count)
			{
				return null;
			}
			return history?[position];
		}
	}

	public long NextPositionTime
	{
		get
		{
			// Returns -1 when there is no next item, including for an empty list.
			if (position >= history.Count - 1)
			{
				return -1L;
			}
			return history[position + 1].TicksLeft;
		}
	}

	object System.Collections.IEnumerator.Current => Current;

	public SynhroniserItem(IList<IHistoryItem> historicalData)
	{
		Reset();
		history = historicalData;
	}

	public bool MoveNext()
	{
		return ++position < history.Count;
	}

	public void Reset()
	{
		position = -1;
	}

	public void Dispose()
	{
	}
}
