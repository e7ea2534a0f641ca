using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using Indicator.Model.InfoPanelState;
using System.Linq;
using TradingPlatform.BusinessLayer.Utils;
using TPISettings;
using Utilites;

namespace Indicator.Model
{
	using 쀀쁀.NStyle.Modifiers;
	using 쀀쁀.NStyle;

	/// <summary>
	/// Представляет модель коллекции баров.
	/// </summary>
	internal sealed class ModelBarsCollection
	{
		private readonly List<ModelBar> _Bars;
		private readonly ModelSettings _Settings;

		/// <summary>
		/// Событие, возникающее при добавлении информационной панели в коллекцию.
		/// </summary>
		internal event Action<ModelBar> AddedToCollection;

		/// <summary>
		/// Событие, возникающее при удалении информационной панели из коллекции.
		/// </summary>
		internal event Action<ModelBar> RemovedFromCollection;

		/// <summary>
		/// Событие, возникающее при обновлении информационной панели в коллекции.
		/// </summary>
		internal event Action<ModelBar> UpdatedInCollection;

		/// <summary>
		/// Событие, возникающее при изменении конфигурации информационной панели.
		/// </summary>
		internal event Action<ModelBar> OnConfigurationChanged;

		private int _QuantityOfBars;

		/// <summary>
		/// Количество баров.
		/// </summary>
		public int QuantityOfBars
		{
			get => _QuantityOfBars;
			set
			{
				// Only 1 to 5 is accepted; any other value is silently ignored and the current
				// count stays.
				if (value > 0 && value < 6)
				{
					_QuantityOfBars = value;
					// Pushes the new count into every existing bar's label, then raises a
					// configuration change for each bar.
					_Bars.ForEach(UpdateQuantityOfBars);
					UpdateAllBars();
				}
			}
		}

		/// <summary>
		/// Конструктор. Инициализирует новый экземпляр <see cref="ModelBarsCollection"/>.
		/// </summary>
		public ModelBarsCollection(ModelSettings settings)
		{
			_Bars = new List<ModelBar>();
			_Settings = settings;
			// Starting count; bars created later copy whatever count is current.
			_QuantityOfBars = 3;
		}

		/// <summary>
		/// Добавляет бар в коллекцию.
		/// </summary>
		internal void Add(ItemConfiguration configuration)
		{
			ModelBar bar = CreateBar(configuration);
			_Bars.Add(bar);
			AddedToCollection?.Invoke(bar);
		}

		/// <summary>
		/// Обновляет баровые данные.
		/// </summary>
		/// <param name="id">Идентификатор</param>
		/// <param name="hd">Баровые данные</param>
		internal void UpdateHistoricalData(Guid id, HistoricalData hd)
		{
			if (!Contains(id))
			{
				return;
			}

			ModelBar bar = FindBar(id);
			bar.UpdateHistoricalData(hd);
			UpdateBar(bar);

			UpdatedInCollection?.Invoke(bar);
		}

		/// <summary>
		/// Обновляет конфигурацию. Вызывается при изменении конфигурации в настройках.
		/// </summary>
		/// <param name="configuration">Конфигурация</param>
		internal void UpdateConfig(ItemConfiguration configuration)
		{
			ModelBar bar = _Bars.Find(it => it.Id == configuration.ID);

			if (bar == null)
			{
				return;
			}
			ModelBar newBar = CreateBar(configuration);

			// Reuses the old history only when symbol and range are unchanged, so the new bar
			// shows values without a reload; otherwise the new bar has no history until new data
			// arrives.
			if (bar.HistoricalData != null && bar.State.Symbol.Equals(configuration.Symbol) && bar.State.Range.CompareTo(configuration.Range) == 0)
			{
				newBar.UpdateHistoricalData(bar.HistoricalData);
				UpdateBar(newBar);
			}
			int index = _Bars.IndexOf(bar);
			// Replaces the bar in place so its position in the list is kept.
			_Bars[index] = newBar;

			OnConfigurationChanged?.Invoke(newBar);
		}

		/// <summary>
		/// Очищает коллекцию.
		/// </summary>
		internal void Clear()
		{
			// Length is captured once and the first element is always removed, because each Remove
			// shrinks the list.
			for (int i = 0, length = _Bars.Count; i < length; i++)
			{
				ModelBar bar = _Bars[0];
				Remove(bar.Id);
			}
		}

		internal int Count() => _Bars.Count;

