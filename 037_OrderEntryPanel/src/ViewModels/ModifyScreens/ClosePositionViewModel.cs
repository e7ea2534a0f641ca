using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Linq;
using OrderEntryPanel.ViewModels;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins.OrderEntry;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.Utils;

namespace OrderEntryPanel.ViewModels.ModifyScreens
{
    /// <summary>
    /// The view model for the panel allowing positions partial close.
    /// </summary>
    public class ClosePositionViewModel : PositionViewModel
    {
        #region Properties

        /// <summary>
        /// The quantity to close.
        /// </summary>
        [Bindable("quantity")]
        private decimal Quantity
        {
            get => quantity;
            set => SetValue(ref quantity, value);
        }
        private decimal quantity;

        /// <summary>
        /// The minimum value of the lot.
        /// </summary>
        [Bindable("minimum")]
        private decimal Minimum
        {
            get => minimum;
            set => SetValue(ref minimum, value);
        }
        private decimal minimum;

        /// <summary>
        /// The maximum value of the lot.
        /// </summary>
        [Bindable("maximum")]
        private decimal Maximum
        {
            get => maximum;
            set => SetValue(ref maximum, value);
        }
        private decimal maximum;

        /// <summary>
        /// The increment for the lot.
        /// </summary>
        [Bindable("increment")]
        private decimal Increment
        {
            get => increment;
            set => SetValue(ref increment, value);
        }
        private decimal increment;

        /// <summary>
        /// The count of decimal places allowed in the lot.
        /// </summary>
        [Bindable("decimalPlaces")]
        private int DecimalPlaces
        {
            get => decimalPlaces;
            set => SetValue(ref decimalPlaces, value);
        }
        private int decimalPlaces;

        #region Error

        /// <summary>
        /// The text of an error message hint.
        /// </summary>
        [Bindable("error")]
        private string Error
        {
            get => error;
            set => SetValue(ref error, value);
        }
        private string error;

        #endregion

        private protected virtual string ConfirmationHeaderText => PluginStrings.LocalClosePosition;

        #region AllowClosePositionQuantity

        [Bindable("allowClosePositionQuantity")]
        private bool AllowClosePositionQuantity
        {
            get { return allowClosePositionQuantity; }
            set
            {
                // The HTML is only updated on a real change. Setting the same value again does
                // nothing.
                if (!SetValue(ref allowClosePositionQuantity, value))
                    return;

                // Adds or removes the close-quantity style depending on whether the rules manager
                // allows a partial quantity.
                this.Window?.Browser?.UpdateHtml(PluginStrings.AllowClosePositionQuantity, this.AllowClosePositionQuantity ? HtmlAction.Add : HtmlAction.Remove, TPStyle.ButtonClosePositionStyle);
            }
        }
        private bool allowClosePositionQuantity;

        #endregion

        #endregion Properties

        #region Methods

        /// <summary>
        /// Initializes the partial close panel context.
        /// </summary>
        /// <param name="model">The model of the panel.</param>
        public override void Populate(OrderEntryModel model)
        {
            base.Populate(model);

            // Quantities are shown either in lots or in units of the base asset. With lots off,
            // every lot value is multiplied by LotSize. For example, LotSize 100000, MinLot 0.01
            // and a 2-lot position give Minimum 1000, Maximum 200000 and Quantity 200000.
            decimal quantityUnit = DisplayQuantityInLots ? 1 : (decimal)this.Symbol.LotSize;
            // The step follows the same display mode: LotStep when showing lots, NotionalValueStep
            // when showing units.
            decimal quantityStep = DisplayQuantityInLots ? (decimal)this.Symbol.LotStep : (decimal)this.Symbol.NotionalValueStep;

            this.Minimum = (decimal)this.Symbol.MinLot * quantityUnit;
            this.Maximum = (decimal)this.Position.Quantity * quantityUnit;
            this.Increment = quantityStep;
            // The decimal places are taken from the step, so the editor can't offer finer values
            // than one increment.
            this.DecimalPlaces = CoreMath.GetValuePrecision(quantityStep);
            // The close quantity starts at the whole position. If the confirmation below is
            // skipped, the full position is closed.
            this.Quantity = (decimal)this.Position.Quantity * quantityUnit;
            this.AllowClosePositionQuantity = Core.Instance.RulesManager.IsAllowed(PluginStrings.AllowClosePositionQuantity, this.Position.Account, this.Position.Symbol).Status == TradingOperationStatus.Allowed;

            // Only an explicit false skips the panel. A missing or non-bool setting keeps the
            // confirmation step.
            object showConfirmationSetting = Application.Instance.Settings.GetSettingValue(PluginStrings.ShowConfirmations);
            if (showConfirmationSetting is bool allowConfirmationSetting && !allowConfirmationSetting)
            {
                // Closes straight away with the values just set, before the user can edit
                // anything.
                OnSubmitCmdExecuted(null);
            }
        }

        /// <summary>
        /// Closes the position, or shows the current error instead.
        /// </summary>
        private protected override void OnSubmitCmdExecuted(object? e)
        {
            // While an error hint is set, the close is not sent and the window stays open.
            if (!string.IsNullOrEmpty(this.Error))
            {
                Application.Instance.Notifications.ShowError(this.Error, null);
                return;
            }

            // The request runs on a background task. The window closes without waiting for the
            // result.
            this.ClosePositionAsync();
            this.Window.Close();
        }

        /// <summary>
        /// Asynchronously closes current position.
        /// </summary>
        private protected virtual void ClosePositionAsync()
        {
            // The quantity is read before the task starts, so the request uses the value present
            // at confirmation.
            double closeQuantity = GetCloseQuantity();

            // The position is read before the task starts too: the window closes (and lets go of it) meanwhile.
            Position position = this.Position;
            if (position != null)
            {
                Task.Factory.StartNew(() =>
                {
                    Core.Instance.ClosePosition(new ClosePositionRequestParameters
                    {
                        Position = position,
                        CloseQuantity = closeQuantity,
                        SendingSource = PluginStrings.OrderEntryPanelModule
                    });

                    // The position is cleared once the close request has been made.
                    this.Position = null;
                });
            }
        }

        private protected double GetCloseQuantity()
        {
            // This converts back to lots for the request. With LotSize 100000, a displayed 50000
            // becomes 0.5 lots.
            return this.DisplayQuantityInLots ? (double)Quantity : (double)(Quantity / (decimal)Symbol.LotSize);
        }

        #endregion
    }
}
