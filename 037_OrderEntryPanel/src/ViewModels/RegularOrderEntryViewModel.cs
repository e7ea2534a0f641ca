/*
 * Keeps the selected order type and the list of types that the symbol and account permit, and
 * rebuilds the type-specific additional parameters whenever the type, symbol, account or lot
 * display changes. Symbol and account changes go through RefreshOrderTypes, which keeps a type
 * with the same behavior or falls back to the first allowed one. Assigning OrderType runs
 * OnOrderTypeChanged unless population is in progress. PopulateSettings loads a saved model in a
 * fixed order: allowed types, then the type, then saved parameter values merged over freshly built
 * ones. PlaceOrder either passes the model to a save action and closes the window, or places the
 * order through the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Commands;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.OrderEntry;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace OrderEntryPanel.ViewModels
{
    public class RegularOrderEntryViewModel : OrderEntryViewModel
	{
		private OrderType selectedOrderType;

		private OrderType[] allowedOrderTypes;

		private bool showSymbolLookup;

		private bool isTradingEnabled;

		private Action<OrderEntryModel> saveAction;

		private readonly ICommand cancelCommand;

		private INativeWindow nativeWindow;

		[Bindable("orderType")]
		public OrderType OrderType
		{
			get
			{
				return this.selectedOrderType;
			}
			set
			{
				// ApplyOrderType runs only for a different value, and it runs before the field is
				// stored.
				if (!base.IsValueEquals<OrderType>(this.selectedOrderType, value, null))
				{
					base.ApplyOrderType(value);
				}
				// A false result from SetValue means nothing changed, so assigning the same type
				// again triggers no refresh.
				if (!base.SetValue<OrderType>(ref this.selectedOrderType, value, null, a.bm.쓀쒬()))
				{
					return;
				}
				else
				{
					// During population, PopulateSettings(OrderEntryModel) rebuilds the settings itself, so
					// running the change handler here would only repeat that work.
					if (base.IsPopulatingNow)
					{
						return;
					}
					this.OnOrderTypeChanged();
					return;
				}
			}
		}

		[Bindable("orderTypes")]
		private protected OrderType[] OrderTypes
		{
			get
			{
				return this.allowedOrderTypes;
			}
			set
			{
				base.SetValue<OrderType[]>(ref this.allowedOrderTypes, value, null, a.bm.쒇쒏());
			}
		}

		[Bindable("showSymbolLookup")]
		private bool ShowSymbolLookup
		{
			get
			{
				return this.showSymbolLookup;
			}
			set
			{
				base.SetValue<bool>(ref this.showSymbolLookup, value, null, a.bm.쒇쒥());
			}
		}

		[Bindable("isTradingEnabled")]
		private bool IsTradingEnabled
		{
			get
			{
				return this.isTradingEnabled;
			}
			set
			{
				base.SetValue<bool>(ref this.isTradingEnabled, value, null, a.bm.쒇쒀());
			}
		}

		[Bindable("saveAction")]
		public Action<OrderEntryModel> SaveAction
		{
			get
			{
				return this.saveAction;
			}
			set
			{
				base.SetValue<Action<OrderEntryModel>>(ref this.saveAction, value, null, a.bm.쒇쒍());
			}
		}

		[Bindable("cancelCommand")]
		private ICommand CancelCommand
		{
			get
			{
				return this.cancelCommand;
			}
		}

		/// <summary>
		/// The getter appends the symbol-lookup flag to the base list at sort index 1000. The
		/// setter reads it back under the same key and keeps the current value when that key is
		/// absent.
		/// </summary>
		public override IList<SettingItem> Settings
		{
			get
			{
				IList<SettingItem> settings = base.Settings;
				settings.Add(new SettingItemBoolean(a.bm.쓴쓫(), ShowSymbolLookup, 0)
				{
					Text = loc._(a.bm.쒇쑽(), null, a.bm.쒇쓈()),
					SortIndex = 1000
				});
				return settings;
			}
			set
			{
				base.Settings = value;
				ShowSymbolLookup = value.GetValueOrDefault<bool>(ShowSymbolLookup, new string[]
				{
					a.bm.쓴쓫()
				});
			}
		}

		internal INativeWindow Window
		{
			get
			{
				return this.nativeWindow;
			}
			set
			{
				this.nativeWindow = value;
			}
		}

		/// <summary>
		/// Symbol lookup starts enabled. The cancel command does nothing while no window is
		/// attached.
		/// </summary>
		protected RegularOrderEntryViewModel()
		{
			this.ShowSymbolLookup = true;
			this.cancelCommand = new BindingCommand(new Action<object>(this.CloseWindow), null);
		}

		/// <summary>
		/// OrderTypes is set before OrderType so that the bound list already holds the type being
		/// selected. RefreshAdditionalParameters is called explicitly because the OrderType setter
		/// skips OnOrderTypeChanged while population is in progress.
		/// </summary>
		private protected override void PopulateSettings(OrderEntryModel orderEntryModel)
		{
			base.PopulateSettings(orderEntryModel);
			this.OrderTypes = this.GetAllowedOrderTypes();
			this.OrderType = orderEntryModel.OrderParameters.OrderType;
			this.RefreshAdditionalParameters();
			// Saved values matter only when the model carries some. They are copied into a deep
			// copy of the freshly built items, so names the current type no longer defines are not
			// brought back. When nothing was built, the saved list itself is deep-copied.
			if (orderEntryModel.OrderParameters.AdditionalParameters.Any<SettingItem>())
			{
				IList<SettingItem> additionalParameters = this.AdditionalParameters;
				if (additionalParameters != null && additionalParameters.Any<SettingItem>())
				{
					List<SettingItem> source = Enumerable.ToList<SettingItem>(SettingItemExtensions.DeepCopy(this.AdditionalParameters));
					source.UpdateValues(orderEntryModel.OrderParameters.AdditionalParameters, false, Array.Empty<string>());
					this.AdditionalParameters = source;
				}
				else
				{
					this.AdditionalParameters = Enumerable.ToList<SettingItem>(SettingItemExtensions.DeepCopy(orderEntryModel.OrderParameters.AdditionalParameters));
				}
			}
			// In this class SubscribeMarketData only recomputes IsMultiBracketAllowed.
			this.SubscribeMarketData();
		}

		public override void OnTimerTick()
		{
			// The trading-enabled flag is recomputed on every tick, before the base tick handling
			// runs.
			this.IsTradingEnabled = this.CheckTradingEnabled();
			base.OnTimerTick();
		}

		public override OrderRequestParameters GetOrderParameters()
		{
			OrderRequestParameters orderRequestParameters = base.GetOrderParameters();
			// With no selected type the request carries a null type id.
			orderRequestParameters.OrderTypeId = ((this.OrderType != null) ? this.OrderType.Id : null);
			return orderRequestParameters;
		}

		internal override bool PlaceOrder(OrderRequestParameters orderRequestParameters, Action callback = null)
		{
			// With a save action set, the current model goes to that action and the window closes.
			// True is returned without sending an order, and the callback is not invoked.
			if (this.SaveAction != null)
			{
				this.SaveAction.InvokeSafely(new object[]
				{
					this.GetModel()
				});
				INativeWindow window = this.Window;
				if (window != null)
				{
					window.Close(0);
				}
				return true;
			}
			return base.PlaceOrder(orderRequestParameters, callback);
		}

		private protected override void SetSymbol()
		{
			// Order types are refreshed before the base symbol handling, because the new symbol
			// can permit a different set of types.
			this.RefreshOrderTypes();
			base.SetSymbol();
		}

		private protected override void SetAccount()
		{
			this.RefreshOrderTypes();
			base.SetAccount();
		}

		private protected override void UpdateDisplayQuantityInLots()
		{
			base.UpdateDisplayQuantityInLots();
			// Parameters are rebuilt because GetOrderSettings receives DisplayQuantityInLots in
			// its FormatSettings.
			this.RefreshAdditionalParameters();
		}

		private protected virtual void CloseWindow(object _)
		{
			INativeWindow window = this.Window;
			if (window == null)
			{
				return;
			}
			window.Close(0);
		}

		/// <summary>
		/// Selection order: the first allowed type whose Behavior equals the current type's,
		/// otherwise the first allowed type, otherwise null. For example, if the current type's
		/// behavior matches only the third allowed type, that third type is chosen. When the choice
		/// equals the current type, the setter would not fire, so the parameters are refreshed
		/// directly here.
		/// </summary>
		private protected virtual void RefreshOrderTypes()
		{
			OrderType[] array = this.GetAllowedOrderTypes();
			this.OrderTypes = array;
			OrderType orderType = null;
			if (this.OrderType != null)
			{
				// The null check is needed because HasSameBehavior dereferences this.OrderType.
				orderType = ((array != null) ? Enumerable.FirstOrDefault<OrderType>(array, new Func<OrderType, bool>(this.HasSameBehavior)) : null);
			}
			if (orderType == null)
			{
				orderType = ((array != null) ? Enumerable.FirstOrDefault<OrderType>(array) : null);
			}
			if (base.IsValueEquals<OrderType>(this.OrderType, orderType, null))
			{
				this.RefreshAdditionalParameters();
				return;
			}
			this.OrderType = orderType;
		}

		/// <summary>
		/// A null type yields an empty list. If GetOrderSettings throws, the exception is logged
		/// and an empty list is used, so the panel shows no extra parameters rather than failing.
		/// </summary>
		private protected virtual void RefreshAdditionalParameters()
		{
			if (this.OrderType == null)
			{
				this.AdditionalParameters = new List<SettingItem>();
				return;
			}
			OrderRequestParameters orderParameters = this.GetOrderParameters();
			IList<SettingItem> list = null;
			try
			{
				list = this.OrderType.GetOrderSettings(orderParameters, new FormatSettings
				{
					DisplayQuantityInLots = this.DisplayQuantityInLots
				});
			}
			catch (Exception exception)
			{
				Core.Instance.Loggers.Log(exception, null, (LoggingLevel)2, null);
			}
			this.ApplyAdditionalParameters((list != null) ? list : new List<SettingItem>());
		}

		/// <summary>
		/// Values the user already entered are carried by name into the new items before the list
		/// is replaced. The single name passed as an exclusion takes the new item's own value
		/// instead.
		/// </summary>
		private protected virtual void ApplyAdditionalParameters(IList<SettingItem> settings)
		{
			if (this.AdditionalParameters != null)
			{
				settings.UpdateValues(this.AdditionalParameters, false, new string[]
				{
					a.bm.쓣()
				});
			}
			this.AdditionalParameters = settings;
		}

		/// <summary>
		/// Brackets already entered are cleared when CheckBrackets rejects them for the new type.
		/// Stop-loss and take-profit lists are checked and cleared independently.
		/// </summary>
		private void OnOrderTypeChanged()
		{
			this.RefreshAdditionalParameters();
			this.SubscribeMarketData();
			if (this.StopLossItems != null && this.StopLossItems.Any<SlTpHolder>() && !this.CheckBrackets(this.Symbol, this.Account, this.OrderType, this.StopLossItems, a.bm.쓀쓹()))
			{
				this.StopLossItems = new List<SlTpHolder>();
			}
			if (this.TakeProfitItems != null && this.TakeProfitItems.Any<SlTpHolder>() && !this.CheckBrackets(this.Symbol, this.Account, this.OrderType, this.TakeProfitItems, a.bm.쓀쓪()))
			{
				this.TakeProfitItems = new List<SlTpHolder>();
			}
		}

		private protected override void SubscribeMarketData()
		{
			this.IsMultiBracketAllowed = this.CheckOrderType(this.Symbol, this.Account, this.OrderType);
		}

		private protected override bool CheckOrderType(Symbol symbol, Account account, OrderType orderType)
		{
			// A missing symbol, account or type, or any mismatch between their connection ids,
			// means not allowed.
			if (symbol == null || account == null || orderType == null || symbol.ConnectionId != account.ConnectionId || symbol.ConnectionId != orderType.ConnectionId)
			{
				return false;
			}
			try
			{
				// Any exception from the rules manager is swallowed and counts as not allowed.
				return Core.Instance.RulesManager.IsAllowed(a.bm.쓴쒒(), account, symbol, orderType).Status == TradingOperationStatus.Allowed;
			}
			catch
			{
			}
			return false;
		}

		private protected override OrderType GetDefaultOrderType()
		{
			return this.OrderType;
		}

		private bool CheckTradingEnabled()
		{
			// Trading needs a symbol, an account and a type. Connection ids must agree unless the
			// symbol type is 9. The final answer comes from the symbol's own check for this
			// account.
			if (this.Symbol == null || this.Account == null)
			{
				return false;
			}
			OrderType orderType = this.OrderType;
			if (orderType == null)
			{
				return false;
			}
			if (this.Symbol.SymbolType != (SymbolType)9 && (this.Symbol.ConnectionId != this.Account.ConnectionId || this.Symbol.ConnectionId != orderType.ConnectionId))
			{
				return false;
			}
			return this.Symbol.IsTradingAllowed(this.Account);
		}

		/// <summary>
		/// Returns null, not an empty array, when there is no symbol or the symbol gives no list.
		/// RefreshOrderTypes then selects null.
		/// </summary>
		private protected OrderType[] GetAllowedOrderTypes()
		{
			Symbol symbol = this.Symbol;
			if (symbol == null)
			{
				return null;
			}
			List<OrderType> alowedOrderTypes = symbol.GetAlowedOrderTypes(new OrderTypeUsage?((OrderTypeUsage)1));
			if (alowedOrderTypes == null)
			{
				return null;
			}
			return Enumerable.ToArray<OrderType>(Enumerable.Where<OrderType>(alowedOrderTypes, new Func<OrderType, bool>(this.IsOrderTypeAllowed)));
		}

		private protected override bool CheckBrackets(OrderRequestParameters orderRequestParameters, IList<SlTpHolder> items, string fieldName)
		{
			return this.CheckBrackets(orderRequestParameters.Symbol, orderRequestParameters.Account, orderRequestParameters.OrderType, items, fieldName);
		}

		private bool HasSameBehavior(OrderType x)
		{
			return x.Behavior == this.OrderType.Behavior;
		}

		private bool IsOrderTypeAllowed(OrderType orderType)
		{
			// With no account selected every type passes the filter; otherwise the rules manager
			// must report Allowed.
			return this.Account == null || Core.Instance.RulesManager.IsAllowed(a.bm.쒇쓛(), this.Account, this.Symbol, orderType).Status == TradingOperationStatus.Allowed;
		}
	}
}
