using System;
using Localization;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace TickerTapeSettingsScreenPlugin.PluginControllers
{
	/// <summary>
	/// One row of the ticker list: a checkbox labelled with the symbol name and a remove button,
	/// both bound to HTML elements whose ids are this row's ElementId plus a fixed postfix.
	/// </summary>
	internal class DataSource : TemplateViewController
	{
		/// <summary>
		/// Символ
		/// </summary>
		public Symbol Symbol { get; private set; }

		private readonly CheckBoxViewController cbSymbol;
		private readonly ButtonViewController btnRemove;

		/// <summary>
		/// Сработка при удалении элемента
		/// </summary>
		public event Action<DataSource> OnRemove;

		/// <summary>
		/// Индекс источника данных
		/// </summary>
		public int? Index
		{
			get
			{
				// The script template gets this row's element id substituted in before running in
				// the bound browser.
				var script = StringTable.IndexScript().Replace(StringTable.ElementIdPlaceholder(), ElementId);
				var response = this.BindedObject.GetHtmlValue(script, HtmlGetValueAction.OuterHtml);
				if (response.Success)
				{
					// Only an int result counts as a position; a failed call or any other result
					// type yields null.
					if (response.Result is int value) return value;
				}
				// Null means the row has no position, and GetSelectedSymbols leaves such rows out
				// of the result.
				return null;
			}
		}

		/// <summary>
		/// Элемент, который строится
		/// </summary>
		protected override string MainElementId => ElementId;

		/// <summary>
		/// Конструктор класса
		/// </summary>
		public DataSource(IHtmlBindable bindable, Symbol symbol, string mainElementId = "elementItem", string itemsScope = "itemsScope")
			: base(bindable, mainElementId, itemsScope)
		{
			Symbol = symbol;

			// Child ids are derived from ElementId, so they must be built after the base
			// constructor has set it.
			cbSymbol = new CheckBoxViewController(BindedObject, ElementId + StringTable.SelectSectionNamePostfix());
			btnRemove = new ButtonViewController(BindedObject, ElementId + StringTable.ButtonRemoveNamePostfix());
		}

		/// <summary>
		/// Инициализация view
		/// </summary>
		protected override void OnInitialize()
		{
			base.OnInitialize();

			cbSymbol.Initialize();
			btnRemove.Initialize();
		}
		
		/// <summary>
		/// Действия при начальном наполнении данных
		/// </summary>
		protected override void OnPopulate()
		{
			base.OnPopulate();

			// Label is set on populate rather than in the constructor, after the checkbox has been
			// initialized.
			cbSymbol.Label = Symbol.Name;
		}

		/// <summary>
		/// Подписка на события
		/// </summary>
		protected override void SubscribeEvents()
		{
			base.SubscribeEvents();

			btnRemove.Click += OnBtnRemoveClick;
		}

		/// <summary>
		/// Отписка от событий
		/// </summary>
		protected override void UnsubscribeEvents()
		{
			base.UnsubscribeEvents();

			btnRemove.Click -= OnBtnRemoveClick;
		}

		/// <summary>
		/// Уничтожение объекта
		/// </summary>
		public override void Dispose()
		{
			// Child controllers are disposed before the base, so they are released while the row
			// itself still exists.
			cbSymbol.Dispose();
			btnRemove.Dispose();
			base.Dispose();
		}

		/// <summary>
		/// Действия при нажатии на кнопку удаления элемента
		/// </summary>
		/// <param name="sender">Объект, который вызвал событие</param>
		/// <param name="e">Параметры события</param>
		private void OnBtnRemoveClick(object sender, EventArgs e)
		{
			// The row does not remove itself; the owner decides, and it unsubscribes and disposes
			// the row.
			OnRemove?.Invoke(this);
		}
	}
}
