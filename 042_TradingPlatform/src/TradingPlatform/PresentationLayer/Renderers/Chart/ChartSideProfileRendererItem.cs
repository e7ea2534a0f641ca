/*
 * Holds one side volume profile tied to a chart and a date range: it works out the range, requests
 * a profile calculation, exposes the result and decides when to recalculate. Reload first cancels
 * the running calculation, then refreshes the range and creates a session monitor. It then builds
 * the request, optionally narrowing from/to to session time frames through the overridable
 * ApplySessionTimeFrames. TryUpdate moves the monitor to the current time and reloads only when
 * the session state allows. Index holds the range length in ticks and orders items.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Misc;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
	public class ChartSideProfileRendererItem : IComparable<ChartSideProfileRendererItem>
	{
		protected readonly Chart Chart;

		/// <summary>
		/// Range length in ticks, used only for ordering in CompareTo.
		/// </summary>
		private long index;

		private bool enabled;

		private string id;

		private readonly DateTimeRange range;

		private IVolumeAnalysisCalculationTask calculationTask;

		private Plugins.Renderers.Chart.Chart.Utils.VolumeProfileHistogramSettings histogramSettings;

		private SessionTransitionMonitor sessionTransitionMonitor;

		protected internal long Index
		{
			get
			{
				return index;
			}
			protected set
			{
				index = value;
			}
		}

		public bool Enabled
		{
			get
			{
				return enabled;
			}
			set
			{
				enabled = value;
			}
		}

		/// <summary>
		/// True while a calculation exists and has not reached Completed; false after CancelLoading
		/// clears it or when creation returned null.
		/// </summary>
		public bool IsLoading
		{
			get
			{
				if (calculationTask != null)
				{
					return calculationTask.Progress.State != VolumeAnalysisCalculationState.Completed;
				}
				return false;
			}
		}

		/// <summary>
		/// Loading requires the item to be enabled and the main series to hold at least one bar.
		/// </summary>
		protected bool IsLoadingAllowed
		{
			get
			{
				if (Enabled)
				{
					ChartCashItemSeries chartCashItemSeries = Chart.MainCashItemSeries;
					if (chartCashItemSeries != null)
					{
						return chartCashItemSeries.Count > 0;
					}
					return false;
				}
				return false;
			}
		}

		/// <summary>
		/// Data stays null and HasData false while disabled, even if a finished result is still
		/// held.
		/// </summary>
		public bool HasData
		{
			get
			{
				if (Enabled)
				{
					IVolumeAnalysisCalculationTask volumeAnalysisCalculationTask = calculationTask;
					if ((volumeAnalysisCalculationTask?.Result?.PriceLevels) != null)
					{
						return calculationTask.Result.PriceLevels.Count > 0;
					}
					return false;
				}
				return false;
			}
		}

		public VolumeAnalysisData Data
		{
			get
			{
				if (!Enabled)
				{
					return null;
				}
				return calculationTask?.Result;
			}
		}

		public string ID
		{
			get
			{
				return id;
			}
			private set
			{
				id = value;
			}
		}

		public DateTimeRange Range => range;

		public Plugins.Renderers.Chart.Chart.Utils.VolumeProfileHistogramSettings HistogramSettings
		{
			get
			{
				return histogramSettings;
			}
			private set
			{
				histogramSettings = value;
			}
		}

		/// <summary>
		/// Tick periods and periods of a day or more snap to sessions: a 4-hour range does not, a
		/// 1-day range does.
		/// </summary>
		protected virtual bool IsCorrectionBySessionRequired
		{
			get
			{
				if (Range.Period.BasePeriod != BasePeriod.Tick)
				{
					return Range.Period.Ticks >= TimeSpan.FromDays(1.0).Ticks;
				}
				return true;
			}
		}

		/// <summary>
		/// A null other sorts first; otherwise shorter ranges come before longer ones.
		/// </summary>
		public int CompareTo(ChartSideProfileRendererItem other)
		{
			if (other == null)
			{
				return 1;
			}
			return Index.CompareTo(other.Index);
		}

		internal virtual void UpdateRange()
		{
			Range.Update();
			Index = Range.To.Ticks - Range.From.Ticks;
		}

		/// <summary>
		/// Fields are assigned before UpdateRange because that virtual call, including the derived
		/// versions, reads Chart and Range.
		/// </summary>
		public ChartSideProfileRendererItem(string id, Chart chart, DateTimeRange rangeSelector, bool enabled, Plugins.Renderers.Chart.Chart.Utils.VolumeProfileHistogramSettings settings)
		{
			ID = id;
			Chart = chart;
			range = rangeSelector;
			Range.DateTimeProvider = chart.DateTimeProvider;
			Enabled = enabled;
			HistogramSettings = settings;
			UpdateRange();
		}

		/// <summary>
		/// The order matters: the range must be current before the monitor and request are built
		/// from it.
		/// </summary>
		public virtual void Reload(bool forceReload)
		{
			CancelLoading();
			if (IsLoadingAllowed)
			{
				UpdateRange();
				sessionTransitionMonitor = CreateSessionTransitionMonitor();
				calculationTask = CreateCalculationTask(Chart.Instrument, forceReload, Chart.Model.CustomTickSize, Chart.Model.CurrentTimeZone, Chart.Model.SessionsContainer);
			}
		}

		public void CancelLoading()
		{
			// An already aborted task is not cleared and stays referenced.
			if (calculationTask != null && !calculationTask.Progress.IsAborted)
			{
				calculationTask.Progress.AbortLoading();
				calculationTask = null;
			}
		}

		/// <summary>
		/// Without a monitor (nothing loaded yet, or a derived item that creates none) nothing
		/// happens.
		/// </summary>
		public void TryUpdate()
		{
			if (sessionTransitionMonitor != null)
			{
				sessionTransitionMonitor.TryTransitSession(Range.DateTimeProvider.DateTimeUtcNow);
				if (IsCorrectionBySessionRequired)
				{
					// Session-corrected ranges recalculate only while the session is open.
					if (sessionTransitionMonitor.SessionStatus != SessionStatus.Open)
					{
						return;
					}
				}
				else
				{
					// Other ranges reload only once their end is at or before now and the session
					// is neither closed nor after a break.
					bool skipReload = Range.To > Range.DateTimeProvider.DateTimeUtcNow;
					if (!skipReload)
					{
						SessionStatus sessionStatus = sessionTransitionMonitor.SessionStatus;
						switch (sessionStatus)
						{
						case SessionStatus.AfterBreak:
						case SessionStatus.Closed:
							skipReload = true;
							break;
						default:
							skipReload = false;
							break;
						}
					}
					if (skipReload)
					{
						return;
					}
				}
				Reload(forceReload: false);
			}
		}

		public void SetEnabled(bool value)
		{
			if (Enabled != value)
			{
				Enabled = value;
				if (Enabled)
				{
					Reload(forceReload: false);
				}
				else
				{
					CancelLoading();
				}
			}
		}

		protected virtual SessionTransitionMonitor CreateSessionTransitionMonitor()
		{
			return new SessionTransitionMonitor(Chart.Model.Symbol, new Interval<DateTime>(Range.From, Range.To), Chart.Model.SessionsContainer);
		}

		private IVolumeAnalysisCalculationTask CreateCalculationTask(Symbol symbol, bool forceReload, double customTickSize, TradingPlatform.BusinessLayer.TimeZone timeZone, ISessionsContainer sessionsContainer)
		{
			DateTime from = Range.From;
			// Subtracting one tick makes the end exclusive, so 00:00–24:00 requests up to
			// 23:59:59.9999999.
			DateTime to = Range.To.AddTicks(-1L);
			if (IsCorrectionBySessionRequired && sessionsContainer != null)
			{
				DateTime dateTimeUtcNow = Chart.DateTimeProvider.DateTimeUtcNow;
				Interval<DateTime>[] array;
				// When a sub-weekly range contains now, sessions are fetched with a day of padding
				// on each side and only those touching [from, now] are kept.
				if (Range.Period.BasePeriod < BasePeriod.Week && from <= dateTimeUtcNow && to > dateTimeUtcNow)
				{
					Interval<DateTime> from2 = new Interval<DateTime>(from, dateTimeUtcNow);
					array = sessionsContainer.EnumerateSessionTimeFrames(from.AddDays(-1.0), to.AddDays(1.0)).ToArray();
					if (array.Length == 0)
					{
						// Returning null leaves no calculation, so IsLoading and HasData both stay
						// false.
						return null;
					}
					array = array.Where((Interval<DateTime> x) => from2.Intersect(x) != Interval<DateTime>.Default).ToArray();
				}
				else
				{
					array = sessionsContainer.EnumerateSessionTimeFrames(from, to).ToArray();
				}
				if (array.Length == 0)
				{
					return null;
				}
				ApplySessionTimeFrames(array, ref from, ref to);
			}
			return Core.Instance.VolumeAnalysis.CalculateProfile(new VolumeAnalysisCalculationRequest
			{
				Symbol = symbol,
				From = from,
				To = to,
				FilteredVolume = Chart.VolumeAnalysisRenderersSet.GeneralSettings.FilteredValue,
				CustomStep = Chart.VolumeAnalysisRenderersSet.GeneralSettings.CustomStep,
				DeltaCalculationType = VolumeAnalysisUtils.ConvertToDeltaCalculationType(Chart.VolumeAnalysisRenderersSet.GeneralSettings.DeltaCalculationType, symbol),
				CustomTickSize = customTickSize,
				ForceReload = forceReload,
				SessionsContainer = Chart.Model.SessionsContainer,
				CalculatePriceLevels = true,
				ForceUsingTickData = Chart.VolumeAnalysisRenderersSet.GeneralSettings.ForceUsingTicksData
			});
		}

		/// <summary>
		/// The base version replaces the range with the first session's start and the last
		/// session's end, which can move either edge outward.
		/// </summary>
		protected virtual void ApplySessionTimeFrames(Interval<DateTime>[] timeframes, ref DateTime from, ref DateTime to)
		{
			from = timeframes[0].From;
			to = timeframes[timeframes.Length - 1].To;
		}

		public override string ToString()
		{
			DefaultInterpolatedStringHandler defaultInterpolatedStringHandler = new DefaultInterpolatedStringHandler(3, 2);
			defaultInterpolatedStringHandler.AppendFormatted(ID);
			defaultInterpolatedStringHandler.AppendLiteral(g.pe.쓢쑿());
			defaultInterpolatedStringHandler.AppendFormatted(Enabled);
			return defaultInterpolatedStringHandler.ToStringAndClear();
		}
	}
}
