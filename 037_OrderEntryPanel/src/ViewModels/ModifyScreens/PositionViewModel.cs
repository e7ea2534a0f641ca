/*
 * Base view model for the position modify screens. It holds the bound symbol, account and
 * position, keeps the P&L and the current-price display in step with the position, and routes the
 * submit and cancel commands. Setting Position moves the Updated subscription from the old
 * position to the new one and refreshes the P&L. The constructor subscribes to Core's
 * PositionRemoved, which closes the window when the shown position disappears; Dispose undoes both
 * subscriptions. Subclasses supply OnSubmitCmdExecuted and can route their changes through
 * ShowConfirmationMessageBox.
 */
using System;
using System.ComponentModel;
using BindableAttribute = TradingPlatform.BusinessLayer.DataBinding.BindableAttribute;
using System.Windows.Input;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Commands;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.OrderEntry;

namespace OrderEntryPanel.ViewModels.ModifyScreens
{
    public abstract class PositionViewModel : BindableEntity, IPositionViewModel, IDisposable
    {
        #region Fields

        private Symbol _symbol;
        private Account _account;
        private Position _position;
        private PnLItem _grossPnl;
        private PnLItem _fee;
        private PnLItem _netPnl;
        private bool _isPopulatingNow = false;
        private bool _displayQuantityInLots;
        private string _currentPrice;
        private string _currentPriceColor;
        private readonly ICommand _submitCommand;
        private readonly ICommand _cancelCommand;
        private INativeWindow _window;
        /// <summary>
        /// NaN marks "no price seen yet", so the first tick shows the price but sets no up/down
        /// color.
        /// </summary>
        private double _prevCurrentPrice = double.NaN;

        #endregion

        #region Properties

        [Bindable("symbol")]
        public Symbol Symbol
        {
            get => _symbol;
            set => SetValue(ref _symbol, value);
        }

        [Bindable("account")]
        public Account Account
        {
            get => _account;
            set => SetValue(ref _account, value);
        }

        [Bindable("position")]
        public Position Position
        {
            get => _position;
            set
            {
                var prevPosition = _position;
                // SetValue reports whether the value changed. Assigning the same position again
                // leaves the subscriptions untouched.
                if (!SetValue(ref _position, value))
                    return;

                // This reset stops the new position's first tick from being colored against the
                // old position's price.
                _prevCurrentPrice = double.NaN;

                // The handler is detached from the previous position so its updates no longer
                // rewrite this screen's P&L.
                if (prevPosition != null)
                    prevPosition.Updated -= UpdatedPosition;

                if (Position != null)
                    Position.Updated += UpdatedPosition;

                // With a null position, all three P&L values become null.
                UpdatePNL();
            }
        }

        [Bindable("grossPnl")]
        private PnLItem GrossPnl
        {
            get => _grossPnl;
            set => SetValue(ref _grossPnl, value);
        }

        [Bindable("fee")]
        private PnLItem Fee
        {
            get => _fee;
            set => SetValue(ref _fee, value);
        }

        [Bindable("netPnl")]
        private PnLItem NetPnl
        {
            get => _netPnl;
            set => SetValue(ref _netPnl, value);
        }

        [Bindable("displayQuantityInLots")]
        public bool DisplayQuantityInLots
        {
            get => _displayQuantityInLots;
            set => SetValue(ref _displayQuantityInLots, value);
        }

        public bool IsPopulatingNow { get => _isPopulatingNow; set => _isPopulatingNow = value; }

        [Bindable("price")]
        private string CurrentPrice
        {
            get => _currentPrice;
            set => SetValue(ref _currentPrice, value);
        }

        [Bindable("color")]
        private string CurrentPriceColor
        {
            get => _currentPriceColor;
            set => SetValue(ref _currentPriceColor, value);
        }

        [Bindable("command")]
        private ICommand SubmitCommand
        {
            get { return _submitCommand; }
        }

        [Bindable("cancelCommand")]
        private ICommand CancelCommand
        {
            get { return _cancelCommand; }
        }

        public INativeWindow Window
        {
            get { return _window; }
            set { _window = value; }
        }
        #endregion

        /// <summary>
        /// This PositionRemoved subscription lasts until Dispose removes it.
        /// </summary>
        protected PositionViewModel()
        {
            _submitCommand = new BindingCommand(OnSubmitCmdExecuted);
            _cancelCommand = new BindingCommand(OnCancelCmdExecuted);

            Core.Instance.PositionRemoved += CoreOnPositionRemoved;
        }

