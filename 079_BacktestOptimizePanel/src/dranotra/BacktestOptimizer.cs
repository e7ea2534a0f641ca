using System;
using System.Collections.Generic;
using System.Diagnostics.Metrics;
using System.Globalization;
using System.Linq;
using BacktestOptimizePanel;
using TradingPlatform.BusinessLayer;

namespace dranotra
{
	/// <summary>
	/// Критерий оптимизации
	/// </summary>
	internal abstract class OptimizationDirectionItem
	{
		/// <summary>
		/// Текст критерия
		/// </summary>
		public abstract string Text { get; }

		/// <summary>
		/// Получить оценку тестирования
		/// </summary>
		public abstract double GetResult(BacktesterRunResult testResult);
	}

	/// <summary>
	/// Критерий оптимизации, соответствующий одной из метрик стратегии
	/// </summary>
	internal sealed class OptimizationDirectionItemStrategyMetric : OptimizationDirectionItem
	{
		/// <summary>
		/// Идентификатор метрики стратегии
		/// </summary>
		private readonly string _metricId = null;

		public OptimizationDirectionItemStrategyMetric(string metricId)
		{
			_metricId = metricId;
		}

		/// <summary>
		/// A null id is shown as "?".
		/// </summary>
		public override string Text => _metricId ?? "?";

		public override double GetResult(BacktesterRunResult testResult)
		{
			// The metric is matched by its Name against the stored id; if no metric matches, the
			// value is empty and the score is 0.
			string formattedValue = testResult.Metrics.FirstOrDefault(x => x.Name == _metricId)?.FormattedValue;

			if (string.IsNullOrEmpty(formattedValue))
				return 0;

			double value;
			// Parsing uses the invariant culture, so a value formatted with another decimal
			// separator or with extra text fails to parse and also counts as 0.
			if (!double.TryParse(formattedValue, CultureInfo.InvariantCulture, out value))
				return 0;

			return value;
		}
	}

	/// <summary>
	/// Параметры, необходимые для запуска оптимизации
	/// </summary>
	internal sealed class OptimizationSetupManager : SimulationEnvironmentControls.Models.IValidtaeParametrs, ICustomizable
	{
		/// <summary>
		/// Задание параметров процесса тестирования
		/// Этот выбор пользователя невозможно представить в виде простой коллеции свойств!
		/// </summary>
		public readonly List<OptimizationValueItem> OptimizationValues;

		public OptimizationSetupManager()
		{
			OptimizationValues = new List<OptimizationValueItem>();
		}

		public bool IsValidParameters(out string error)
		{
			if (!OptimizationValues.Any())
			{
				error = dranotra.Strings.NoOptimizationParameters();
				return false;
			}

			// Keys must be unique; two items with the same key are rejected even if their ranges
			// differ.
			if (OptimizationValues.GroupBy(x => x.Key).Any(x => x.Count() > 1))
			{
				error = dranotra.Strings.DuplicatedOptimizationParameters();
				return false;
			}

			// An item is rejected if its range is shorter than one step or the step is zero.
			// Example: Min 1, Max 1.5, Increment 1 fails since 0.5 < 1; Min 1, Max 3, Increment 1
			// passes. A negative increment with Max >= Min is not caught by this check.
			var badItem = OptimizationValues.FirstOrDefault(x => x.Max - x.Min < x.Increment || x.Increment == 0);

			if (badItem != null)
			{
				error = dranotra.Strings.WrongOptimizationParametersValues() + badItem.Key + dranotra.Strings.OfOptimizationParameters();
				return false;
			}

			error = null;
			return true;
		}

		public IList<SettingItem> Settings
		{
			get => OptimizationValues.Select(x => new SettingItemGroup(x.Key, x.Settings)).ToList<SettingItem>();
			set
			{
				foreach (var item in value)
				{
					// Only groups whose value is a List<SettingItem> are restored; other items are
					// skipped. Loaded items are appended, so existing entries are kept.
					if (item is SettingItemGroup group && group.Value is List<SettingItem> lst)
						OptimizationValues.Add(new OptimizationValueItem { Settings = lst });
				}
			}
		}
	}

	/// <summary>
	/// Параметры, необходимые для запуска целевой оптимизации
	/// </summary>
	internal sealed class AimSetupManager : SimulationEnvironmentControls.Models.IValidtaeParametrs, ICustomizable
	{
		/// <summary>
		/// Обработчик события изменения списка целевых параметров оптимизации
		/// </summary>
		private Action _targetsListChanged;

