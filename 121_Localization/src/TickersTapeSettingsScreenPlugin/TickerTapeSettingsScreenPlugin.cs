using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Localization;
using TickerTapeSettingsScreenPlugin.PluginControllers;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace TickersTapeSettingsScreenPlugin
{
	/// <summary>
	/// Screen that edits the ticker tape's symbol list and display type, returning both through the
	/// callback passed in the parameters.
	/// </summary>
	public class TickerTapeSettingsScreenPlugin : Plugin
	{
		/// <summary>
		/// Upper bound on rows; both the add loop and the Add button state enforce it.
		/// </summary>
		private const int MaxCount = 50;

		/// <summary>
		/// Keyed by Symbol.Id so the same instrument cannot appear twice.
		/// </summary>
		private Dictionary<string, DataSource> dataSources;

		private ButtonViewController addButton;
		private DropDownViewController typesDropDown;
		private ButtonViewController okButton;
		private ButtonViewController cancelButton;

		private Action<IEnumerable<Symbol>, string> boundOnOk;

		/// <summary>
		/// Информация о плагине
		/// </summary>
		/// <returns>Информация о плагине</returns>
		public static PluginInfo GetInfo()
		{
			return new PluginInfo
			{
				Name = StringTable.PluginName(),
				Title = loc.key(StringTable.Title()),
				WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
				{
					AllowsTransparency = false,
					CachingBehavior = CachingBehavior.AllowSuspending,
					WindowDefaultPositionType = NativeWindowDefaultPositionType.CenterScreen,
					ShowInTaskbar = true,
					HeaderVisible = true
				}
			};
		}

		/// <summary>
		/// Размер окна плагина по умолчанию
		/// </summary>
		public override Size DefaultSize => new Size(328, 475);

		/// <summary>
		/// Инициализация
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();

			addButton = new ButtonViewController(Window.Browser, StringTable.ButtonAdd());
			addButton.Initialize();
			addButton.Click += OnAddButtonClick;
			addButton.Populate();

			okButton = new ButtonViewController(Window.Browser, StringTable.ButtonOk());
			okButton.Initialize();
			okButton.Click += OnOkButtonClick;
			okButton.Populate();

			cancelButton = new ButtonViewController(Window.Browser, StringTable.ButtonCancel());
			cancelButton.Initialize();
			cancelButton.Click += OnCancelButtonClick;
			cancelButton.Populate();

			typesDropDown = new DropDownViewController(Window.Browser, StringTable.DropDownTypes());
			typesDropDown.Initialize();

			dataSources = new Dictionary<string, DataSource>();
		}

		/// <summary>
		/// Действия при начальном наполнении данных
		/// </summary>
		/// <param name="args">Параметры плагина</param>
		public override void Populate(PluginParameters args = null)
		{
			base.Populate(args);

			// Clearing first also drops the previous callback, so a repopulate without a callback
			// parameter leaves OK with nothing to call.
			ClearUpDataSources();

			var symbols = args?.GetParam(StringTable.Symbols()) as IEnumerable<Symbol>;
			if (symbols != null)
			{
				AddDataSources(symbols);
			}

			var types = args?.GetParam(StringTable.Types()) as IEnumerable<string>;
			if (types != null)
			{
				typesDropDown.Items = types.Select(item => new ComboItem(loc._(item, null, StringTable.LocalizationSource()), item)).ToList();
			}
			if (args?.GetParam(StringTable.SelectType()) is string selectType)
			{
				// If no item matches, SelectedItem becomes null, and OK then passes a null type.
				typesDropDown.SelectedItem = typesDropDown.Items.FirstOrDefault(item => item.Value.Equals(selectType));
			}
			var callback = args?.GetParam(StringTable.Callback()) as Action<IEnumerable<Symbol>, string>;
			if (callback != null)
			{
				boundOnOk = callback;
			}
		}

		/// <summary>
		/// Добавление символов
		/// </summary>
		/// <param name="symbols">Символы</param>
		private void AddDataSources(IEnumerable<Symbol> symbols)
		{
			foreach (var symbol in symbols)
			{
				// Duplicates are skipped before the limit check, so a repeated id never uses up a
				// slot.
				if (!dataSources.ContainsKey(symbol.Id))
				{
					// Stops at the limit; e.g. with 48 rows and 5 new symbols, only the first 2
					// are added and the rest are dropped silently.
					if (dataSources.Count >= MaxCount) break;
					dataSources[symbol.Id] = CreateDataSource(symbol);
				}
			}
			UpdateStateAddButton();
		}

		/// <summary>
		/// Добавление символов, выбранных в окне выбора символов
		/// </summary>
		/// <param name="symbols">Выбранные символы</param>
		private void AddDataSources(IList<Symbol> symbols)
		{
			// Entry point for the picker callback; a null or empty selection changes nothing, not
			// even the Add button state.
			if (symbols != null && symbols.Count > 0)
			{
				// The cast selects the IEnumerable overload and avoids calling this method
				// recursively.
				AddDataSources((IEnumerable<Symbol>)symbols);
			}
		}

		/// <summary>
		/// Очистка источников данных
		/// </summary>
		private void ClearUpDataSources()
		{
			// Cleared here so a closed or repopulated screen can no longer report back to an
			// earlier caller.
			boundOnOk = null;

			foreach (var dataSource in dataSources.Values)
			{
				RemoveDataSource(dataSource);
			}
			dataSources.Clear();
			// Row markup is wiped directly because disposing the controllers is not relied on to
			// remove it from the page.
			Window.Browser.UpdateHtml(StringTable.DataSourcesElement(), HtmlAction.SetInnerHtml, string.Empty);
		}

		/// <summary>
		/// Действия при нажатии на кнопку "Добавить"
		/// </summary>
		/// <param name="sender">Объект, который вызвал событие</param>
		/// <param name="e">Параметры события</param>
		private void OnAddButtonClick(object sender, EventArgs e)
		{
			// Opens the platform's instrument picker in single-selection mode; chosen symbols come
			// back through AddDataSources.
			Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
			{
				Name = StringTable.PluginSymbolControllerName(),
				Parameters = new PluginParameters()
				.Add(StringTable.Callback(), new Action<IList<Symbol>>(AddDataSources))
				.Add(StringTable.PluginWindowMode(), NativeWindowDefaultPositionType.RelatedScreen)
				.Add(StringTable.SelectMode(), SelectionMode.Single)
			});
		}

		/// <summary>
		/// Действия при нажатии на кнопку "Ok"
		/// </summary>
		/// <param name="sender">Объект, который вызвал событие</param>
		/// <param name="e">Параметры события</param>
		private void OnOkButtonClick(object sender, EventArgs e)
		{
			var selectedSymbols = GetSelectedSymbols();
			if (selectedSymbols != null)
			{
				// Order of the list follows each row's position in the page, not the order of
				// insertion.
				boundOnOk?.Invoke(selectedSymbols, typesDropDown.SelectedItem?.Value?.ToString());
			}
			// Closing is marshalled through the window so it runs on the window's thread.
			Window.Invoke(Ok);
		}

		/// <summary>
		/// Действия при нажатии на кнопку "Отменить"
		/// </summary>
		/// <param name="sender">Объект, который вызвал событие</param>
		/// <param name="e">Параметры события</param>
		private void OnCancelButtonClick(object sender, EventArgs e)
		{
			Window.Invoke(Cancel);
		}

		/// <summary>
		/// Создание источника данных для элементов таблицы с символами
		/// </summary>
		/// <param name="symbol">Символ</param>
		/// <returns>Источник данных</returns>
		private DataSource CreateDataSource(Symbol symbol)
		{
			var dataSource = new DataSource(Window.Browser, symbol, StringTable.DataSourceElement(), StringTable.DataSourcesElement());
			dataSource.Initialize();
			// Subscribed before Populate so the row is fully wired before it is filled.
			dataSource.OnRemove += OnRemove;
			dataSource.Populate();

			return dataSource;
		}

		/// <summary>
		/// Удаление источника данных для элементов таблицы с символами
		/// </summary>
		/// <param name="dataSource">Источник данных</param>
		private void RemoveDataSource(DataSource dataSource)
		{
			if (dataSource != null)
			{
				dataSource.OnRemove -= OnRemove;
				dataSource.Dispose();
			}
		}

		/// <summary>
		/// Действия при удалении источника данных
		/// </summary>
		/// <param name="sender">Элемент, который отправил команду об удалении ресурса</param>
		private void OnRemove(DataSource sender)
		{
			RemoveDataSource(sender);
			// The row is disposed first, then dropped from the dictionary, freeing one slot under
			// the limit.
			dataSources.Remove(sender.Symbol.Id);
			UpdateStateAddButton();
		}

		/// <summary>
		/// Закройте окно с причиной OK
		/// </summary>
		private void Ok()
		{
			ClearUpDataSources();
			Window.Close(PluginClosingContext.OK);
		}

		/// <summary>
		/// Закрытие окна при отмене
		/// </summary>
		private void Cancel()
		{
			ClearUpDataSources();
			// Cancel closes with the same OK context as Ok, but never calls the callback.
			Window.Close(PluginClosingContext.OK);
		}

		/// <summary>
		/// Получение выбранных символов
		/// </summary>
		/// <returns>Список выбранных символов</returns>
		private IEnumerable<Symbol> GetSelectedSymbols()
		{
			// Rows that report no position are excluded.
			var selectedDataSources = dataSources.Values.Where(item => item.Index.HasValue).ToList();
			if (selectedDataSources.Count > 0)
			{
				// Sorting by the position read from the page keeps the user's chosen order; e.g.
				// positions 2, 0, 1 give the rows in the order 0, 1, 2.
				selectedDataSources.Sort((a, b) => a.Index.Value.CompareTo(b.Index.Value));
				return selectedDataSources.Select(dataSource => dataSource.Symbol);
			}
			// Never returns null, so the null check in the OK handler always passes.
			return new List<Symbol>();
		}

		/// <summary>
		/// Обновление состояния кнопки "Добавить"
		/// </summary>
		private void UpdateStateAddButton()
		{
			// Disabled exactly when the list is full.
			addButton.Enabled = dataSources.Count < MaxCount;
		}
	}
}