        /// <summary>
        /// Subclasses override this and call the base first, so that Symbol and Account are set
        /// before their own fields.
        /// </summary>
        public virtual void Populate(OrderEntryModel model)
        {
            Symbol = model.OrderParameters.Symbol;
            Account = model.OrderParameters.Account;
        }

        public void OnTimerTick()
        {
            if (Position == null) return;

            // Because NaN never equals a number, the first tick after a reset always goes on to
            // display the price.
            if (_prevCurrentPrice == Position.CurrentPrice)
                return;

            CurrentPrice = _position.Symbol.FormatPriceWithMaxPrecision(Position.CurrentPrice);

            // Equal prices returned early, so the only cases here are up and down. Example: a move
            // from 100 to 101 sets the up color, and from 101 to 100.5 sets the down color.
            if (!double.IsNaN(_prevCurrentPrice))
                CurrentPriceColor = _prevCurrentPrice < Position.CurrentPrice ? Constants.DEFAULT_UP_VALUE_COLOR : Constants.DEFAULT_DOWN_VALUE_COLOR;

            _prevCurrentPrice = Position.CurrentPrice;
        }

        /// <summary>
        /// Setting Position to null detaches the Updated handler through the setter.
        /// </summary>
        public void Dispose()
        {
            Position = null;
            Core.Instance.PositionRemoved -= CoreOnPositionRemoved;
        }
        #region Private methods

        // Close the window in case the position is removed from Core.
        private void CoreOnPositionRemoved(Position position)
        {
            if (Position == null)
                return;

            // Positions are matched by Id, because the removed instance may not be the same
            // object.
            if (Position.Id != position.Id)
                return;

            // Position is cleared before Window.Close, so the Updated handler is detached first.
            Position = null;
            Window.Close(PluginClosingContext.CLOSING_INITIATED_FROM_PLUGIN);
        }

        private void UpdatedPosition(Position position)
        {
            UpdatePNL();
        }

        private void OnCancelCmdExecuted(object obj)
        {
            // Window may not have been assigned, so the close is skipped in that case.
            Window?.Close(PluginClosingContext.CLOSING_INITIATED_FROM_PLUGIN);
        }

        private void UpdatePNL()
        {
            GrossPnl = Position?.GrossPnL;
            Fee = Position?.Fee;
            NetPnl = Position?.NetPnL;
        }

        /// <summary>
        /// An empty message shows nothing and never invokes the callback. With no setting name, a
        /// plain Yes/No box is shown.
        /// </summary>
        private protected void ShowConfirmationMessageBox(string message, MessageBoxCallback callback, string showAgainSettingName = null)
        {
            if (string.IsNullOrEmpty(message))
                return;
            if (string.IsNullOrEmpty(showAgainSettingName))
            {
                try
                {
                    var parameters = new MessageBoxParameters()
                    {
                        Message = message,
                        Buttons = MessageBoxButton.YesNo,
                        AllowShowNextTime = false,
                        NotShowNextTime = false,
                        Callback = callback
                    };

                    Application.Instance.Notifications.ShowMessageBox(parameters);
                }
                catch (Exception ex)
                {
                    // If showing the box throws, the error is logged and the callback is not
                    // invoked.
                    Core.Instance.Loggers.Log(ex);
                    return;
                }
            }
            else
            {
                var settingsValue = Application.Instance.Settings.GetSettingValue(showAgainSettingName);
                // The box is shown only when the setting holds true. A false value, a missing
                // value or a non-bool value skips the question and confirms with Yes.
                if (settingsValue is bool settingsShowAgain && settingsShowAgain)
                {
                    try
                    {
                        var parameters = new MessageBoxParameters()
                        {
                            Message = message,
                            Buttons = MessageBoxButton.YesNo,
                            AllowShowNextTime = true,
                            NotShowNextTime = false,
                        };
                        parameters.Callback = result =>
                        {
                            // The setting stores the inverse of the "don't show" tick. Ticking it
                            // writes false, so later calls confirm without asking.
                            Application.Instance.Settings.SetSettingValue(showAgainSettingName, !parameters.NotShowNextTime);
                            callback?.Invoke(result);
                        };
                        Application.Instance.Notifications.ShowMessageBox(parameters);
                    }
                    catch (Exception ex)
                    {
                        Core.Instance.Loggers.Log(ex);
                        return;
                    }
                    return;
                }
                else
                {
                    callback(MessageBoxResult.Yes);
                    return;
                }
            }
        }
        #endregion

        private protected abstract void OnSubmitCmdExecuted(object obj);
    }
}