		/// <summary>
		/// Обновляет все информационные панели.
		/// </summary>
		internal void UpdateAll()
		{
			for (int i = 0; i < _Bars.Count; i++)
			{
				// Bars still loading history are skipped, since UpdateBar reads HistoricalData
				// without a null check.
				if (_Bars[i].HistoricalData == null)
				{
					continue;
				}
				UpdateBar(_Bars[i]);
				UpdatedInCollection?.Invoke(_Bars[i]);
			}
		}

		/// <summary>
		/// Удаляет информационную панель из коллекции.
		/// </summary>
		/// <param name="id">Идентификатор</param>
		internal void Remove(Guid id)
		{
			ModelBar bar = FindBar(id);

			if (bar == null)
			{
				return;
			}
			if (_Bars.Remove(bar))
			{
				RemovedFromCollection?.Invoke(bar);
			}
		}

		/// <summary>
		/// Проверяет наличие идентификатора.
		/// </summary>
		/// <param name="id">Идентификатор</param>
		/// <returns>Наличие идентификатора</returns>
		internal bool Contains(Guid id) => FindBar(id) != null;

		/// <summary>
		/// Проверяет, пуста ли коллекция.
		/// </summary>
		/// <returns>Признак пустой коллекции</returns>
		internal bool Empty() => !_Bars.Any();

		/// <summary>
		/// Ищет информационную панель по идентификатору.
		/// </summary>
		/// <param name="id">Идентификатор</param>
		/// <returns>Найденная информационная панель</returns>
		internal ModelBar FindBar(Guid id) => _Bars.Find(it => it.Id.CompareTo(id) == 0);

		/// <summary>
		/// Ищет информационную панель по инструменту и диапазону.
		/// </summary>
		/// <param name="symbol">Инструмент</param>
		/// <param name="range">Диапазон</param>
		/// <returns>Найденная информационная панель</returns>
		internal ModelBar FindBar(Symbol symbol, RangeInfo range)
		{
			// Range is compared with ==, unlike UpdateConfig which uses CompareTo.
			return _Bars.Find(it => it.State.Symbol.CompareTo(symbol) == 0
				&& it.State.Range == range);
		}

		/// <summary>
		/// Получает настройки информационных панелей.
		/// </summary>
		/// <returns>Информация о содержимом панелей</returns>
		internal List<ItemConfiguration> AcquireSettings() => _Bars.Select(ItemConfiguration.FromBar).ToList();

		/// <summary>
		/// Создает информационную панель.
		/// </summary>
		/// <param name="configuration">Конфигурация</param>
		/// <returns>Созданная информационная панель</returns>
		private ModelBar CreateBar(ItemConfiguration configuration)
		{
			Label label = new Label()
			{
				Style = configuration.Style,
				Symbol = configuration.Symbol,
				Range = configuration.Range,
				TextColor = configuration.TextColor,
				QuantityOfBars = QuantityOfBars
			};

			List<Subitem> items = new List<Subitem>();

			// One subitem is created per entry in Values regardless of the entry's bool value.
			foreach (KeyValuePair<SubitemTypes, bool> pair in configuration.Values)
			{
				items.Add(new Subitem()
				{
					Info = InfoPanelSubitemInfo.CreateSubitem(pair.Key)
				});
			}

			return new ModelBar()
			{
				Id = configuration.ID,
				State = label,
				Values = items
			};
		}