		/// <summary>
		/// Все целевые параметры оптимизации стратегии
		/// </summary>
		public IDictionary<string, OptimizationDirectionItem> AvailableTargets { get; private set; }

		/// <summary>
		/// Используемые целевые параметры оптимизации стратегии, пополняемая пользователем коллекция
		/// Этот выбор пользователя невозможно представить в виде простой коллеции свойств!
		/// </summary>
		public readonly List<OptimizationDirectionItemHighLevel> OptimizationDirections;

		/// <summary>
		/// Обработчик события изменения списка доступных целевых параметров оптимизации
		/// </summary>
		public event Action TargetsListChanged
		{
			add => _targetsListChanged += value;
			remove => _targetsListChanged -= value;
		}

		public AimSetupManager()
		{
			OptimizationDirections = new List<OptimizationDirectionItemHighLevel>();
		}

		public void UpdateTargetList(StrategyInfo info)
		{
			// Создаем слушателя для сбора всех инструментов.

			List<Instrument> instruments = new List<Instrument>();

			MeterListener listener = new MeterListener { InstrumentPublished = (a, b) => { instruments.Add(a); } };
			using (listener)
			{
				// The listener must be started before the strategy is created, or the instruments
				// it publishes on creation are not collected.
				listener.Start();

				// Creating and at once deleting a strategy instance is what makes its meters
				// publish their instruments to the listener started above; the instance itself is
				// never kept.
				var v12squad = Core.Instance.Strategies.CreateStrategy(info);
				Core.Instance.Strategies.DeleteStrategy(v12squad);

				Type[] availableTypes =
				[
					typeof(Counter<byte>),
					typeof(Counter<short>),
					typeof(Counter<ushort>),
					typeof(Counter<int>),
					typeof(Counter<uint>),
					typeof(Counter<long>),
					typeof(Counter<ulong>),
					typeof(Counter<double>),
					typeof(Counter<decimal>),

					typeof(ObservableCounter<byte>),
					typeof(ObservableCounter<short>),
					typeof(ObservableCounter<ushort>),
					typeof(ObservableCounter<int>),
					typeof(ObservableCounter<uint>),
					typeof(ObservableCounter<long>),
					typeof(ObservableCounter<ulong>),
					typeof(ObservableCounter<double>),
					typeof(ObservableCounter<decimal>),

					typeof(UpDownCounter<byte>),
					typeof(UpDownCounter<short>),
					typeof(UpDownCounter<ushort>),
					typeof(UpDownCounter<int>),
					typeof(UpDownCounter<uint>),
					typeof(UpDownCounter<long>),
					typeof(UpDownCounter<ulong>),
					typeof(UpDownCounter<double>),
					typeof(UpDownCounter<decimal>),

					typeof(ObservableUpDownCounter<byte>),
					typeof(ObservableUpDownCounter<short>),
					typeof(ObservableUpDownCounter<ushort>),
					typeof(ObservableUpDownCounter<int>),
					typeof(ObservableUpDownCounter<uint>),
					typeof(ObservableUpDownCounter<long>),
					typeof(ObservableUpDownCounter<ulong>),
					typeof(ObservableUpDownCounter<double>),
					typeof(ObservableUpDownCounter<decimal>)
				];

				// Предварительно составляем словарь, т.к. именно с ним будем работать дальше.

				var dict = new Dictionary<string, OptimizationDirectionItem>();

				foreach (Instrument instrument in instruments)
				{
					// Only instruments whose meter name matches this strategy instance (plugin id,
					// key and id joined by ':') and whose type is one of the counter kinds above
					// become targets; metrics from other meters seen by the listener are ignored.
					if (instrument.Meter.Name == (ScriptEngine.ScripterPluginId + ":" + v12squad.Key + ":" + v12squad.Id) &&
						availableTypes.Contains(instrument.GetType()))
					{
						// The dictionary key is the instrument name, but the metric item is built
						// from the description when there is one, so GetResult later matches run
						// metrics by description, falling back to the name.
						dict[instrument.Name] = new OptimizationDirectionItemStrategyMetric(instrument.Description ?? instrument.Name);
					}
				}

				// The whole dictionary is replaced, so targets from a previously selected strategy
				// do not remain.
				AvailableTargets = dict;

				// Только после проделанных действий выдаем системное событие для перерисовки заинтересованных компонентов.

				Action action = _targetsListChanged;
				// The handler is copied to a local first so that a subscriber removed in the
				// meantime cannot make the invocation fail on null.
				if (action != null)
					action.Invoke();
			}
		}

