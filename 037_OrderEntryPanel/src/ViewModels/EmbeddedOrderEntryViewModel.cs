/*
 * Extends the order-entry view model with a fixed set of one-click trading buttons, a
 * quick-buttons control that edits one chosen order parameter, and view flags that are saved and
 * restored through Settings. The constructor wraps each private handler in a ButtonAction and
 * keeps all of them in buttonActions. That list then drives slim-mode propagation, enability
 * checks on every timer tick, per-action settings matched by Id, and command lookup in
 * ExecuteCommand. Order-placing handlers build request parameters, set type, side and price, merge
 * additional parameters and call PlaceOrder. Position and cancel handlers first ask for
 * confirmation and then run the platform operation on a background task. AdditionalParameters is
 * rebuilt from the symbol's Market, Limit and Stop order types whenever the symbol, account, slim
 * mode or parameter visibility changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using OrderEntryPanel.Business.ButtonActions;
using OrderEntryPanel.ViewControllers.QuickButtons;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Commands;
using TradingPlatform.BusinessLayer.DataBinding.Extensions;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.BusinessLayer.Utils.EqualityComparers;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.OrderEntry;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace OrderEntryPanel.ViewModels;

/// <summary>
/// Represents data-oriented model of Order Entry panel's user interface.
/// </summary>
public class EmbeddedOrderEntryViewModel : OrderEntryViewModel
{
	private const string DefaultQuickButtons = "1;2;5;10;x";

	private bool isSwitchSidesEnabled;

	private bool isSlimModeEnabled;

	private bool isNoLabelsEnabled;

	private bool isShowOrderParametersChecked;

	private string quickButtons;

	private int width;

	/// <summary>
	/// Holds -1 when no button is being executed; ExecuteCommand writes an index here and then
	/// restores -1 straight away.
	/// </summary>
	private int buttonIndexToExecute;

	/// <summary>
	/// Starts as true, so the risk value item is shown unless restored settings say otherwise.
	/// </summary>
	private bool isShowRiskValueChecked = true;

	/// <summary>
	/// Starts as true, so the risk percent item is shown unless restored settings say otherwise.
	/// </summary>
	private bool isShowRiskPercentChecked = true;

	private readonly global::OrderEntryPanel.Business.ButtonActions.ButtonAction buyAskAction;

	private readonly global::OrderEntryPanel.Business.ButtonActions.ButtonAction sellAskAction;

	private readonly global::OrderEntryPanel.Business.ButtonActions.ButtonAction buyBidAction;

	private readonly global::OrderEntryPanel.Business.ButtonActions.ButtonAction sellBidAction;

	private readonly global::OrderEntryPanel.Business.ButtonActions.ButtonAction buyMarketAction;

	private readonly global::OrderEntryPanel.Business.ButtonActions.ButtonAction sellMarketAction;

	private readonly global::OrderEntryPanel.Business.ButtonActions.ButtonAction flattenAction;

	private readonly global::OrderEntryPanel.Business.ButtonActions.ButtonAction closePositionsAction;

	private readonly global::OrderEntryPanel.Business.ButtonActions.ButtonAction reverseAction;

	private readonly global::OrderEntryPanel.Business.ButtonActions.ButtonAction reverseAndCancelAction;

	private readonly global::OrderEntryPanel.Business.ButtonActions.ButtonAction breakEvenAction;

	private readonly global::OrderEntryPanel.Business.ButtonActions.ButtonAction adjustSlTpAction;

	private readonly global::OrderEntryPanel.Business.ButtonActions.ButtonAction cancelAllOrdersAction;

	private readonly global::OrderEntryPanel.Business.ButtonActions.ButtonAction cancelBuyAction;

	private readonly global::OrderEntryPanel.Business.ButtonActions.ButtonAction cancelClosestBuyAction;

	private readonly global::OrderEntryPanel.Business.ButtonActions.ButtonAction cancelFurthestBuyAction;

	private readonly global::OrderEntryPanel.Business.ButtonActions.ButtonAction cancelSellAction;

	private readonly global::OrderEntryPanel.Business.ButtonActions.ButtonAction cancelClosestSellAction;

	private readonly global::OrderEntryPanel.Business.ButtonActions.ButtonAction cancelFurthestSellAction;

	private readonly global::OrderEntryPanel.Business.ButtonActions.ButtonAction cancelLimitsAction;

	private readonly global::OrderEntryPanel.Business.ButtonActions.ButtonAction cancelStopsAction;

	/// <summary>
	/// Holds every action created in the constructor, in creation order. Slim mode, enability
	/// checks, settings persistence and ExecuteCommand all reach the actions through this list, so
	/// an action left out of it is invisible to all of them.
	/// </summary>
	private readonly List<global::OrderEntryPanel.Business.ButtonActions.ButtonAction> buttonActions;

	/// <summary>
	/// Refreshed on every timer tick from the current symbol and account; it is null until the
	/// first tick.
	/// </summary>
	private AllowedTradingOperationsResult allowedOperations;

	private bool isShowCommentChecked;

	/// <summary>
	/// Created once in the constructor and inserted into every new AdditionalParameters list by
	/// that property's setter; QuickButtons and Width keep its value and width in step.
	/// </summary>
	private readonly SettingItemQuickButtons quickButtonsSettingItem;

	/// <summary>
	/// Looked up by name after each SetAdditionalParameters, so it always points at the item in the
	/// current list, or null when that list has none.
	/// </summary>
	private SettingItem commentSettingItem;

	/// <summary>
	/// Compared against values returned by a.bm calls in OnQuickButtonPressed to decide which
	/// setting a quick button edits.
	/// </summary>
	private string quickButtonsMode;

	/// <summary>
	/// Gets or sets additional order parameters.
	/// </summary>
	[Bindable("additionalParameters")]
	public override IList<SettingItem> AdditionalParameters
	{
		get
		{
			return base.AdditionalParameters;
		}
		set
		{
			// A null list is passed straight to the base without any adjustment.
			if (value != null)
			{
				// Any item named "Quantity" is removed before the list is stored, so that name
				// never appears among the panel's additional parameters.
				SettingItem itemByName = value.GetItemByName("Quantity");
				if (itemByName != null)
				{
					value.Remove(itemByName);
				}
				if (quickButtonsSettingItem != null)
				{
					// The quick-buttons item is added only when the list contains the item named
					// by a.bm.쒢(). It gets that item's SortIndex plus one so it sorts directly
					// after it; for example, an anchor with SortIndex 3 puts the quick buttons at
					// 4.
					SettingItem itemByName2 = value.GetItemByName(a.bm.쒢());
					if (itemByName2 != null)
					{
						quickButtonsSettingItem.SortIndex = itemByName2.SortIndex + 1;
						value.Add(quickButtonsSettingItem);
					}
				}
			}
			// The base receives the adjusted list, so what callers read back can differ from what
			// they assigned.
			base.AdditionalParameters = value;
		}
	}

	/// <summary>
	/// Gets or sets whether switch sides operation is available.
	/// </summary>
	[Bindable("isSwitchSidesEnabled")]
	public bool IsSwitchSidesEnabled
	{
		get
		{
			return isSwitchSidesEnabled;
		}
		set
		{
			SetValue(ref isSwitchSidesEnabled, value, null, "isSwitchSidesEnabled");
		}
	}

	/// <summary>
	/// Gets or sets whether slim mode is enabled.
	/// </summary>
	[Bindable("isSlimModeEnabled")]
	public bool IsSlimModeEnabled
	{
		get
		{
			return isSlimModeEnabled;
		}
		set
		{
			// SetValue returns false when the value is unchanged; in that case nothing is
			// propagated and no rebuild happens.
			if (!SetValue(ref isSlimModeEnabled, value, null, "isSlimModeEnabled"))
			{
				return;
			}
			foreach (global::OrderEntryPanel.Business.ButtonActions.ButtonAction item in buttonActions)
			{
				// Every action receives the new flag so its own presentation follows the panel.
				item.IsSlimModeEnabled = IsSlimModeEnabled;
			}
			// A rebuild is needed because CreateOrderSettings chooses TimeInForce labels by slim
			// mode: short enum names when it is on, descriptions when it is off.
			RefreshAdditionalParameters();
		}
	}

	/// <summary>
	/// Gets or sets whether labels are disabled.
	/// </summary>
	[Bindable("isNoLabelsEnabled")]
	public bool IsNoLabelsEnabled
	{
		get
		{
			return isNoLabelsEnabled;
		}
		set
		{
			SetValue(ref isNoLabelsEnabled, value, null, "isNoLabelsEnabled");
		}
	}

	/// <summary>
	/// Gets or sets whether order parameters are shown.
	/// </summary>
	[Bindable("isShowOrderParametersEnabled")]
	private bool IsShowOrderParametersChecked
	{
		get
		{
			return isShowOrderParametersChecked;
		}
		set
		{
			// Rebuilding with forceSet carries the current values over while the visibility filter
			// in CreateOrderSettings adds or drops items.
			if (SetValue(ref isShowOrderParametersChecked, value, null, "isShowOrderParametersEnabled"))
			{
				UpdateAdditionalParameters(forceSet: true);
			}
		}
	}

	/// <summary>
	/// Gets or sets quick buttons info.
	/// </summary>
	[Bindable("quickButtons")]
	public string QuickButtons
	{
		get
		{
			return quickButtons;
		}
		set
		{
			// The null check covers the moment before the constructor creates the settings item;
			// after that, each change is mirrored into the quick-buttons control.
			if (SetValue(ref quickButtons, value, null, "quickButtons") && quickButtonsSettingItem != null)
			{
				quickButtonsSettingItem.Value = QuickButtons;
			}
		}
	}

	/// <summary>
	/// Gets or sets panel width.
	/// </summary>
	[Bindable("width")]
	public int Width
	{
		get
		{
			return width;
		}
		set
		{
			if (SetValue(ref width, value, null, "width") && quickButtonsSettingItem != null)
			{
				// The control is kept ten units narrower than the panel; for example, a width of
				// 300 gives the quick-buttons item 290.
				quickButtonsSettingItem.Width = Width - 10;
			}
		}
	}

	/// <summary>
	/// Gets <see cref="T:OrderEntryPanel.Business.ButtonActions.ButtonAction" /> command container for Buy Ask operation.
	/// </summary>
	public global::OrderEntryPanel.Business.ButtonActions.ButtonAction BuyAskAction => buyAskAction;

	/// <summary>
	/// Gets <see cref="T:OrderEntryPanel.Business.ButtonActions.ButtonAction" /> command container for Sell Ask operation.
	/// </summary>
	public global::OrderEntryPanel.Business.ButtonActions.ButtonAction SellAskAction => sellAskAction;

	/// <summary>
	/// Gets <see cref="T:OrderEntryPanel.Business.ButtonActions.ButtonAction" /> command container for Buy Bid operation.
	/// </summary>
	public global::OrderEntryPanel.Business.ButtonActions.ButtonAction BuyBidAction => buyBidAction;

	/// <summary>
	/// Gets <see cref="T:OrderEntryPanel.Business.ButtonActions.ButtonAction" /> command container for Sell Bid operation.
	/// </summary>
	public global::OrderEntryPanel.Business.ButtonActions.ButtonAction SellBidAction => sellBidAction;

	/// <summary>
	/// Gets <see cref="T:OrderEntryPanel.Business.ButtonActions.ButtonAction" /> command container for Buy Market operation.
	/// </summary>
	public global::OrderEntryPanel.Business.ButtonActions.ButtonAction BuyMarketAction => buyMarketAction;

	/// <summary>
	/// Gets <see cref="T:OrderEntryPanel.Business.ButtonActions.ButtonAction" /> command container for Sell Market operation.
	/// </summary>
	public global::OrderEntryPanel.Business.ButtonActions.ButtonAction SellMarketAction => sellMarketAction;

	/// <summary>
	/// Gets <see cref="T:OrderEntryPanel.Business.ButtonActions.ButtonAction" /> command container for "Flatten" operation.
	/// </summary>
	public global::OrderEntryPanel.Business.ButtonActions.ButtonAction FlattenAction => flattenAction;

	/// <summary>
	/// Gets <see cref="T:OrderEntryPanel.Business.ButtonActions.ButtonAction" /> command container for "Close Positions" operation.
	/// </summary>
	public global::OrderEntryPanel.Business.ButtonActions.ButtonAction ClosePositionsAction => closePositionsAction;

	/// <summary>
	/// Gets <see cref="T:OrderEntryPanel.Business.ButtonActions.ButtonAction" /> command container for "Reverse" operation.
	/// </summary>
	public global::OrderEntryPanel.Business.ButtonActions.ButtonAction ReverseAction => reverseAction;

	/// <summary>
	/// Gets <see cref="T:OrderEntryPanel.Business.ButtonActions.ButtonAction" /> command container for "Reverse and Cancel Orders" operation.
	/// </summary>
	public global::OrderEntryPanel.Business.ButtonActions.ButtonAction ReverseAndCancelAction => reverseAndCancelAction;

	/// <summary>
	/// Gets <see cref="T:OrderEntryPanel.Business.ButtonActions.ButtonAction" /> command container for "Move SL To BE" operation.
	/// </summary>
	public global::OrderEntryPanel.Business.ButtonActions.ButtonAction BreakEventAction => breakEvenAction;

	/// <summary>
	/// Gets <see cref="T:OrderEntryPanel.Business.ButtonActions.ButtonAction" /> command container for "Adjust SLTP" operation.
	/// </summary>
	public global::OrderEntryPanel.Business.ButtonActions.ButtonAction AdjustSlTpAction => adjustSlTpAction;

	/// <summary>
	/// Gets <see cref="T:OrderEntryPanel.Business.ButtonActions.ButtonAction" /> command container for "Cancel All Orders" operation.
	/// </summary>
	public global::OrderEntryPanel.Business.ButtonActions.ButtonAction CancelAllOrdersAction => cancelAllOrdersAction;

	/// <summary>
	/// Gets <see cref="T:OrderEntryPanel.Business.ButtonActions.ButtonAction" /> command container for "Cancel Buy Orders" operation.
	/// </summary>
	public global::OrderEntryPanel.Business.ButtonActions.ButtonAction CancelBuyAction => cancelBuyAction;

	/// <summary>
	/// Gets <see cref="T:OrderEntryPanel.Business.ButtonActions.ButtonAction" /> command container for "Cancel Closest Buy Order" operation.
	/// </summary>
	public global::OrderEntryPanel.Business.ButtonActions.ButtonAction CancelClosestBuyAction => cancelClosestBuyAction;

	/// <summary>
	/// Gets <see cref="T:OrderEntryPanel.Business.ButtonActions.ButtonAction" /> command container for "Cancel Furthest Buy Order" operation.
	/// </summary>
	public global::OrderEntryPanel.Business.ButtonActions.ButtonAction CancelFurthestBuyAction => cancelFurthestBuyAction;

	/// <summary>
	/// Gets <see cref="T:OrderEntryPanel.Business.ButtonActions.ButtonAction" /> command container for "Cancel Sell Orders" operation.
	/// </summary>
	public global::OrderEntryPanel.Business.ButtonActions.ButtonAction CancelSellAction => cancelSellAction;

	/// <summary>
	/// Gets <see cref="T:OrderEntryPanel.Business.ButtonActions.ButtonAction" /> command container for "Cancel Closest Sell Order" operation.
	/// </summary>
	public global::OrderEntryPanel.Business.ButtonActions.ButtonAction CancelClosestSellAction => cancelClosestSellAction;

	/// <summary>
	/// Gets <see cref="T:OrderEntryPanel.Business.ButtonActions.ButtonAction" /> command container for "Cancel Furthest Sell Order" operation.
	/// </summary>
	public global::OrderEntryPanel.Business.ButtonActions.ButtonAction CancelFurthestSellAction => cancelFurthestSellAction;

	/// <summary>
	/// Gets <see cref="T:OrderEntryPanel.Business.ButtonActions.ButtonAction" /> command container for "Cancel Limit Orders" operation.
	/// </summary>
	public global::OrderEntryPanel.Business.ButtonActions.ButtonAction CancelLimitsAction => cancelLimitsAction;

	/// <summary>
	/// Gets <see cref="T:OrderEntryPanel.Business.ButtonActions.ButtonAction" /> command container for "Cancel Stop Orders" operation.
	/// </summary>
	public global::OrderEntryPanel.Business.ButtonActions.ButtonAction CancelStopsAction => cancelStopsAction;

	/// <summary>
	/// Gets or sets panel settings.
	/// </summary>
	public override IList<SettingItem> Settings
	{
		get
		{
			// Starts from the base settings and appends this panel's flags; SortIndex fixes their
			// display order regardless of the order they are added in.
			IList<SettingItem> list = base.Settings;
			list.Add(new SettingItemBoolean("switchSides", IsSwitchSidesEnabled, 0)
			{
				Text = loc._("Switch sides"),
				SortIndex = 10
			});
			list.Add(new SettingItemBoolean("isSlimModeEnabled", IsSlimModeEnabled, 0)
			{
				Text = loc._("Slim mode"),
				SortIndex = 20
			});
			list.Add(new SettingItemBoolean("isNoLabelsEnabled", IsNoLabelsEnabled, 0)
			{
				Text = loc._("No labels"),
				SortIndex = 30
			});
			list.Add(new SettingItemBoolean("isShowOrderParametersEnabled", IsShowOrderParametersChecked, 0)
			{
				Text = loc._("Show order parameters"),
				SortIndex = 40
			});
			// The visibility relation shows this option only while isShowOrderParametersEnabled is
			// true; the two risk options below use the same rule.
			list.Add(new SettingItemBoolean("isShowCommentEnabled", IsShowCommentChecked, 0)
			{
				Text = loc._("Show comment"),
				SortIndex = 43,
				Relation = new SettingItemRelationVisibility("isShowOrderParametersEnabled", true)
			});
			list.Add(new SettingItemBoolean("isShowRiskEnabled", IsShowRiskValueChecked, 0)
			{
				Text = loc._("Show risk"),
				SortIndex = 44,
				Relation = new SettingItemRelationVisibility("isShowOrderParametersEnabled", true)
			});
			list.Add(new SettingItemBoolean("isShowRiskPercentEnabled", isShowRiskPercentChecked, 0)
			{
				Text = loc._("Show risk percent"),
				SortIndex = 44,
				Relation = new SettingItemRelationVisibility("isShowOrderParametersEnabled", true)
			});
			// The base item, when present, is moved to 45, which places it after the risk options
			// at 44 and before the quick-buttons text at 50.
			SettingItem itemByName = list.GetItemByName("enlargeClosePositionButton");
			if (itemByName != null)
			{
				itemByName.SortIndex = 45;
			}
			list.Add(new SettingItemTextArea("quickButtons", QuickButtons, 0)
			{
				Text = loc._("Quantity quick buttons"),
				SortIndex = 50
			});
			// Each of the three options uses a value returned by an a.bm call, both as its text
			// key and as its stored value; OnQuickButtonPressed compares QuickButtonsMode against
			// the same calls.
			list.Add(new SettingItemSelectorLocalized("quickButtonsMode", QuickButtonsMode, new List<SelectItem>
			{
				new SelectItem(loc._(a.bm.쒢()), a.bm.쒢()),
				new SelectItem(loc._(a.bm.쓀쒋()), a.bm.쓀쒋()),
				new SelectItem(loc._(a.bm.쓀쒆()), a.bm.쓀쒆())
			}, 0)
			{
				Text = loc._("Quick buttons mode"),
				SortIndex = 55
			});
			// Each action's settings go into a nested group named by the action's Id, which is how
			// the setter below matches them back to the action.
			list.Add(new SettingItemGroup("buttonActions", buttonActions.Select((global::OrderEntryPanel.Business.ButtonActions.ButtonAction action) => (SettingItem)new SettingItemGroup(action.Id, action.Settings, 0)).ToList(), 0));
			return list;
		}
		set
		{
			// Base settings are applied first; each assignment below then runs its property setter
			// with its side effects, such as rebuilding parameters or refreshing risk visibility.
			base.Settings = value;
			// GetValueOrDefault keeps the current value when a key is missing, so a partial
			// settings list only changes the keys it contains.
			IsSwitchSidesEnabled = value.GetValueOrDefault(IsSwitchSidesEnabled, "switchSides");
			IsSlimModeEnabled = value.GetValueOrDefault(IsSlimModeEnabled, "isSlimModeEnabled");
			IsNoLabelsEnabled = value.GetValueOrDefault(IsNoLabelsEnabled, "isNoLabelsEnabled");
			IsShowOrderParametersChecked = value.GetValueOrDefault(IsShowOrderParametersChecked, "isShowOrderParametersEnabled");
			IsShowCommentChecked = value.GetValueOrDefault(IsShowCommentChecked, "isShowCommentEnabled");
			IsShowRiskValueChecked = value.GetValueOrDefault(isShowRiskValueChecked, "isShowRiskEnabled");
			IsShowRiskPercentChecked = value.GetValueOrDefault(isShowRiskPercentChecked, "isShowRiskPercentEnabled");
			QuickButtons = value.GetValueOrDefault(QuickButtons, "quickButtons");
			QuickButtonsMode = value.GetValueOrDefault(QuickButtonsMode, "quickButtonsMode");
			// With no buttonActions group the method returns here, but the flags applied above
			// stay in effect.
			IList<SettingItem> list = (value.GetItemByName("buttonActions")?.Value as IList<SettingItem>);
			if (list == null)
			{
				return;
			}
			foreach (SettingItem buttonActionSetting in list)
			{
				// Groups are matched to actions by Id; a group with an unknown name, or one whose
				// value is not a settings list, is skipped.
				global::OrderEntryPanel.Business.ButtonActions.ButtonAction buttonAction = buttonActions.Find((global::OrderEntryPanel.Business.ButtonActions.ButtonAction b) => b.Id == buttonActionSetting.Name);
				if (buttonAction != null && buttonActionSetting.Value is IList<SettingItem> settings)
				{
					buttonAction.Settings = settings;
				}
			}
		}
	}

	/// <summary>
	/// True when the symbol nets into one position. Otherwise the account's netting type decides,
	/// and a null account gives false.
	/// </summary>
	private bool IsOnePosition
	{
		get
		{
			Symbol symbol = Symbol;
			if (symbol == null || symbol.NettingType != NettingType.OnePosition)
			{
				Account account = Account;
				if (account == null)
				{
					return false;
				}
				return account.NettingType == NettingType.OnePosition;
			}
			return true;
		}
	}

	/// <summary>
	/// Only OnTimerTick writes this in the shown code, so it holds the result of the most recent
	/// tick.
	/// </summary>
	internal AllowedTradingOperationsResult AllowedOperations
	{
		get
		{
			return allowedOperations;
		}
		private set
		{
			allowedOperations = value;
		}
	}

	/// <summary>
	/// Gets panel instance quantity.
	/// </summary>
	internal double Quantity
	{
		get
		{
			// Reads and writes the item named by a.bm.쒢() in AdditionalParameters;
			// CopyQuantityFromPosition uses the setter to copy a position's size into the panel.
			return AdditionalParameters.GetValue<double>(a.bm.쒢());
		}
		set
		{
			AdditionalParameters.UpdateItemValue(a.bm.쒢(), value);
		}
	}

	/// <summary>
	/// Gets or sets whether <see cref="P:OrderEntryPanel.ViewModels.EmbeddedOrderEntryViewModel.AdditionalParameters" /> should display comments.
	/// </summary>
	private bool IsShowCommentChecked
	{
		get
		{
			return isShowCommentChecked;
		}
		set
		{
			// The field is set directly rather than through SetValue, so visibility is reapplied
			// on every assignment, even when the value is unchanged.
			isShowCommentChecked = value;
			UpdateCommentVisibility();
		}
	}

	private bool IsShowRiskValueChecked
	{
		get
		{
			return isShowRiskValueChecked;
		}
		set
		{
			// Each assignment recomputes risk item visibility and balance values through
			// UpdateSLTPValues.
			isShowRiskValueChecked = value;
			UpdateSLTPValues();
		}
	}

	private bool IsShowRiskPercentChecked
	{
		get
		{
			return isShowRiskPercentChecked;
		}
		set
		{
			isShowRiskPercentChecked = value;
			UpdateSLTPValues();
		}
	}

	/// <summary>
	/// Gets quick buttons mode.
	/// </summary>
	public string QuickButtonsMode
	{
		get
		{
			return quickButtonsMode;
		}
		private set
		{
			quickButtonsMode = value;
		}
	}

	/// <summary>
	/// Gets button index to execute.
	/// </summary>
	[Bindable("index")]
	private int ButtonIndexToExecute
	{
		get
		{
			return buttonIndexToExecute;
		}
		set
		{
			// Because ExecuteCommand resets this to -1 after each press, pressing the same index
			// twice still produces two value changes.
			SetValue(ref buttonIndexToExecute, value, null, "executeButton");
		}
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="T:OrderEntryPanel.ViewModels.EmbeddedOrderEntryViewModel" /> class.
	/// </summary>
	public EmbeddedOrderEntryViewModel()
	{
		// At this point quickButtonsSettingItem is still null, so the rebuild triggered here skips
		// inserting the quick-buttons item; later rebuilds add it.
		IsShowOrderParametersChecked = true;
		buttonActions = new List<global::OrderEntryPanel.Business.ButtonActions.ButtonAction>();
		// Each action wraps one private handler and is also exposed through its own property; the
		// same pattern repeats for every action below.
		global::OrderEntryPanel.Business.ButtonActions.BuyAskButtonAction buyAskButtonAction = new global::OrderEntryPanel.Business.ButtonActions.BuyAskButtonAction(BuyAsk);
		buyAskAction = buyAskButtonAction;
		buttonActions.Add(buyAskButtonAction);
		global::OrderEntryPanel.Business.ButtonActions.SellAskButtonAction sellAskButtonAction = new global::OrderEntryPanel.Business.ButtonActions.SellAskButtonAction(SellAsk);
		sellAskAction = sellAskButtonAction;
		buttonActions.Add(sellAskButtonAction);
		global::OrderEntryPanel.Business.ButtonActions.BuyBidButtonAction buyBidButtonAction = new global::OrderEntryPanel.Business.ButtonActions.BuyBidButtonAction(BuyBid);
		buyBidAction = buyBidButtonAction;
		buttonActions.Add(buyBidButtonAction);
		global::OrderEntryPanel.Business.ButtonActions.SellBidButtonAction sellBidButtonAction = new global::OrderEntryPanel.Business.ButtonActions.SellBidButtonAction(SellBid);
		sellBidAction = sellBidButtonAction;
		buttonActions.Add(sellBidButtonAction);
		global::OrderEntryPanel.Business.ButtonActions.BuyMarketButtonAction buyMarketButtonAction = new global::OrderEntryPanel.Business.ButtonActions.BuyMarketButtonAction(BuyMarket);
		buyMarketAction = buyMarketButtonAction;
		buttonActions.Add(buyMarketButtonAction);
		global::OrderEntryPanel.Business.ButtonActions.SellMarketButtonAction sellMarketButtonAction = new global::OrderEntryPanel.Business.ButtonActions.SellMarketButtonAction(SellMarket);
		sellMarketAction = sellMarketButtonAction;
		buttonActions.Add(sellMarketButtonAction);
		global::OrderEntryPanel.Business.ButtonActions.FlattenButtonAction flattenButtonAction = new global::OrderEntryPanel.Business.ButtonActions.FlattenButtonAction(Flatten);
		flattenAction = flattenButtonAction;
		buttonActions.Add(flattenButtonAction);
		global::OrderEntryPanel.Business.ButtonActions.ClosePositionsButtonAction closePositionsButtonAction = new global::OrderEntryPanel.Business.ButtonActions.ClosePositionsButtonAction(ClosePositions);
		closePositionsAction = closePositionsButtonAction;
		buttonActions.Add(closePositionsButtonAction);
		global::OrderEntryPanel.Business.ButtonActions.ReverseButtonAction reverseButtonAction = new global::OrderEntryPanel.Business.ButtonActions.ReverseButtonAction(Reverse);
		reverseAction = reverseButtonAction;
		buttonActions.Add(reverseButtonAction);
		global::OrderEntryPanel.Business.ButtonActions.ReverseAndCancelButtonAction reverseAndCancelButtonAction = new global::OrderEntryPanel.Business.ButtonActions.ReverseAndCancelButtonAction(ReverseAndCancel);
		reverseAndCancelAction = reverseAndCancelButtonAction;
		buttonActions.Add(reverseAndCancelButtonAction);
		global::OrderEntryPanel.Business.ButtonActions.BreakEvenButtonAction breakEvenButtonAction = new global::OrderEntryPanel.Business.ButtonActions.BreakEvenButtonAction(BreakEven);
		breakEvenAction = breakEvenButtonAction;
		buttonActions.Add(breakEvenButtonAction);
		global::OrderEntryPanel.Business.ButtonActions.AdjustSlTpButtonAction adjustSlTpButtonAction = new global::OrderEntryPanel.Business.ButtonActions.AdjustSlTpButtonAction(AdjustSlTp);
		adjustSlTpAction = adjustSlTpButtonAction;
		buttonActions.Add(adjustSlTpButtonAction);
		global::OrderEntryPanel.Business.ButtonActions.CancelAllOrdersButtonAction cancelAllOrdersButtonAction = new global::OrderEntryPanel.Business.ButtonActions.CancelAllOrdersButtonAction(CancelAllOrders);
		cancelAllOrdersAction = cancelAllOrdersButtonAction;
		buttonActions.Add(cancelAllOrdersButtonAction);
		global::OrderEntryPanel.Business.ButtonActions.CancelBuyButtonAction cancelBuyButtonAction = new global::OrderEntryPanel.Business.ButtonActions.CancelBuyButtonAction(CancelBuyOrders);
		cancelBuyAction = cancelBuyButtonAction;
		buttonActions.Add(cancelBuyButtonAction);
		global::OrderEntryPanel.Business.ButtonActions.CancelClosestBuyButtonAction cancelClosestBuyButtonAction = new global::OrderEntryPanel.Business.ButtonActions.CancelClosestBuyButtonAction(CancelClosestBuyOrder);
		cancelClosestBuyAction = cancelClosestBuyButtonAction;
		buttonActions.Add(cancelClosestBuyButtonAction);
		global::OrderEntryPanel.Business.ButtonActions.CancelFurthestBuyButtonAction cancelFurthestBuyButtonAction = new global::OrderEntryPanel.Business.ButtonActions.CancelFurthestBuyButtonAction(CancelFurthestBuyOrder);
		cancelFurthestBuyAction = cancelFurthestBuyButtonAction;
		buttonActions.Add(cancelFurthestBuyButtonAction);
		global::OrderEntryPanel.Business.ButtonActions.CancelSellButtonAction cancelSellButtonAction = new global::OrderEntryPanel.Business.ButtonActions.CancelSellButtonAction(CancelSellOrders);
		cancelSellAction = cancelSellButtonAction;
		buttonActions.Add(cancelSellButtonAction);
		global::OrderEntryPanel.Business.ButtonActions.CancelClosestSellButtonAction cancelClosestSellButtonAction = new global::OrderEntryPanel.Business.ButtonActions.CancelClosestSellButtonAction(CancelClosestSellOrder);
		cancelClosestSellAction = cancelClosestSellButtonAction;
		buttonActions.Add(cancelClosestSellButtonAction);
		global::OrderEntryPanel.Business.ButtonActions.CancelFurthestSellButtonAction cancelFurthestSellButtonAction = new global::OrderEntryPanel.Business.ButtonActions.CancelFurthestSellButtonAction(CancelFurthestSellOrder);
		cancelFurthestSellAction = cancelFurthestSellButtonAction;
		buttonActions.Add(cancelFurthestSellButtonAction);
		global::OrderEntryPanel.Business.ButtonActions.CancelLimitsButtonAction cancelLimitsButtonAction = new global::OrderEntryPanel.Business.ButtonActions.CancelLimitsButtonAction(CancelLimitOrders);
		cancelLimitsAction = cancelLimitsButtonAction;
		buttonActions.Add(cancelLimitsButtonAction);
		global::OrderEntryPanel.Business.ButtonActions.CancelStopsButtonAction cancelStopsButtonAction = new global::OrderEntryPanel.Business.ButtonActions.CancelStopsButtonAction(CancelStopOrders);
		cancelStopsAction = cancelStopsButtonAction;
		buttonActions.Add(cancelStopsButtonAction);
		// Presses on the quick-buttons control are routed to OnQuickButtonPressed through this
		// command.
		quickButtonsSettingItem = new SettingItemQuickButtons(QuickButtons, 0)
		{
			Command = new BindingCommand(OnQuickButtonPressed)
		};
		// This runs after the settings item exists, so the QuickButtons setter also copies the
		// value into that item.
		QuickButtons = a.bm.쓴쑿();
		ButtonIndexToExecute = -1;
		// The default mode is the one OnQuickButtonPressed maps to quantitySetting.
		QuickButtonsMode = a.bm.쒢();
	}

	private protected override void PopulateSettings(TradingPlatform.PresentationLayer.Plugins.OrderEntry.OrderEntryModel model)
	{
		// The order of steps matters: parameters are rebuilt for the new model, market data flags
		// are refreshed, and only then are stored values laid over them.
		base.PopulateSettings(model);
		UpdateAdditionalParameters(forceSet: true);
		SubscribeMarketData();
		if (model.OrderParameters.AdditionalParameters.Any())
		{
			// Stored values are applied to a deep copy, and the copy is then assigned, so the
			// AdditionalParameters setter runs again on the whole list.
			List<SettingItem> list = AdditionalParameters.DeepCopy().ToList();
			list.UpdateValues(model.OrderParameters.AdditionalParameters);
			AdditionalParameters = list;
		}
	}

	internal override void ApplyTemplate(OrderEntryTemplate parameters)
	{
		base.ApplyTemplate(parameters);
		// Only a null value keeps the current buttons; an empty string from the template is
		// applied as is.
		if (parameters.QuantityQuickButtons != null)
		{
			QuickButtons = parameters.QuantityQuickButtons;
		}
		// An empty or null mode in the template leaves the current mode unchanged.
		if (!string.IsNullOrEmpty(parameters.QuickButtonsMode))
		{
			QuickButtonsMode = parameters.QuickButtonsMode;
		}
	}

	/// <summary>
	/// Executes command.
	/// </summary>
	/// <remarks>
	/// Arg may be an int button index or a ButtonAction.Id string.
	/// </remarks>
	public void ExecuteCommand(object arg)
	{
		if (!(arg is string commandId))
		{
			// An int argument triggers a button by index, and any argument that is neither string
			// nor int is ignored.
			if (arg is int buttonId)
			{
				ButtonIndexToExecute = buttonId;
				ButtonIndexToExecute = -1;
			}
			return;
		}
		// "closePosition" does not trade; it copies the position quantity into the panel.
		if (commandId == "closePosition")
		{
			CopyQuantityFromPosition();
			return;
		}
		global::OrderEntryPanel.Business.ButtonActions.ButtonAction buttonAction = buttonActions.Find((global::OrderEntryPanel.Business.ButtonActions.ButtonAction b) => b.Id == commandId);
		// An unknown Id is ignored, and while trading is locked no action runs.
		if (buttonAction != null && !IsTradingLocked)
		{
			buttonAction.TryExecuteCommand(null);
		}
	}

	/// <summary>
	/// Occurs every N milliseconds.
	/// </summary>
	public override void OnTimerTick()
	{
		base.OnTimerTick();
		// Allowed operations are refreshed first because the enability checks and the visibility
		// lines below depend on them.
		AllowedOperations = TradingOperationsProcessor.GetAllowedOperationsFor(Symbol, Account);
		foreach (global::OrderEntryPanel.Business.ButtonActions.ButtonAction item in buttonActions)
		{
			item.CheckEnability(this);
		}
		// These assignments run after CheckEnability, so for break-even the Enabled value from
		// AllowedOperations replaces whatever the action's own check set.
		ReverseAction.Visible = AllowedOperations.AllowReversePosition;
		BreakEventAction.Visible = AllowedOperations.AllowBreakEven;
		BreakEventAction.Enabled = AllowedOperations.EnableBreakEven;
	}

	private protected override void SetSymbol()
	{
		base.SetSymbol();
		// Values from the previous parameters are carried over only when a default template
		// exists; otherwise the new symbol's defaults are used.
		UpdateAdditionalParameters(OrderEntryViewModel.IsDefaultTemplateExists);
	}

	private void RefreshAdditionalParameters()
	{
		UpdateAdditionalParameters(forceSet: true);
	}

	private protected override void SetAccount()
	{
		base.SetAccount();
		// A new account always gets fresh parameter values without carrying the old ones over.
		UpdateAdditionalParameters(forceSet: false);
	}

	private protected override void SetAdditionalParameters()
	{
		base.SetAdditionalParameters();
		// The comment item is looked up by name each time the list changes; if it is missing, the
		// visibility update below does nothing.
		commentSettingItem = AdditionalParameters?.GetItemByName("m_trader_custom_comment");
		UpdateCommentVisibility();
	}

	private protected override void SubscribeMarketData()
	{
		// Only multi-bracket permission is computed here; no order type is passed because
		// CheckOrderType ignores it.
		IsMultiBracketAllowed = CheckOrderType(Symbol, Account, null);
	}

	private protected override bool CheckOrderType(Symbol symbol, Account account, OrderType orderType)
	{
		// A missing symbol or account, or a pair on different connections, gives false without
		// asking the rules manager.
		if (symbol == null || account == null || symbol.ConnectionId != account.ConnectionId)
		{
			return false;
		}
		try
		{
			// Any exception thrown by the rules check is swallowed and treated as not allowed.
			return Core.Instance.RulesManager.IsAllowed("PlaceMultiBracketOrderRequestRule", account, symbol).Status == TradingOperationStatus.Success;
		}
		catch
		{
		}
		return false;
	}

	private void OnQuickButtonPressed(object parameter)
	{
		// Parameters that are not a ValueQuickButton are ignored.
		if (parameter is ValueQuickButton buttonPressedEventArgs)
		{
			SettingItem settingItem;
			// The target setting depends on the mode: each of the three a.bm values maps to its
			// own setting, and an unknown mode falls back to quantity.
			if (QuickButtonsMode == a.bm.쒢())
			{
				settingItem = quantitySetting;
			}
			else if (QuickButtonsMode == a.bm.쓀쒋())
			{
				settingItem = slTypeSetting;
			}
			else if (QuickButtonsMode == a.bm.쓀쒆())
			{
				settingItem = tPTypeSetting;
			}
			else
			{
				settingItem = quantitySetting;
			}
			// When the selected SL or TP setting is null, quantity is edited instead; with no
			// quantity setting either, the press does nothing.
			settingItem ??= quantitySetting;
			if (settingItem == null)
			{
				return;
			}
			object obj;
			// In this mode the value is held as an unsigned step count, and SetValue, Add and
			// Deduct scale the button value by 100. For example, SetValue 5 gives 500, and Add 2
			// on 300 gives 500.
			if (QuickButtonsMode == a.bm.쓀쒆())
			{
				try
				{
					switch (buttonPressedEventArgs.Operation)
					{
					case QuickButtonOperation.SetValue:
						// Checked arithmetic means a negative button value or a result too large
						// for ulong throws OverflowException, which the catch below turns into a
						// bound.
						obj = checked((ulong)buttonPressedEventArgs.Value * 100uL);
						break;
					case QuickButtonOperation.Clear:
						obj = 0uL;
						break;
					case QuickButtonOperation.Add:
						obj = checked((ulong)settingItem.Value + (ulong)buttonPressedEventArgs.Value * 100uL);
						break;
					case QuickButtonOperation.Deduct:
						obj = checked((ulong)settingItem.Value - (ulong)buttonPressedEventArgs.Value * 100uL);
						break;
					case QuickButtonOperation.Multiply:
						// Multiply and Divide use the button value as given, without the ×100
						// scaling; for example, 300 × 2 gives 600.
						obj = checked((ulong)settingItem.Value * (ulong)buttonPressedEventArgs.Value);
						break;
					case QuickButtonOperation.Divide:
						obj = (ulong)settingItem.Value / checked((ulong)buttonPressedEventArgs.Value);
						break;
					default:
						obj = (ulong)settingItem.Value;
						break;
					}
				}
				catch (OverflowException)
				{
					// Overflowing results are clamped. SetValue with a negative button gives 0,
					// while SetValue, Add and Multiply going too high give the slider's
					// StepsCount. Deduct or Divide below zero give 0, so Deduct 5 on 300 (300 −
					// 500) becomes 0.
					obj = buttonPressedEventArgs.Operation switch
					{
						QuickButtonOperation.SetValue => buttonPressedEventArgs.Value < 0 ? 0uL : (ulong)((SettingItemSlider)settingItem).StepsCount,
						QuickButtonOperation.Add or QuickButtonOperation.Multiply => (ulong)((SettingItemSlider)settingItem).StepsCount,
						QuickButtonOperation.Deduct or QuickButtonOperation.Divide => 0uL,
					};
				}
			}
			else
			{
				// Other modes use plain double arithmetic; for example, Add 5 on 10 gives 15,
				// Multiply by 2 on 10 gives 20, and Divide by zero gives infinity.
				obj = buttonPressedEventArgs.Operation switch
				{
					QuickButtonOperation.SetValue => buttonPressedEventArgs.Value, 
					QuickButtonOperation.Clear => 0.0, 
					QuickButtonOperation.Add => (double)settingItem.Value + buttonPressedEventArgs.Value, 
					QuickButtonOperation.Deduct => (double)settingItem.Value - buttonPressedEventArgs.Value, 
					QuickButtonOperation.Multiply => (double)settingItem.Value * buttonPressedEventArgs.Value, 
					QuickButtonOperation.Divide => (double)settingItem.Value / buttonPressedEventArgs.Value, 
					_ => settingItem.Value, 
				};
			}
			// The value is marked as user input so change handling treats it like a manual edit.
			settingItem.SetValueWithReason(obj, SettingItemValueChangingReason.UserInput);
		}
	}

	private void BuyAsk(object sender)
	{
		LogButtonPressed(sender);
		OrderRequestParameters orderParameters = GetOrderParameters();
		// The type id is set before ResetAdditionalParameters because the merge reads
		// orderParameters.OrderType; the id is null when the symbol has no limit type.
		orderParameters.OrderTypeId = GetOrderType(OrderTypeBehavior.Limit)?.Id;
		orderParameters = ResetAdditionalParameters(orderParameters);
		orderParameters.Side = Side.Buy;
		// The limit price is the symbol's current ask at the moment of the press.
		orderParameters.Price = Symbol.Ask;
		PlaceOrder(orderParameters, null);
	}

	private void SellAsk(object sender)
	{
		LogButtonPressed(sender);
		OrderRequestParameters orderParameters = GetOrderParameters();
		orderParameters.OrderTypeId = GetOrderType(OrderTypeBehavior.Limit)?.Id;
		orderParameters = ResetAdditionalParameters(orderParameters);
		orderParameters.Side = Side.Sell;
		orderParameters.Price = Symbol.Ask;
		PlaceOrder(orderParameters, null);
	}

	private void BuyBid(object sender)
	{
		LogButtonPressed(sender);
		OrderRequestParameters orderParameters = GetOrderParameters();
		orderParameters.OrderTypeId = GetOrderType(OrderTypeBehavior.Limit)?.Id;
		orderParameters = ResetAdditionalParameters(orderParameters);
		orderParameters.Side = Side.Buy;
		// The limit price is the symbol's current bid at the moment of the press.
		orderParameters.Price = Symbol.Bid;
		PlaceOrder(orderParameters, null);
	}

	private void SellBid(object sender)
	{
		LogButtonPressed(sender);
		OrderRequestParameters orderParameters = GetOrderParameters();
		orderParameters.OrderTypeId = GetOrderType(OrderTypeBehavior.Limit)?.Id;
		orderParameters = ResetAdditionalParameters(orderParameters);
		orderParameters.Side = Side.Sell;
		orderParameters.Price = Symbol.Bid;
		PlaceOrder(orderParameters, null);
	}

	private void BuyMarket(object sender)
	{
		LogButtonPressed(sender);
		OrderRequestParameters orderParameters = GetOrderParameters();
		// No price is set because the order uses the market type.
		orderParameters.OrderTypeId = GetOrderType(OrderTypeBehavior.Market)?.Id;
		orderParameters = ResetAdditionalParameters(orderParameters);
		orderParameters.Side = Side.Buy;
		PlaceOrder(orderParameters, null);
	}

	private void SellMarket(object sender)
	{
		LogButtonPressed(sender);
		OrderRequestParameters orderParameters = GetOrderParameters();
		orderParameters.OrderTypeId = GetOrderType(OrderTypeBehavior.Market)?.Id;
		orderParameters = ResetAdditionalParameters(orderParameters);
		orderParameters.Side = Side.Sell;
		PlaceOrder(orderParameters, null);
	}

	private void Flatten(object sender)
	{
		LogButtonPressed(sender);
		// The confirmation text depends on netting: one key is used when symbol or account nets
		// into one position, another otherwise. The operation runs only from the confirmation
		// callback.
		string text = (IsOnePosition ? loc.key(a.bm.쓴쒞()) : loc.key(a.bm.쓴쓕()));
		ConfirmPlaceOrder(loc._(string.Format(text, Symbol?.Name)), OnFlattenConfirmed, a.bm.쓴쓋());
	}

	private void ClosePositions(object sender)
	{
		LogButtonPressed(sender);
		string text = (IsOnePosition ? loc.key(a.bm.쒇쓢()) : loc.key(a.bm.쒇쒵()));
		ConfirmPlaceOrder(loc._(string.Format(text, Symbol.Name)), OnClosePositionsConfirmed, a.bm.쓴쓋());
	}

	private void Reverse(object sender)
	{
		LogButtonPressed(sender);
		string text = string.Format(loc.key(a.bm.쒇쓀()), Symbol?.Name);
		ConfirmPlaceOrder(loc._(text), OnReverseConfirmed, a.bm.쓴쓋());
	}

	private void ReverseAndCancel(object sender)
	{
		LogButtonPressed(sender);
		string text = string.Format(loc.key(a.bm.쒇쓴()), Symbol?.Name);
		ConfirmPlaceOrder(loc._(text), OnReverseAndCancelConfirmed, a.bm.쒇쒇());
	}

	private void BreakEven(object sender)
	{
		LogButtonPressed(sender);
		// Only the first position on this symbol and account is used; when none exists, no
		// confirmation is shown and nothing happens.
		Position position = Core.Instance.Positions.FirstOrDefault((Position a) => a.Symbol.IsSameAs(Symbol) && a.Account.Equals(Account));
		if (position != null)
		{
			string text = string.Format(loc.key(a.bm.쒇쑻()), Symbol?.Name);
			ConfirmPlaceOrder(loc._(text), delegate(MessageBoxResult r)
			{
				if (r == MessageBoxResult.Yes)
				{
					// The operation runs on a thread-pool task, so the confirmation callback
					// returns without waiting for it.
					Task.Run(() => Core.Instance.AdvancedTradingOperations.BreakEven(position, SendingSource));
				}
			}, a.bm.쓴쓋());
		}
	}

	private void AdjustSlTp(object sender)
	{
		LogButtonPressed(sender);
		// Uses the same position lookup as BreakEven; without a matching position the press does
		// nothing.
		Position position = Core.Instance.Positions.FirstOrDefault((Position a) => a.Symbol.IsSameAs(Symbol) && a.Account.Equals(Account));
		if (position != null)
		{
			string text = string.Format(loc.key(a.bm.쒇쒁()), Symbol?.Name);
			ConfirmPlaceOrder(loc._(text), delegate(MessageBoxResult r)
			{
				if (r == MessageBoxResult.Yes)
				{
					// A default token is passed, so the adjustment cannot be cancelled from here.
					Task.Run(() => Core.Instance.AdvancedTradingOperations.AdjustSlTp(position, default(CancellationToken), SendingSource));
				}
			}, a.bm.쓴쓋());
		}
	}

	private void CancelAllOrders(object sender)
	{
		LogButtonPressed(sender);
		string text = string.Format(loc.key(a.bm.쒇쓺()), Symbol?.Name);
		ConfirmPlaceOrder(loc._(text), OnCancelAllOrdersConfirmed, a.bm.쓴쓋());
	}

	private void CancelBuyOrders(object sender)
	{
		LogButtonPressed(sender);
		string text = string.Format(loc.key(a.bm.쒇쓠()), Symbol?.Name);
		ConfirmPlaceOrder(loc._(text), OnCancelBuyOrdersConfirmed, a.bm.쓴쓋());
	}

	private void CancelClosestBuyOrder(object sender)
	{
		LogButtonPressed(sender);
		// Distance is measured from the last price to the order's Price, or to TriggerPrice when
		// Price is NaN. For example, with last at 100 and buy orders at 98 and 95, the order at 98
		// (distance 2) is picked.
		Order closestBuyOrder = Core.Instance.Orders.Where((Order a) => a.Symbol.IsSameAs(Symbol) && a.Account.Equals(Account) && a.Side == Side.Buy).OrderBy((Order a) => Math.Abs(Symbol.Last - ((!double.IsNaN(a.Price)) ? a.Price : a.TriggerPrice))).FirstOrDefault();
		if (closestBuyOrder != null)
		{
			string text = string.Format(loc.key(a.bm.쒇쒤()), Symbol?.Name);
			ConfirmPlaceOrder(loc._(text), delegate(MessageBoxResult r)
			{
				if (r == MessageBoxResult.Yes)
				{
					// The order captured at press time is cancelled, even if the confirmation took
					// a while.
					Task.Run(() => closestBuyOrder.Cancel(SendingSource));
				}
			}, a.bm.쓴쓋());
		}
	}

	private void CancelFurthestBuyOrder(object sender)
	{
		LogButtonPressed(sender);
		// Sorting by descending distance picks the farthest order; with last at 100 and buys at 98
		// and 95, the order at 95 is chosen.
		Order furthestBuyOrder = Core.Instance.Orders.Where((Order a) => a.Symbol.IsSameAs(Symbol) && a.Account.Equals(Account) && a.Side == Side.Buy).OrderByDescending((Order a) => Math.Abs(Symbol.Last - ((!double.IsNaN(a.Price)) ? a.Price : a.TriggerPrice))).FirstOrDefault();
		if (furthestBuyOrder != null)
		{
			string text = string.Format(loc.key(a.bm.쒇쓖()), Symbol?.Name);
			ConfirmPlaceOrder(loc._(text), delegate(MessageBoxResult r)
			{
				if (r == MessageBoxResult.Yes)
				{
					Task.Run(() => furthestBuyOrder.Cancel(SendingSource));
				}
			}, a.bm.쓴쓋());
		}
	}

	private void CancelSellOrders(object sender)
	{
		LogButtonPressed(sender);
		string text = string.Format(loc.key(a.bm.쒇쓯()), Symbol?.Name);
		ConfirmPlaceOrder(loc._(text), OnCancelSellOrdersConfirmed, a.bm.쓴쓋());
	}

	private void CancelClosestSellOrder(object sender)
	{
		LogButtonPressed(sender);
		// Uses the same distance rule as the buy side, limited to sell orders.
		Order closestSellOrder = Core.Instance.Orders.Where((Order a) => a.Symbol.IsSameAs(Symbol) && a.Account.Equals(Account) && a.Side == Side.Sell).OrderBy((Order a) => Math.Abs(Symbol.Last - ((!double.IsNaN(a.Price)) ? a.Price : a.TriggerPrice))).FirstOrDefault();
		if (closestSellOrder != null)
		{
			string text = string.Format(loc.key(a.bm.쒇쒉()), Symbol?.Name);
			ConfirmPlaceOrder(loc._(text), delegate(MessageBoxResult r)
			{
				if (r == MessageBoxResult.Yes)
				{
					Task.Run(() => closestSellOrder.Cancel(SendingSource));
				}
			}, a.bm.쓴쓋());
		}
	}

	private void CancelFurthestSellOrder(object sender)
	{
		LogButtonPressed(sender);
		// The farthest sell order by the same distance rule is picked; with no sell orders the
		// press does nothing.
		Order furthestSellOrder = Core.Instance.Orders.Where((Order a) => a.Symbol.IsSameAs(Symbol) && a.Account.Equals(Account) && a.Side == Side.Sell).OrderByDescending((Order a) => Math.Abs(Symbol.Last - ((!double.IsNaN(a.Price)) ? a.Price : a.TriggerPrice))).FirstOrDefault();
		if (furthestSellOrder != null)
		{
			string text = string.Format(loc.key(a.bm.쒇쒊()), Symbol?.Name);
			ConfirmPlaceOrder(loc._(text), delegate(MessageBoxResult r)
			{
				if (r == MessageBoxResult.Yes)
				{
					Task.Run(() => furthestSellOrder.Cancel(SendingSource));
				}
			}, a.bm.쓴쓋());
		}
	}

	private void CancelLimitOrders(object sender)
	{
		LogButtonPressed(sender);
		string text = string.Format(loc.key(a.bm.쒇쓏()), Symbol?.Name);
		ConfirmPlaceOrder(loc._(text), OnCancelLimitOrdersConfirmed, a.bm.쓴쓋());
	}

	private void CancelStopOrders(object sender)
	{
		LogButtonPressed(sender);
		string text = string.Format(loc.key(a.bm.쒇쒹()), Symbol?.Name);
		ConfirmPlaceOrder(loc._(text), OnCancelStopOrdersConfirmed, a.bm.쓴쓋());
	}

	private void CopyQuantityFromPosition()
	{
		if (Symbol == null || Account == null)
		{
			return;
		}
		// Accounts are compared by reference here, unlike the Equals comparison used by the other
		// lookups in this class.
		Position selectedPosition = Core.Instance.Positions.FirstOrDefault((Position p) => Symbol.IsSameAs(p.Symbol) && (object)p.Account == Account);
		if (selectedPosition != null)
		{
			// Quantity is copied only when symbol or account nets into one position; otherwise an
			// error notification is shown and the panel is unchanged.
			if (selectedPosition.Symbol.NettingType == NettingType.OnePosition || selectedPosition.Account.NettingType == NettingType.OnePosition)
			{
				Quantity = selectedPosition.Quantity;
				return;
			}
			TradingPlatform.PresentationLayer.Plugins.Application.Instance.Notifications.ShowError("You can not copy contracts from positions at " + Account?.NettingType.GetDescription() + ".");
		}
	}

	private void UpdateAdditionalParameters(bool forceSet)
	{
		// A new list is always built from the current order parameters; with forceSet, values from
		// the current list are copied onto it before it is assigned.
		OrderRequestParameters orderParameters = GetOrderParameters();
		IList<SettingItem> settings = CreateOrderSettings(orderParameters);
		if (forceSet)
		{
			settings.UpdateValues(AdditionalParameters);
		}
		AdditionalParameters = settings;
	}

	private protected override IList<SettingItem> CreateOrderSettings(OrderRequestParameters orderParameters)
	{
		OrderType[] orderTypes = GetAllowedOrderTypes();
		// Each allowed order type contributes its settings. orderParameters.OrderTypeId is
		// overwritten per type, so afterwards it holds the last type's id, which is Stop when all
		// three exist.
		List<SettingItem> list = orderTypes.SelectMany(delegate(OrderType orderType)
		{
			orderParameters.OrderTypeId = orderType.Id;
			return orderType.GetOrderSettings(orderParameters, new TradingPlatform.BusinessLayer.Utils.FormatSettings
			{
				DisplayQuantityInLots = DisplayQuantityInLots
			});
		}).Where(delegate(SettingItem a)
		{
			// Always-visible names pass even when order parameters are hidden; any other item
			// passes only when parameters are shown and its name is not excluded.
			if (AlwaysVisibleParameterNames.Contains(a.Name))
			{
				return true;
			}
			if (!IsShowOrderParametersChecked)
			{
				return false;
			}
			// Duplicates are removed by name, and Distinct keeps the first occurrence, so Market
			// settings win over Limit, and Limit over Stop.
			return !ExcludedParameterNames.Contains(a.Name);
		}).Distinct(new SettingItemNameComparer())
			.ToList();
		SettingItemSelectorLocalized settingItemSelectorLocalized = list.FirstOrDefault((SettingItem a) => a.Name == "TimeInForce") as SettingItemSelectorLocalized;
		if (settingItemSelectorLocalized != null)
		{
			// The TimeInForce choices are the union of every type's allowed values, shown as short
			// names in slim mode and as descriptions otherwise.
			settingItemSelectorLocalized.Items = orderTypes.SelectMany((OrderType a) => a.AllowedTifs).Distinct()
				.Select((TimeInForce a) => new SelectItem(IsSlimModeEnabled ? a.ToString() : a.GetDescription(), (int)a))
				.ToList();
		}
		return list;
	}

	private OrderType[] GetAllowedOrderTypes()
	{
		// Returns up to three types in Market, Limit, Stop order, leaving out any the symbol
		// lacks.
		return new OrderType[3]
		{
			GetOrderType(OrderTypeBehavior.Market),
			GetOrderType(OrderTypeBehavior.Limit),
			GetOrderType(OrderTypeBehavior.Stop)
		}.Where((OrderType orderType) => orderType != null).ToArray();
	}

	/// <summary>
	/// Merges <see cref="P:TradingPlatform.BusinessLayer.OrderRequestParameters.AdditionalParameters" /> items with the settings of the order type.
	/// </summary>
	internal OrderRequestParameters ResetAdditionalParameters(OrderRequestParameters orderParameters)
	{
		// Parameters without an order type, or with no additional items, are returned unchanged.
		if (orderParameters?.OrderType == null || !orderParameters.AdditionalParameters.Any())
		{
			return orderParameters;
		}
		IList<SettingItem> typeSettings = orderParameters.OrderType.GetOrderSettings(orderParameters, new TradingPlatform.BusinessLayer.Utils.FormatSettings
		{
			DisplayQuantityInLots = DisplayQuantityInLots
		});
		if (typeSettings == null)
		{
			return orderParameters;
		}
		SettingItemNameEqualityComparer comparer = new SettingItemNameEqualityComparer();
		// Existing items that the type also defines keep their current values, the type's items
		// not yet present are appended, and existing items the type does not define are dropped.
		// For example, existing {A, B} with type {B, C} gives {B (existing), C}.
		List<SettingItem> mergedSettings = orderParameters.AdditionalParameters.Intersect(typeSettings, comparer)
			.Concat(typeSettings.Except(orderParameters.AdditionalParameters, comparer))
			.ToList();
		orderParameters.AdditionalParameters = mergedSettings;
		return orderParameters;
	}

	internal OrderType GetOrderType(OrderTypeBehavior behavior)
	{
		// Returns the first allowed type with the given behavior, or null when there is no symbol
		// or no such type.
		return Symbol?.GetAlowedOrderTypes(OrderTypeUsage.Order)?.FirstOrDefault((OrderType a) => a.Behavior == behavior);
	}

	private protected override OrderRequestParameters GetCalculationOrderParameters()
	{
		// Calculations always assume the market type, whatever type an order is actually placed
		// with.
		OrderRequestParameters orderParameters = base.GetCalculationOrderParameters();
		orderParameters.OrderTypeId = GetDefaultOrderType()?.Id;
		return orderParameters;
	}

	private protected override OrderType GetDefaultOrderType()
	{
		return GetOrderType(OrderTypeBehavior.Market);
	}

	private void LogButtonPressed(object sender)
	{
		// A log entry is written only when the sender is a ButtonViewController bound to a
		// ButtonAction; any other sender is not logged.
		if (sender is ButtonViewController { BindingContext: global::OrderEntryPanel.Business.ButtonActions.ButtonAction buttonAction })
		{
			Core.Instance.Loggers.Log(base.SendingSource + ": Button pressed: " + buttonAction.Id, LoggingLevel.Send);
		}
	}

	private void UpdateCommentVisibility()
	{
		if (commentSettingItem != null)
		{
			// The item's visibility follows the show-comment flag directly.
			commentSettingItem.Visible = IsShowCommentChecked;
		}
	}

	private protected override void UpdateSLTPValues()
	{
		OrderRequestParameters orderParameters = GetCalculationOrderParameters();
		SettingItem riskItem = AdditionalParameters?.GetItemByName("m_trader_custom_risk");
		SettingItem riskPercentItem = AdditionalParameters?.GetItemByName("m_trader_custom_risk_percent");
		if (riskItem != null)
		{
			// Each risk item is shown only while its flag is on and the calculation parameters
			// include a stop loss.
			riskItem.Visible = isShowRiskValueChecked && orderParameters.StopLoss != null;
		}
		if (riskPercentItem != null)
		{
			riskPercentItem.Visible = IsShowRiskPercentChecked && orderParameters.StopLoss != null;
		}
		// The balance calculator, when present, refreshes its values in the current parameter
		// items.
		balanceCalculator?.Populate(AdditionalParameters.ToArray(), orderParameters);
	}

	private protected override void SettingItemChanged(SettingItem settingItem)
	{
		// Quantity changes are not passed to the base handler, while every other setting is.
		if (settingItem.Name != "Quantity")
		{
			base.SettingItemChanged(settingItem);
		}
	}

	/// <summary>
	/// Items with these names survive the filter in CreateOrderSettings even when order parameters
	/// are hidden.
	/// </summary>
	private static readonly string[] AlwaysVisibleParameterNames = new string[4]
	{
		a.bm.쒢(),
		"TimeInForce",
		a.bm.쓀쒋(),
		a.bm.쓀쒆()
	};

	/// <summary>
	/// Items with these names are dropped by CreateOrderSettings whenever order parameters are
	/// shown.
	/// </summary>
	private static readonly string[] ExcludedParameterNames = new string[4]
	{
		a.bm.쓣(),
		a.bm.쒚(),
		a.bm.쒈(),
		a.bm.쒇쑾()
	};

	private void OnFlattenConfirmed(MessageBoxResult result)
	{
		// Any answer other than Yes leaves positions and orders untouched; the other confirmation
		// handlers below follow the same rule.
		if (result == MessageBoxResult.Yes)
		{
			Task.Run(() => Core.Instance.AdvancedTradingOperations.Flatten(Symbol, Account, SendingSource));
		}
	}

	private void OnClosePositionsConfirmed(MessageBoxResult result)
	{
		if (result == MessageBoxResult.Yes)
		{
			Task.Run(() =>
			{
				// A failed result is reported through NotifyFailure; there is nothing for the
				// caller to await.
				Core.Instance.AdvancedTradingOperations.ClosePositions(Symbol, Account, SendingSource).NotifyFailure();
			});
		}
	}

	private void OnReverseConfirmed(MessageBoxResult result)
	{
		if (result == MessageBoxResult.Yes)
		{
			Task.Run(() =>
			{
				Core.Instance.AdvancedTradingOperations.ReversePosition(Symbol, Account, SendingSource).NotifyFailure();
			});
		}
	}

	private void OnReverseAndCancelConfirmed(MessageBoxResult result)
	{
		if (result == MessageBoxResult.Yes)
		{
			Task.Run(() =>
			{
				// On the same task, orders are cancelled first and the position is reversed
				// afterwards.
				Core.Instance.AdvancedTradingOperations.CancelOrders(Symbol, Account, SendingSource);
				Core.Instance.AdvancedTradingOperations.ReversePosition(Symbol, Account, SendingSource).NotifyFailure();
			});
		}
	}

	private void OnCancelAllOrdersConfirmed(MessageBoxResult result)
	{
		if (result == MessageBoxResult.Yes)
		{
			Task.Run(() => Core.Instance.AdvancedTradingOperations.CancelOrders(Symbol, Account, SendingSource));
		}
	}

	private void OnCancelBuyOrdersConfirmed(MessageBoxResult result)
	{
		if (result == MessageBoxResult.Yes)
		{
			Task.Run(() => Core.Instance.AdvancedTradingOperations.CancelOrders(Symbol, Account, Side.Buy, SendingSource));
		}
	}

	private void OnCancelSellOrdersConfirmed(MessageBoxResult result)
	{
		if (result == MessageBoxResult.Yes)
		{
			Task.Run(() => Core.Instance.AdvancedTradingOperations.CancelOrders(Symbol, Account, Side.Sell, SendingSource));
		}
	}

	private void OnCancelLimitOrdersConfirmed(MessageBoxResult result)
	{
		if (result == MessageBoxResult.Yes)
		{
			Task.Run(() => Core.Instance.AdvancedTradingOperations.CancelOrders(Symbol, Account, OrderTypeBehavior.Limit, SendingSource));
		}
	}

	private void OnCancelStopOrdersConfirmed(MessageBoxResult result)
	{
		if (result == MessageBoxResult.Yes)
		{
			Task.Run(() => Core.Instance.AdvancedTradingOperations.CancelOrders(Symbol, Account, OrderTypeBehavior.Stop, SendingSource));
		}
	}
}
