/*
 * Detects power-trade zones: runs of trades within a volume range that stay inside a fixed price
 * band around their first trade for a set time window. DataManager takes one TradeTick at a time,
 * infers its aggressor direction, buffers it and lets Parse open or extend a PowerTradesZone. When
 * a tick arrives past the zone's time limit, the zone is checked against the volume, height, delta
 * and basis filters. A passing zone's item is returned and the buffer trimmed; a failing zone is
 * dropped and the buffered ticks after its start are parsed again, so a zone can begin from them.
 */
#pragma warning disable CS1591

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.PowerTrades;

namespace PowerTradesEngine
{
	internal class PowerTradesHistoryItem : IPowerTradesHistoryItem
	{
		public double MaxPrice { get; internal set; }

		public double MinPrice { get; internal set; }

		public double Cumulative { get; internal set; }

		public double Delta { get; internal set; }

		/// <summary>
		/// Signed share of buy minus sell volume, for example Delta 30 on Cumulative 120 gives
		/// 25.0; NaN when Cumulative is 0 or NaN.
		/// </summary>
		public double DeltaPercent => double.IsNaN(Cumulative) || Cumulative == 0.0 ? double.NaN : Math.Round(Delta / Cumulative * 100.0, 2);

		public double BasisRatioPercent { get; internal set; }

		public DateTime LeftTime { get; internal set; }

		public DateTime RightTime { get; internal set; }

		public PowerTradesHistoryItem()
		{
			// Extremes start inverted so the first ApplyTick replaces both with its price.
			MaxPrice = double.MinValue;
			MinPrice = double.MaxValue;
			// Stays NaN until DataManager sets it, which happens only after the zone passes
			// Validate.
			BasisRatioPercent = double.NaN;
		}

		/// <summary>
		/// Keyed data is not supported; SetData and TryGetData both throw.
		/// </summary>
		void IHistoryItem.SetData(string key, object value)
		{
			throw new NotSupportedException();
		}

		bool IHistoryItem.TryGetData<T>(string key, out T value)
		{
			throw new NotSupportedException();
		}

		object ICloneable.Clone()
		{
			return new PowerTradesHistoryItem
			{
				BasisRatioPercent = BasisRatioPercent,
				Cumulative = Cumulative,
				Delta = Delta,
				LeftTime = LeftTime,
				MaxPrice = MaxPrice,
				MinPrice = MinPrice,
				RightTime = RightTime
			};
		}

		DateTime IHistoryItem.TimeLeft => LeftTime;

		long IHistoryItem.TicksLeft
		{
			get { return LeftTime.Ticks; }
			// Values set through the interface are stamped as UTC.
			set { LeftTime = new DateTime(value, DateTimeKind.Utc); }
		}

		long IHistoryItem.TicksRight
		{
			get { return RightTime.Ticks; }
			set { RightTime = new DateTime(value, DateTimeKind.Utc); }
		}

		VolumeAnalysisData IHistoryItem.VolumeAnalysisData
		{
			get { return null; }
			set { }
		}

		/// <summary>
		/// Every price type reads as NaN; a zone has no OHLC prices.
		/// </summary>
		double IHistoryItem.this[PriceType type] => double.NaN;
	}

	internal class TradeTick
	{
		public double Price { get; internal set; }

		public DateTime Time { get; internal set; }

		public double Volume { get; internal set; }

		/// <summary>
		/// None until DataManager.Process infers it, unless the caller sets it.
		/// </summary>
		public TickDirection Direction { get; internal set; }
	}

	internal class DataManager : IDisposable
	{
		/// <summary>
		/// Buffered ticks in arrival order; zones hold indexes into this list, so it is trimmed
		/// only when no zone is open or right after a zone is emitted.
		/// </summary>
		private List<TradeTick> _priceData;

		private TradeTick _previousStats;

		private PowerTradesZone _currentZone;

		private readonly IPowerTradesBaseSettings _powerTradesBaseSettings;

		/// <summary>
		/// Half-height of the price band in price units, computed by Init from the tick size.
		/// </summary>
		private double _tempUpperBorderValue;

