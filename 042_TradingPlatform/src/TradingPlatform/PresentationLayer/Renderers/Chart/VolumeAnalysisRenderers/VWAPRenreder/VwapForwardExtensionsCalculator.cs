/*
 * Builds and maintains forward-extension areas for the most recent VWAP ranges and stretches their
 * lines across later bars until price crosses them. The constructor subscribes HandleVwapItem to
 * the history manager's new-item and item-updated events, and it ignores items until a Recalculate
 * pass has finished. Recalculate runs on a background task: it builds fresh areas, optionally
 * extends their lines across the whole history, then swaps them in and disposes the old set.
 * OnRecalculated fires after every pass that runs, including ones that fail or return early on
 * cancellation. Dispose cancels any pass, unsubscribes and disposes the areas.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Abstractions;
using ClientPlatformPluginsUiElements.Renderers.Chart.VolumeAnalysis;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.VWAPRenreder;

internal class VwapForwardExtensionsCalculator : IDisposable
{
	private readonly VwapHistoryManager vwapSource;

	private readonly VwapRendererSettings settings;

	/// <summary>
	/// Keys of Areas in insertion order. The first entry is the oldest and is the one
	/// HandleVwapItem evicts.
	/// </summary>
	private IList<int> rangeIndexes;

	private CancellationTokenSource cancellationTokenSource;

	private HistoricalData historicalData;

	private ISessionsContainer sessionsContainer;

	private IDictionary<int, VwapForwardArea> areas;

	private bool isRecalculated;

	public Action OnRecalculated;

	public IDictionary<int, VwapForwardArea> Areas
	{
		get
		{
			return areas;
		}
		private set
		{
			areas = value;
		}
	}

	public bool IsRecalculated
	{
		get
		{
			return isRecalculated;
		}
		private set
		{
			isRecalculated = value;
		}
	}

	/// <summary>
	/// Returns -1 when no areas exist.
	/// </summary>
	public int FromRangeIndex
	{
		get
		{
			if (rangeIndexes == null || rangeIndexes.Count == 0)
			{
				return -1;
			}
			return rangeIndexes[0];
		}
	}

	public int ToRangeIndex
	{
		get
		{
			if (rangeIndexes == null || rangeIndexes.Count == 0)
			{
				return -1;
			}
			return rangeIndexes[rangeIndexes.Count - 1];
		}
	}

	public VwapForwardExtensionsCalculator(VwapHistoryManager tool, VwapRendererSettings settings)
	{
		vwapSource = tool;
		vwapSource.AddNewVwapItemHandler(OnVwapItemReceived);
		vwapSource.AddVwapItemUpdatedHandler(HandleVwapItem);
		this.settings = settings;
		cancellationTokenSource = new CancellationTokenSource();
		Areas = new ConcurrentDictionary<int, VwapForwardArea>();
		rangeIndexes = new List<int>();
		IsRecalculated = false;
	}

	internal void Recalculate(HistoricalData history, ISessionsContainer sessions)
	{
		// Cancels any running pass and makes a new source, so the captured token belongs to this
		// pass alone.
		CancelRecalculation();
		var token = cancellationTokenSource.Token;
		Task.Factory.StartNew(delegate
		{
			try
			{
				IsRecalculated = false;
				ConcurrentDictionary<int, VwapForwardArea> concurrentDictionary = new ConcurrentDictionary<int, VwapForwardArea>();
				List<int> list = new List<int>();
				// A cancelled pass disposes the areas it built and leaves the current ones in place.
				bool Abandoned()
				{
					if (!token.IsCancellationRequested)
					{
						return false;
					}
					foreach (VwapForwardArea staleArea in concurrentDictionary.Values)
					{
						staleArea.Dispose();
					}
					return true;
				}
				// Starts at Count - ForwardExtensions - 1, clamped to 0. With 10 ranges and
				// ForwardExtensions 3, num runs from 6 to 9, giving four areas. Areas are keyed by
				// num, the position in LastVwapByRangeIndex, while index is the history position.
				for (int num = Math.Max(0, vwapSource.LastVwapByRangeIndex.Count - settings.ForwardExtensions - 1); num < vwapSource.LastVwapByRangeIndex.Count; num++)
				{
					int index = vwapSource.LastVwapByRangeIndex[num];
					if (!concurrentDictionary.TryGetValue(num, out var value))
					{
						// Positions whose history entry is not a VWAP item get no area and no
						// range index.
						if (!(vwapSource.HistoricalData[index, SeekOriginHistory.Begin] is IVwapHistoryItem input))
						{
							continue;
						}
						concurrentDictionary[num] = (value = new VwapForwardArea());
						value.Initialize(input);
						list.Add(num);
					}
					if (settings.ShowStandardDeviation)
					{
						value.CreateDeviationLines(settings.EnabledDeviations);
					}
					if (settings.ShowPermissibleDeviation)
					{
						value.CreateMpdLines(1, settings.MPDDeviationsValue);
					}
				}
				if (Abandoned())
				{
					return;
				}
				// These are stored only after the first cancellation check. HandleVwapItem needs
				// both to extend lines against the live bar.
				historicalData = history;
				sessionsContainer = sessions;
				if (settings.ExtendUntilIntersections)
				{
					// The query is lazy and re-evaluated for each bar, so lines closed by earlier
					// bars drop out of later ones.
					IEnumerable<VwapForwardLine> enumerable = concurrentDictionary.Values
						.SelectMany(area => area.Lines)
						.Where(line => !line.IsClosed);
					for (int i = 0; i < history.Count; i++)
					{
						IHistoryItem input2 = history[i, SeekOriginHistory.Begin];
						ExtendLines(input2, enumerable);
					}
				}
				if (Abandoned())
				{
					return;
				}
				// The new set is published before the old one is disposed, so readers of Areas see
				// one complete set or the other.
				IDictionary<int, VwapForwardArea> previousAreas = Areas;
				IList<int> previousRangeIndexes = rangeIndexes;
				Areas = concurrentDictionary;
				rangeIndexes = list;
				foreach (VwapForwardArea value2 in previousAreas.Values)
				{
					value2.Dispose();
				}
				previousAreas.Clear();
				previousRangeIndexes.Clear();
			}
			catch (Exception exception)
			{
				Core.Instance.Loggers.Log(exception, g.pe.쒉쑽());
			}
			finally
			{
				// Runs even after an early return on cancellation or a logged exception, so
				// listeners are always told that the pass ended.
				IsRecalculated = true;
				OnRecalculated?.Invoke();
			}
		}, token);
	}

	internal void CancelRecalculation()
	{
		cancellationTokenSource?.Cancel();
		cancellationTokenSource = new CancellationTokenSource();
	}

	internal void ClearAreas()
	{
		for (int i = 0; i < Areas.Count; i++)
		{
			if (Areas.TryGetValue(i, out var value))
			{
				value.Dispose();
			}
		}
		Areas.Clear();
	}

	/// <summary>
	/// Does nothing until a pass has completed and both forward-extension settings are on. A new
	/// RangeIndex gets a fresh area, and the oldest tracked range is dropped from Areas and
	/// rangeIndexes, keeping the count fixed. A known one is moved with Update. The open lines are
	/// then extended against the latest bar.
	/// </summary>
	private void HandleVwapItem(IVwapHistoryItem item)
	{
		if (!IsRecalculated || !settings.ShowVwapForwardExtension || !settings.ShowDeviationsForwardExtensions)
		{
			return;
		}
		if (!Areas.TryGetValue(item.RangeIndex, out var value))
		{
			Areas[item.RangeIndex] = (value = new VwapForwardArea());
			value.Initialize(item);
			if (settings.ShowStandardDeviation)
			{
				value.CreateDeviationLines(settings.EnabledDeviations);
			}
			if (settings.ShowPermissibleDeviation)
			{
				value.CreateMpdLines(1, settings.MPDDeviationsValue);
			}
			if (rangeIndexes.Count > 0)
			{
				int key = rangeIndexes[0];
				Areas.Remove(key);
				rangeIndexes.Remove(key);
			}
			rangeIndexes.Add(item.RangeIndex);
		}
		else
		{
			value.Update(item, settings.EnabledDeviations, settings.MPDDeviationsValue);
		}
		if (historicalData != null && sessionsContainer != null && historicalData.Count > 0)
		{
			IEnumerable<VwapForwardLine> lines = from line in Areas.Values.SelectMany((VwapForwardArea area) => area.Lines)
				where !line.IsClosed
				select line;
			ExtendLines(historicalData[0, SeekOriginHistory.End], lines);
		}
	}

	private void OnVwapItemReceived(IVwapHistoryItem item)
	{
		HandleVwapItem(item);
	}

	internal void ExtendLines(IHistoryItem item, IEnumerable<VwapForwardLine> lines)
	{
		// With no sessions container, ?? true lets every bar through. Otherwise bars outside the
		// sessions are skipped.
		if (!(sessionsContainer?.ContainsDate(item.TicksLeft) ?? true))
		{
			return;
		}
		foreach (VwapForwardLine line in lines)
		{
			// Each open line started before the bar reaches to that bar and closes once the bar's
			// range covers its price. For a line at 100, a bar with high 101 and low 99 closes it
			// there. A bar with high 99.5 only moves its end.
			if (!line.IsClosed && line.StartTimeTicks < item.TicksLeft)
			{
				double price = item[PriceType.High];
				double price2 = item[PriceType.Low];
				line.IsClosed = price >= line.Price && price2 <= line.Price;
				line.EndTimeTicks = item.TicksLeft;
			}
		}
	}

	/// <summary>
	/// Unsubscribing stops the manager from calling into disposed areas.
	/// </summary>
	public void Dispose()
	{
		CancelRecalculation();
		if (vwapSource != null)
		{
			vwapSource.RemoveNewVwapItemHandler(OnVwapItemReceived);
			vwapSource.RemoveVwapItemUpdatedHandler(HandleVwapItem);
		}
		ClearAreas();
	}
}