		/// <summary>
		/// Получить целевую оценку тестирования, взвешенную в соответствии с заранее определенной пользователем матрицей 
		/// </summary>
		public double GetResult(BacktesterRunResult testResult)
		{
			// Throws KeyNotFoundException if a direction's key is not among AvailableTargets, for
			// example before UpdateTargetList has run. Example: weights 2 and -0.5 on metrics 10
			// and 4 give 2*10 + (-0.5)*4 = 18.
			return OptimizationDirections.Sum(a => a.Weight * AvailableTargets[a.Key].GetResult(testResult));
		}

		/// <summary>
		/// Проверка допустимости текущых свойств
		/// </summary>
		public bool IsValidParameters(out string error)
		{
			// Passes only if at least one direction has a nonzero weight; an empty list or all
			// weights zero is rejected.
			if (!OptimizationDirections.Any(x => x.Weight != 0))
			{
				error = dranotra.Strings.NoOptimizationTargets();
				return false;
			}

			if (OptimizationDirections.GroupBy(x => x.Key).Any(x => x.Count() > 1))
			{
				error = dranotra.Strings.DuplicatedOptimizationTargets();
				return false;
			}

			error = null;
			return true;
		}

		/// <summary>
		/// Свойства, для которых производится валидация, имеют ключ, а бывают и дочерние элементы
		/// </summary>
		public IList<SettingItem> Settings
		{
			get => OptimizationDirections.Select(x => new SettingItemGroup(x.Key, x.Settings)).ToList<SettingItem>();
			set
			{
				foreach (var item in value)
				{
					if (item is SettingItemGroup group && group.Value is List<SettingItem> lst)
						OptimizationDirections.Add(new OptimizationDirectionItemHighLevel() { Settings = lst });
				}
			}
		}
	}

	/// <summary>
	/// Вариант целевой оптимизации, реализуемый для старшего уровня в цепочке рекурсии
	/// </summary>
	internal sealed class OptimizationDirectionItemHighLevel : ICustomizable
	{
		public string Key { get; set; }

		public double Weight { get; set; }

		public OptimizationDirectionItemHighLevel()
		{
			// New directions start with weight 1 so that a freshly added target counts in the
			// score and passes validation.
			Weight = 1.0;
		}

		public IList<SettingItem> Settings
		{
			get => new List<SettingItem>
			{
				new SettingItemString(dranotra.Strings.Key(), Key),
				new SettingItemDouble(dranotra.Strings.Weight(), Weight)
			};
			set
			{
				// Each field is read only when an item with that name and type is present;
				// otherwise the current value is kept.
				if (value.GetItemByName(dranotra.Strings.Key()) is SettingItemString itemA)
					Key = (string)itemA.Value;

				if (value.GetItemByName(dranotra.Strings.Weight()) is SettingItemDouble itemB)
					Weight = (double)itemB.Value;
			}
		}
	}
}

namespace BacktestOptimizePanel
{
	/// <summary>
	/// Вариант оптимизации, реализуемый для младшего уровня в цепочке рекурсии
	/// </summary>
	public sealed class OptimizationValueItem : ICustomizable
	{
		public string Key { get; set; }

		public double Min { get; set; }

		public double Max { get; set; }

		public double Increment { get; set; }

		public IList<SettingItem> Settings
		{
			get => new List<SettingItem>
			{
				new SettingItemString(dranotra.Strings.Key(), Key),
				new SettingItemDouble(dranotra.Strings.Min(), Min),
				new SettingItemDouble(dranotra.Strings.Max(), Max),
				new SettingItemDouble(dranotra.Strings.Increment(), Increment)
			};
			set
			{
				if (value.GetItemByName(dranotra.Strings.Key()) is SettingItemString itemA)
					Key = (string)itemA.Value;

				if (value.GetItemByName(dranotra.Strings.Min()) is SettingItemDouble itemB)
					Min = (double)itemB.Value;

				if (value.GetItemByName(dranotra.Strings.Max()) is SettingItemDouble itemC)
					Max = (double)itemC.Value;

				if (value.GetItemByName(dranotra.Strings.Increment()) is SettingItemDouble itemD)
					Increment = (double)itemD.Value;
			}
		}
	}
}