		/// <summary>
		/// Zone window in DateTime ticks: TimeInterval seconds times 10,000,000.
		/// </summary>
		private double _maxZoneTimePeriod;

		private double _basisCalculationTime;

		/// <summary>
		/// The larger of the zone window and the basis window, so the buffer keeps enough history
		/// for both the re-parse and the basis sum.
		/// </summary>
		private double _cachingPeriodTime;

		private bool _isInit;

		public Symbol Symbol { get; internal set; }

		public bool UseCustomTickSize { get; internal set; }

		/// <summary>
		/// Reads Symbol.TickSize unless a custom size is in use, so Symbol must be set whenever
		/// UseCustomTickSize is false.
		/// </summary>
		public double CurrentTickSize
		{
			get
			{
				if (UseCustomTickSize)
				{
					return _customTickSize;
				}

				return Symbol.TickSize;
			}
			set
			{
				_customTickSize = value;
			}
		}

		#region Properties.Settings

		private double _customTickSize = 0;

		#endregion

		public DataManager(IPowerTradesBaseSettings powerTradesBaseSettings)
		{
			_priceData = new List<TradeTick>();
			_powerTradesBaseSettings = powerTradesBaseSettings;

			// Symbol is still null here, so this Init leaves the band at 0 until Init is called
			// again after Symbol is set.
			Init();
		}

		public IList<IPowerTradesHistoryItem> Process(TradeTick newStats)
		{
			#region Determine the direction of the price ticks

			if (_previousStats != null)
			{
				// A direction the caller already set is kept; the very first tick stays None
				// because there is nothing to compare it with.
				if (newStats.Direction == TickDirection.None)
				{
					if (_previousStats.Price < newStats.Price)
					{
						newStats.Direction = TickDirection.BuyAggressor;
					}
					else if (_previousStats.Price > newStats.Price)
					{
						newStats.Direction = TickDirection.SellAggressor;
					}
					else
					{
						// An unchanged price repeats the previous tick's direction.
						newStats.Direction = _previousStats.Direction;
					}
				}
			}

			#endregion

			_previousStats = newStats;
			_priceData.Add(newStats);

			// The new tick's index is its position at the end of the buffer.
			IList<IPowerTradesHistoryItem> items = Parse(newStats, _priceData.Count - 1);

			// Trimming happens only when no zone is open, so an open zone's StartIndex and
			// EndIndex stay valid. For example, with a 60 s caching period and a last tick at
			// 10:01:30, ticks before 10:00:30 are dropped.
			if (_currentZone == null && _previousStats != null)
			{
				double timeToRemove = _previousStats.Time.Ticks - _cachingPeriodTime;

				while (_priceData.Count > 0)
				{
					if (_priceData.First().Time.Ticks >= timeToRemove)
					{
						break;
					}

					_priceData.Remove(_priceData.First());
				}
			}

			return items;
		}

