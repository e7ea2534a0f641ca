/*
 * Embeds a compact order-entry panel in a host plugin and exposes its model through [SharedMember]
 * members, so the host can read or set the symbol, account, quantity, buttons, width and trading
 * lock, place orders and run commands. A model property change reaches
 * OnOrderEntryModelPropertyChanged. That method maps each known key either to raising an event
 * with the symbol, account or additional parameters, or to pushing the flip, slim or no-labels
 * state into the browser view. The settings menu adds toggles on top of the base menu, and they
 * write the same model flags that the property handler reacts to. Outgoing and incoming linking
 * arguments both drop the parameter found under bm.쒦().
 */
using a;
using OrderEntryPanel.Business.ButtonActions;
using OrderEntryPanel.ViewModels;
using OrderEntryPanel.ViewModels.ModifyScreens;
using OrderEntryPanel.Views;
using OrderEntryPanel.Views.ModifyScreens;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.OrderEntry;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;

namespace OrderEntryPanel
{

    /// <summary>
    /// Inherits template loading, the template menu and linking from OrderEntryPanel, and overrides
    /// parts of each for the embedded layout.
    /// </summary>
    public class EmbeddedOrderEntryPanel : OrderEntryPanel<EmbeddedOrderEntryViewModel, EmbeddedOrderEntryView>
    {
        /// <summary>
        /// Registers a transparent, headerless, non-resizable window that is kept out of the
        /// taskbar. The five SupportedEvents keys are the same ones passed to RizeEvent further
        /// down.
        /// </summary>
        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = bm.쒇(),
                FolderName = bm.쓢(),
                TemplateName = bm.쑻(),
                Group = PluginGroup.QuickOrderImmediately,
                SortIndex = 0,
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Panel)
                {
                    AllowsTransparency = true,
                    ResizeMode = NativeResizeMode.WithoutResize,
                    ShowInTaskbar = false,
                    HeaderVisible = false
                },
                SupportedEvents = [bm.쒁(), bm.쓺(), bm.쓠(), bm.쒤(), bm.쓖()]
            };
        }

        /// <summary>
        /// Starts at Right. The setter is private, so only the Settings setter changes it.
        /// </summary>
        private EmbeddedOrderEntryPanelAlignment _alignment = EmbeddedOrderEntryPanelAlignment.Right;

        /// <summary>
        /// Width is fixed at 165, while the height follows the base default.
        /// </summary>
        public override Size DefaultSize => new Size(165, base.DefaultSize.Height);

        [SharedMember]
        public override Symbol CurrentSymbol
        {
            get => base.CurrentSymbol;
            set => base.CurrentSymbol = value;
        }

        [SharedMember]
        public override Account CurrentAccount
        {
            get => base.CurrentAccount;
            set => base.CurrentAccount = value;
        }

        [SharedMember]
        public double Quantity
        {
            get => orderEntryModel.Quantity;
            set => orderEntryModel.Quantity = value;
        }

        [SharedMember]
        public string QuickButtons
        {
            get => orderEntryModel.QuickButtons;
            set => orderEntryModel.QuickButtons = value;
        }

        [SharedMember]
        public bool IsTradingLocked
        {
            get => orderEntryModel.IsTradingLockedManually;
            set => orderEntryModel.IsTradingLockedManually = value;
        }

        [SharedMember]
        public string SendingSource
        {
            get => orderEntryModel.SendingSource;
            set => orderEntryModel.SendingSource = value;
        }

        /// <summary>
        /// Besides storing the value on the model, the setter resizes the live window layout, so a
        /// host that sets Width sees the window change at once.
        /// </summary>
        [SharedMember]
        public int Width
        {
            get => orderEntryModel.Width;
            set
            {
                orderEntryModel.Width = value;

                // Before the window or its layout exists, only the model value is stored.
                if (Window?.Layout != null)
                {
                    // The lambda reads Width back, which returns the value just stored on the
                    // model.
                    Window.Invoke(() => Window.Layout.Width = Width);
                }
            }
        }

        [SharedMember]
        public EmbeddedOrderEntryPanelAlignment Alignment
        {
            // Hosts can only read this value; they change it through Settings.
            get => _alignment;

            private set => _alignment = value;
        }

        [SharedMember]
        public bool IsDefaultTemplateExists => OrderEntryViewModel.IsDefaultTemplateExists;

        private const string SlimParamName = "slim";
        private const string NoLabelsParamName = "nolabels";

        /// <summary>
        /// UpdateSlimParameter writes 53 to Width when slim mode is on and 113 when it is off.
        /// </summary>
        private const int DefaultWidth = 113;
        private const int SlimWidth = 53;

        [SharedMember]
        public PlaceOrderRequestParameters GetCurrentPlaceOrderParameters(OrderType orderType)
        {
            // The model fills these parameters, but the order type and the three price fields are
            // overridden below.
            var parameters = orderEntryModel.GetOrderParameters();
            // A null orderType keeps the type the model already has.
            if (orderType != null)
            {
                parameters.OrderTypeId = orderType.Id;
            }

            // Runs after the type override, so ResetAdditionalParameters sees the new OrderTypeId.
            parameters = orderEntryModel.ResetAdditionalParameters(parameters);

            // Clearing the prices to NaN leaves them for the caller to supply.
            parameters.Price = double.NaN;
            parameters.TriggerPrice = double.NaN;
            parameters.TrailOffset = double.NaN;

            // Returns null if the model's parameters are not PlaceOrderRequestParameters.
            return parameters as PlaceOrderRequestParameters;
        }

        protected override void OnChildModeChanged()
        {
            base.OnChildModeChanged();

            // After the base handles the mode change, all three view states are pushed again.
            // These are the same steps the property handler runs one key at a time.
            UpdateFlip();
            UpdateSlimParameter();
            UpdateNoLabelsParameter();
        }

        private protected override void OnOrderEntryModelPropertyChanged(string? key)
        {
            // The base handler always runs first. Keys not matched below stop here with no further
            // action.
            base.OnOrderEntryModelPropertyChanged(key);

            Action action;

            if (key == bm.쓯())
            {
                action = SendSymbol;
            }
            else if (key == bm.쒉())
            {
                action = SendPortfolio;
            }
            else if (key == bm.쒊())
            {
                action = SendKeyValues;
            }
            else if (key == bm.쓏())
            {
                action = UpdateFlip;
            }
            else if (key == bm.쒹())
            {
                action = UpdateSlimParameter;
            }
            else if (key == bm.쒜())
            {
                action = UpdateNoLabelsParameter;
            }
            else
            {
                return;
            }

            action.Invoke();
        }

        [SharedMember]
        public bool TryPlaceOrder(OrderRequestParameters requestParameters, Action onSuccessCallback = null)
        {
            // Returns false when no model exists; otherwise returns the model's own result.
            return orderEntryModel?.PlaceOrder(requestParameters, onSuccessCallback) ?? false;
        }

        [SharedMember]
        public object ExecuteAction
        {
            // Write-only: each assignment hands the object straight to the model's ExecuteCommand.
            set => orderEntryModel.ExecuteCommand(value);
        }

        private void SendSymbol()
        {
            RizeEvent(bm.쒁(), CurrentSymbol);
        }

        private void SendPortfolio()
        {
            RizeEvent(bm.쓺(), CurrentAccount);
        }

        private void SendKeyValues()
        {
            // Receivers get the DeepCopy result as a list, not the model's AdditionalParameters
            // collection itself.
            RizeEvent(bm.쓠(), orderEntryModel.AdditionalParameters
                .DeepCopy()
                .ToList());
        }

        private void UpdateFlip()
        {
            // The attribute value wraps the lower-cased flag, "true" or "false", between two fixed
            // strings. Nothing happens when the window or browser is missing.
            Window?.Browser?.UpdateHtml(bm.쒌(), HtmlAction.SetAttribute,
                bm.쓮() + orderEntryModel.IsSwitchSidesEnabled.ToString().ToLower() + bm.쑾());
        }

        private void UpdateSlimParameter()
        {
            // Enables or disables the slim marker on the same element that UpdateFlip targets.
            Window?.Browser?.UpdateHtml(bm.쒌(), 
                orderEntryModel.IsSlimModeEnabled ? HtmlAction.Enable : HtmlAction.Disable, bm.쒿());
            // Goes through the Width property, so the window layout is resized as well as the
            // model value.
            Width = orderEntryModel.IsSlimModeEnabled ? SlimWidth : DefaultWidth;
            // Localization runs again after the width change.
            Localize();

            // The parent is asked to update its layout only when it is a Plugin with a window, and
            // the call is made through that window's Invoke.
            if (ParentPlugin is Plugin plugin && plugin.Window is not null)
            {
                plugin.Window.Invoke(plugin.UpdateLayout);
            }
        }

        private void UpdateNoLabelsParameter()
        {
            Window?.Browser?.UpdateHtml(bm.쒌(), 
                orderEntryModel.IsNoLabelsEnabled ? HtmlAction.Enable : HtmlAction.Disable, bm.쓎());
        }

        public override IList<SettingItem> Settings
        {
            get
            {
                var settings = base.Settings;

                // Hides one item taken from the base settings; the embedded panel does not show
                // it.
                var txtLay = settings.GetItemByName(bm.쓤());
                txtLay.VisibilityMode = VisibilityMode.ManuallyHidden;

                // Adds an alignment selector with Right and Left, preselected with the current
                // Alignment.
                settings.Add(new SettingItemSelectorLocalized(bm.쒮(), Alignment,
                    new List<SelectItem>
                    {
                        new SelectItem(bm.쒏(), EmbeddedOrderEntryPanelAlignment.Right),
                        new SelectItem(bm.쒥(), EmbeddedOrderEntryPanelAlignment.Left)
                    })
                    {
                        Text = bm.쒮()
                    });

                return settings;
            }
            set
            {
                // A missing or unreadable alignment entry leaves Alignment unchanged. The full
                // list is still passed to the base.
                if (value.TryGetValue(bm.쒮(), out EmbeddedOrderEntryPanelAlignment alignment))
                {
                    Alignment = alignment;
                }

                base.Settings = value;
            }
        }

        private protected override List<NativeMenuItem> GetSettingsMenu()
        {
            var menuItemsList = base.GetSettingsMenu();

            // Adds a separator only when the base returned items, so the menu never starts with
            // one.
            if (menuItemsList.Count > 0)
            {
                menuItemsList.Add(new NativeMenuSeparator());
            }

            menuItemsList.Add(new NativeMenuItem
            {
                Text = loc.@_(bm.쒀(), null, bm.쒍()),
                Action = TaskBarMenuHide
            });

            // The checkable toggles below copy the new checked state of the clicked item into the
            // matching model flag.
            menuItemsList.Add(new NativeMenuItem
            {
                Text = loc.@_(bm.쑽(), null, bm.쒍()),
                IsCheckable = true,
                Checked = orderEntryModel.IsSwitchSidesEnabled,
                Action = SwitchSidesApply
            });

            menuItemsList.Add(new NativeMenuItem
            {
                Text = loc.@_(bm.쓈(), null, bm.쒍()),
                IsCheckable = true,
                Checked = orderEntryModel.IsSlimModeEnabled,
                Action = SwitchSlimModeApply
            });

            menuItemsList.Add(new NativeMenuItem
            {
                Text = loc.@_(bm.쓛(), null, bm.쒍()),
                IsCheckable = true,
                Checked = orderEntryModel.IsNoLabelsEnabled,
                Action = SwitchNoLabelsModeApply
            });

            // Each submenu entry toggles the visibility of one button or of a sell/buy pair. The
            // last entry toggles account lookup.
            menuItemsList.Add(new NativeMenuItem
            {
                Text = loc.@_(bm.쓸(), null, bm.쒍()),
                Items =
                [
                    CreateGroupButtonContainsSingleAction(orderEntryModel.SellAskAction, orderEntryModel.BuyAskAction),
                    CreateGroupButtonContainsSingleAction(orderEntryModel.SellBidAction, orderEntryModel.BuyBidAction),
                    CreateGroupButtonContainsSingleAction(orderEntryModel.SellMarketAction, orderEntryModel.BuyMarketAction),
                    CreateGroupButtonContainsSingleAction(orderEntryModel.FlattenAction),
                    CreateGroupButtonContainsSingleAction(orderEntryModel.ClosePositionsAction),
                    CreateGroupButtonContainsSingleAction(orderEntryModel.ReverseAction),
                    CreateGroupButtonContainsSingleAction(orderEntryModel.BreakEventAction),
                    CreateGroupButtonContainsSingleAction(orderEntryModel.AdjustSlTpAction),
                    CreateGroupButtonContainsSingleAction(orderEntryModel.ReverseAndCancelAction),
                    CreateGroupButtonContainsSingleAction(orderEntryModel.CancelAllOrdersAction),
                    CreateGroupButtonContainsSingleAction(orderEntryModel.CancelBuyAction),
                    CreateGroupButtonContainsSingleAction(orderEntryModel.CancelSellAction),
                    CreateGroupButtonContainsSingleAction(orderEntryModel.CancelLimitsAction),
                    CreateGroupButtonContainsSingleAction(orderEntryModel.CancelStopsAction),
                    new NativeMenuItem
                    {
                        Text = loc.@_(bm.쒄(), null, bm.쒍()),
                        Action = ShowHideAccountLookupAction,
                        Checked = orderEntryModel.ShowAccountLookup,
                        ClickType = NativeMenuClickType.Item,
                        IsCheckable = true
                    }
                ]
            });

            menuItemsList.Add(new NativeMenuItem
            {
                Text = loc.@_(bm.쒓(), null, bm.쒍()),
                Action = TaskBarMenuSettings
            });

            return menuItemsList;
        }

        private NativeMenuItem CreateGroupButtonContainsSingleAction(params ButtonAction[] buttonActions)
        {
            // The text comes from the first action. The item is checked only when no action in the
            // group is hidden, and visible when any action is visible.
            return new NativeMenuItem
            {
                Text = loc.@_(buttonActions.First().ContextMenuName, null, bm.쒍()),
                ClickType = NativeMenuClickType.Item,
                IsCheckable = true,
                Checked = buttonActions.All(a => !a.Hidden),
                Visible = buttonActions.Any(a => a.Visible),
                Action = _ =>
                {
                    foreach (var buttonAction in buttonActions)
                    {
                        // Each Hidden flag is flipped on its own. With Sell hidden and Buy shown,
                        // the item is unchecked; a click gives Sell shown and Buy hidden, so it
                        // stays unchecked.
                        buttonAction.Hidden = !buttonAction.Hidden;
                    }
                }
            };
        }

        public override void OnKeyDown(NativeKeyEventArgs ev)
        {
            base.OnKeyDown(ev);

            if (ev.Handled)
            {
                return;
            }


            // Only the digit keys 0 to 9 on the main row or the number pad go on to pick a
            // quantity preset.
            if (!((ev.Key >= NativeKey.D0 && ev.Key <= NativeKey.D9)
                || (ev.Key >= NativeKey.NumPad0 && ev.Key <= NativeKey.NumPad9)))
            {
                return;
            }


            // A digit typed into a focused input is left to that input.
            if (IsAnyInputFocused(this, ev))
            {
                return;
            }

            // Among the filtered keys, anything above D9 is a number-pad key. NumPad7 minus
            // NumPad0 gives 7, the same as D7 minus D0.
            orderEntry.ActivateQuantity(ev.Key > NativeKey.D9
                ? ev.Key - NativeKey.NumPad0
                : ev.Key - NativeKey.D0);

            // Marks the key as consumed once a preset is chosen.
            ev.Handled = true;
        }

        private protected override OrderEntryLinkingArgument GetLinkingArgument()
        {
            var template = base.GetLinkingArgument();

            // Drops the parameter found under bm.쒦() from the outgoing copy, so linked panels do
            // not receive it.
            if (template.OrderParameters is not null &&
                template.OrderParameters.TryGetItemByName(bm.쒦(), out var SwitchOrderSides))
            {
                template.OrderParameters.Remove(SwitchOrderSides);
            }

            return template;
        }

        private protected override void SetLinkingArgument(OrderEntryLinkingArgument orderEntryLinkingArgument)
        {
            // A null parameter list is ignored completely, and the base is not called.
            if(orderEntryLinkingArgument.OrderParameters is null)
            {
                return;
            }

            // Strips the same parameter from incoming arguments before the base applies the rest.
            if(orderEntryLinkingArgument.OrderParameters.TryGetItemByName(bm.쒦(), out var SwitchOrderSides))
            {
                orderEntryLinkingArgument.OrderParameters.Remove(SwitchOrderSides);
            }

            base.SetLinkingArgument(orderEntryLinkingArgument);
        }

        private void TaskBarMenuHide(NativeMenuItem item)
        {
            // Raises the hide event with false.
            RizeEvent(bm.쒤(), false);
        }

        private void SwitchSidesApply(NativeMenuItem item)
        {
            orderEntryModel.IsSwitchSidesEnabled = item.Checked;
        }

        private void SwitchSlimModeApply(NativeMenuItem item)
        {
            orderEntryModel.IsSlimModeEnabled = item.Checked;
        }

        private void SwitchNoLabelsModeApply(NativeMenuItem item)
        {
            orderEntryModel.IsNoLabelsEnabled = item.Checked;
        }

        private void ShowHideAccountLookupAction(NativeMenuItem item)
        {
            // Flips the model's current value instead of reading item.Checked, unlike the other
            // toggles.
            orderEntryModel.ShowAccountLookup = !orderEntryModel.ShowAccountLookup;
        }

        private void TaskBarMenuSettings(NativeMenuItem item)
        {
            // Raises the settings event without a value.
            RizeEvent(bm.쓖());
        }
    }
}