		/// <summary>
		/// Обновляет бар.
		/// </summary>
		/// <param name="bar">Бар</param>
		private void UpdateBar(ModelBar bar)
		{
			// Needs two bars because CHANGE compares index 0 with index 1; with fewer, the
			// previous values are kept.
			if (bar.HistoricalData.Count < 2)
			{
				return;
			}

			// Index 0 is treated as the current bar and index 1 as the previous one.
			HistoryItemBar bar1 = bar.HistoricalData[0] as HistoryItemBar;
			HistoryItemBar bar2 = bar.HistoricalData[1] as HistoryItemBar;
			Symbol symbol = bar.HistoricalData.Symbol;

			foreach (Subitem item in bar.Values)
			{
				double value = double.NaN;
				string text = "-";

				switch (item.Info.ValueType)
				{
					case SubitemTypes.LOW:
						value = bar1[PriceType.Low];
						text = bar.HistoricalData.Symbol.FormatPrice(value);
						break;
					case SubitemTypes.HIGH:
						value = bar1[PriceType.High];
						text = bar.HistoricalData.Symbol.FormatPrice(value);
						break;
					case SubitemTypes.OPEN:
						value = bar1[PriceType.Open];
						text = bar.HistoricalData.Symbol.FormatPrice(value);
						break;
					case SubitemTypes.CLOSE:
						value = bar1[PriceType.Close];
						text = bar.HistoricalData.Symbol.FormatPrice(value);
						break;
					case SubitemTypes.VOLUME:
						// Falls back to tick count when the bar has no volume.
						value = bar1.Volume == 0 ? bar1.Ticks : bar1.Volume;
						// Without abbreviation the full number is shown, converted as the lots setting says.
						if (_Settings.AbbreviateVolumes)
							text = bar.HistoricalData.Symbol.FormatQuantity(value, _Settings.DisplayQuantityInLots, _Settings.AbbreviateVolumes);
						else
							text = bar.HistoricalData.Symbol.FormatQuantity(value, _Settings.DisplayQuantityInLots, false);
						break;
					case SubitemTypes.ASK:
						value = bar.HistoricalData.Symbol.Ask;
						text = bar.HistoricalData.Symbol.FormatPrice(value);
						break;
					case SubitemTypes.CHANGE:
						// Percent change of close against the previous close, e.g. 102 against 100
						// gives 2%; a previous close of zero gives infinity or NaN.
						value = Math.Round(((bar1.Close - bar2.Close) / bar2.Close) * 100, 2);
						text = value + "%";
						break;
					case SubitemTypes.BID:
						value = bar.HistoricalData.Symbol.Bid;
						text = bar.HistoricalData.Symbol.FormatPrice(value);
						break;
					case SubitemTypes.LAST:
						value = bar.HistoricalData.Symbol.Last;
						text = bar.HistoricalData.Symbol.FormatPrice(value);
						break;
					case SubitemTypes.WEIGHT_AVERAGE_PRICE:
						value = bar1[PriceType.VolumeWeightedAveragePrice];
						text = bar.HistoricalData.Symbol.FormatPrice(value);
						break;
					case SubitemTypes.CHANGE_PRICE:
						// High minus low rounded to the tick size, e.g. 10.25 - 10.00 with tick
						// 0.05 gives 0.25.
						value = symbol.RoundPriceToTickSize(bar1[PriceType.High] - bar1[PriceType.Low], symbol.TickSize);
						text = symbol.FormatPrice(value);
						break;
					case SubitemTypes.CHANGE_IN_TICKS:
						value = symbol.CalculateTicks(bar1[PriceType.High], bar1[PriceType.Low]);
						text = symbol.FormatOffset(value);
						break;
					case SubitemTypes.CHANGE_IN_PERCENT:
						// Range as a percent of low, e.g. high 110 and low 100 gives 10.
						value = Math.Round((bar1[PriceType.High] - bar1[PriceType.Low]) * 100 / bar1[PriceType.Low], 2);
						text = value.ToString(System.Globalization.CultureInfo.CurrentCulture);
						break;
					case SubitemTypes.CHANGE_IN_ABSOLUTE:
						value = bar1[PriceType.High] - bar1[PriceType.Low];
						// The stored value is the difference, but the text shows high and low
						// separately.
						text = symbol.FormatPrice(bar1[PriceType.High]) + " / " + symbol.FormatPrice(bar1[PriceType.Low]);
						break;
					case SubitemTypes.VOLUME_UP:
						value = bar1[PriceType.UpVolume];
						text = symbol.FormatQuantity(value, _Settings.DisplayQuantityInLots);
						break;
					case SubitemTypes.VAL:
						value = bar1[PriceType.ProfileValueArea];
						text = symbol.FormatPrice(value);
						break;
					case SubitemTypes.POC:
						value = bar1[PriceType.ProfilePointOfControl];
						text = symbol.FormatPrice(value);
						break;
				}
				// Subitem types with no case keep NaN and the text "-".
				item.Value = value;
				item.FormatedValue = text;
			}
		}

		/// <summary>
		/// Сообщает об изменении конфигурации всех информационных панелей.
		/// </summary>
		private void UpdateAllBars()
		{
			_Bars.ForEach(RaiseConfigurationChanged);
		}

		/// <summary>
		/// Обновляет количество баров.
		/// </summary>
		/// <param name="bar">Информационная панель</param>
		private void UpdateQuantityOfBars(ModelBar bar)
		{
			bar.State.QuantityOfBars = _QuantityOfBars;
		}

		/// <summary>
		/// Сообщает об изменении конфигурации информационной панели.
		/// </summary>
		/// <param name="bar">Информационная панель</param>
		private void RaiseConfigurationChanged(ModelBar bar)
		{
			OnConfigurationChanged?.Invoke(bar);
		}
	}
}