		private IList<IPowerTradesHistoryItem> Parse(TradeTick financialStats, int index)
		{
			List<IPowerTradesHistoryItem> items = null;

			// Returns null until Init has run.
			if (!_isInit)
			{
				return items;
			}

			if (_currentZone != null)
			{
				// A zone closes only when a tick at or after LeftTime plus the window arrives;
				// that tick is then considered for a new zone further down.
				if (financialStats.Time.Ticks >= _currentZone.RightMaxRangeTicks)
				{
					bool isValidPreValidation = Validate(_currentZone.HistoryItem);
					bool isPostValidation = false;

					if (isValidPreValidation)
					{
						// The basis covers the buffered ticks in the basis window that ends at the
						// zone's last accepted tick.
						_currentZone.HistoryItem.BasisRatioPercent = CalculateBasis(_currentZone.EndIndex, _basisCalculationTime, _currentZone.HistoryItem.Cumulative);
						isPostValidation = Validate2(_currentZone.HistoryItem);
					}

					if (isValidPreValidation && isPostValidation)
					{
						PowerTradesHistoryItem zone = _currentZone.HistoryItem;

						if (items == null)
						{
							items = new List<IPowerTradesHistoryItem>();
						}

						items.Add(item: zone);

						// ResetCurrentZone detaches the item from the zone, but the local zone
						// variable still holds it.
						ResetCurrentZone();

						int endSegmentIndex = 0;
						double checkTimeTicks = financialStats.Time.Ticks - _cachingPeriodTime;

						// Walks back from the newest tick to the first one older than the caching
						// cutoff and keeps the list from there. For example, with 5 ticks of which
						// indexes 0 and 1 are older, the walk stops at 1 and the list keeps ticks
						// 1 to 4.
						for (int t = _priceData.Count - 1; t >= 0; t--)
						{
							endSegmentIndex = t;
							if (_priceData[t].Time.Ticks < checkTimeTicks) { break; }
						}

						int countElementsBeforeRemove = _priceData.Count;
						_priceData = _priceData.GetRange(endSegmentIndex, _priceData.Count - endSegmentIndex).ToList();
						// Shifts index by the number of removed ticks so it still points at the
						// current tick for the zone opened below.
						index = index - (countElementsBeforeRemove - _priceData.Count);
					}
					else
					{
						int startIndex = _currentZone.StartIndex;
						ResetCurrentZone();

						// Re-parses every buffered tick after the failed zone's start that lies
						// within one window of the current tick. The current tick is last in the
						// buffer and is included, which is why this branch returns without the
						// volume check below.
						for (int i = startIndex + 1; i < _priceData.Count; i++)
						{
							if (_priceData[i].Time.Ticks + _maxZoneTimePeriod >= financialStats.Time.Ticks)
							{
								// Recursive call: it may open a new zone and can close and emit it
								// within the same pass.
								IList<IPowerTradesHistoryItem> result = Parse(_priceData[i], i);

								if (result != null)
								{
									if (items == null)
									{
										items = new List<IPowerTradesHistoryItem>();
									}
									items.AddRange(result);
								}
							}
						}

						return items;
					}
				}
			}

			// Only trades with volume between MinTradeVolume and MaxTradeVolume, inclusive, open
			// or extend a zone; the others stay buffered and still count in the basis sum.
			if (IsInVolumeRange(financialStats.Volume))
			{
				if (_currentZone == null)
				{
					_currentZone = new PowerTradesZone(
						financialStats,
						index,
						_tempUpperBorderValue,
						_maxZoneTimePeriod);
				}
				else
				{
					_currentZone.ApplyTick(financialStats, index);
				}
			}

			return items;
		}

		internal void Init()
		{
			Clear();

			_maxZoneTimePeriod = _powerTradesBaseSettings.TimeInterval * TimeSpan.TicksPerSecond;
			// Same conversion as the zone window: 1e+7 DateTime ticks per second.
			_basisCalculationTime = _powerTradesBaseSettings.BasisVolumeInterval * 1e+7;
			_cachingPeriodTime = Math.Max(_basisCalculationTime, _maxZoneTimePeriod);

			if (Symbol != null)
			{
				// For example, MaxZoneHeight 5 and a tick size of 0.25 give ceil(2.5) = 3 ticks,
				// so 0.75 on each side of the first price.
				_tempUpperBorderValue = CurrentTickSize * Math.Ceiling(_powerTradesBaseSettings.MaxZoneHeight / 2d);
			}

			_isInit = true;
		}

		private void Clear()
		{
			ResetCurrentZone();

			_priceData.Clear();
			_previousStats = null;
			_currentZone = null;
			_isInit = false;
		}

		public void Dispose()
		{
			Clear();

			Symbol = null;
		}

		/// <summary>
		/// Checks run before the basis: minimum total volume, minimum height in ticks, then minimum
		/// absolute delta percent.
		/// </summary>
		private bool Validate(IPowerTradesHistoryItem zone)
		{
			if (zone.Cumulative < _powerTradesBaseSettings.TotalVolume)
			{
				return false;
			}

			// Height in ticks; for example, a high of 100.50, a low of 100.00 and a tick size of
			// 0.25 give 2.
			var periodRange = ((zone.MaxPrice - zone.MinPrice) / CurrentTickSize);

			// A zero height is rejected even when MinZoneHeight is 0.
			if (periodRange == 0 || periodRange < _powerTradesBaseSettings.MinZoneHeight)
			{
				return false;
			}

			// A NaN DeltaPercent compares false here and so is not rejected by this check.
			if (Math.Abs(zone.DeltaPercent) < _powerTradesBaseSettings.DeltaFilter)
			{
				return false;
			}

			return true;
		}

		private bool Validate2(IPowerTradesHistoryItem zone)
		{
			// A NaN basis also compares false and passes.
			if (zone.BasisRatioPercent < _powerTradesBaseSettings.BasisRatioFilter)
			{
				return false;
			}

			return true;
		}

		private double CalculateBasis(int endIndex, double basisPeriodTime, double zoneVolume)
		{
			double totalVolume = 0;
			// The window ends at the zone's last accepted tick, not at the current tick.
			double basisCalculationTimeToRemove = _priceData[endIndex].Time.Ticks - basisPeriodTime;

			for (var i = endIndex; i >= 0; --i)
			{
				TradeTick priceChange = _priceData[i];

				if (priceChange.Time.Ticks < basisCalculationTimeToRemove)
				{
					break;
				}

				// Sums every buffered tick in the window, whatever its volume range. For example,
				// a zone volume of 200 against a window total of 800 gives 25.0.
				totalVolume += priceChange.Volume;
			}

			if (!totalVolume.IsNanOrDefault())
			{
				return Math.Round(zoneVolume / totalVolume * 100, 2);
			}

			return double.NaN;
		}

		internal bool IsInVolumeRange(double volume)
		{
			// Both bounds are inclusive.
			return volume >= _powerTradesBaseSettings.MinTradeVolume && volume <= _powerTradesBaseSettings.MaxTradeVolume;
		}

		private void ResetCurrentZone()
		{
			// Detaches the item from the zone before the zone is dropped.
			_currentZone?.Complete();
			_currentZone = null;
		}
	}

	internal class PowerTradesZone
	{
		private PowerTradesHistoryItem _zoneArea;

		private readonly double _upperPriceBorderValue1;

		private readonly double _lowerPriceBorderValue2;

		public PowerTradesHistoryItem HistoryItem
		{
			get => _zoneArea;
			private set => _zoneArea = value;
		}

		public double RightMaxRangeTicks { get; private set; }

		public int StartIndex { get; private set; }

		public int EndIndex { get; private set; }

		public PowerTradesZone(TradeTick newStats, int index, double upperBorderValue, double timePeriodForZoneCalculation)
		{
			HistoryItem = new PowerTradesHistoryItem
			{
				LeftTime = newStats.Time
			};

			StartIndex = index;

			// The band is centred on the first tick's price and does not move as later ticks
			// arrive.
			_upperPriceBorderValue1 = newStats.Price + upperBorderValue;
			_lowerPriceBorderValue2 = newStats.Price - upperBorderValue;
			// The closing time is fixed when the zone opens, so later ticks do not extend the
			// window.
			RightMaxRangeTicks = HistoryItem.LeftTime.Ticks + timePeriodForZoneCalculation;

			// The opening tick is applied like any other, so it counts in the volume, the extremes
			// and the delta.
			ApplyTick(newStats, index);
		}

		internal void ApplyTick(TradeTick newStats, int index)
		{
			// Ticks outside the band are ignored, but the zone stays open; EndIndex and RightTime
			// move only on accepted ticks.
			if (_upperPriceBorderValue1 >= newStats.Price && _lowerPriceBorderValue2 <= newStats.Price)
			{
				HistoryItem.Cumulative = HistoryItem.Cumulative + newStats.Volume;
				HistoryItem.MaxPrice = Math.Max(newStats.Price, HistoryItem.MaxPrice);
				HistoryItem.MinPrice = Math.Min(newStats.Price, HistoryItem.MinPrice);
				HistoryItem.RightTime = newStats.Time;
				EndIndex = index;

				// Ticks with direction None add to Cumulative but not to Delta.
				if (newStats.Direction == TickDirection.BuyAggressor)
				{
					HistoryItem.Delta += newStats.Volume;
				}
				else if (newStats.Direction == TickDirection.SellAggressor)
				{
					HistoryItem.Delta -= newStats.Volume;
				}
			}
		}

		internal void Complete()
		{
			HistoryItem = null;
		}
	}
}
