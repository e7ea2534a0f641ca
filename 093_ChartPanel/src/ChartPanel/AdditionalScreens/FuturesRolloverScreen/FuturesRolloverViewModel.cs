/*
 * Holds the rollover choices and carries out the rollover. Setup stores the caller's callback and
 * resets the choices to Auto, offset 0 and no error. The rollover command passes the current mode
 * and offset to that callback and then runs the cancel command, which closes the window through
 * the action given to the constructor. If the callback throws, the window stays open and the
 * exception's message becomes the error text.
 */
using System;
using System.Threading;
using System.Windows.Input;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Commands;
using TradingPlatform.PresentationLayer.Plugins;

namespace ChartPanel.AdditionalScreens.FuturesRolloverScreen
{
    internal class FuturesRolloverViewModel : BindableEntity
    {
        private RolloverPriceAdjustment drawingsPriceAdjustment;
        private int drawingsPriceAdjustmentOffset;
        private string errorText;
        private string progress;
        private ICommand rolloverCommand;
        private ICommand cancelCommand;
        private Action<RolloverPriceAdjustment, int> applyCallback;
        private readonly Action<object> closeCallback;
        private CancellationTokenSource cancellationTokenSource;

        [Bindable("drawingsPriceAdjustment")]
        private RolloverPriceAdjustment DrawingsPriceAdjustment
        {
            get => this.drawingsPriceAdjustment;
            set => this.SetValue(ref this.drawingsPriceAdjustment, value, null, a.bj.쒁쒏());
        }
        [Bindable("drawingsPriceAdjustmentOffset")]
        private int DrawingsPriceAdjustmentOffset
        {
            get => this.drawingsPriceAdjustmentOffset;
            set => this.SetValue(ref this.drawingsPriceAdjustmentOffset, value, null, a.bj.쒁쒥());
        }

		[Bindable("error")]
		private string ErrorText
		{
			get => this.errorText;
			set => this.SetValue(ref this.errorText, value, null, a.bj.쒁쒀());
		}
		[Bindable("progress")]
		private string Progress
        {
            get => this.progress;
            set => this.SetValue(ref this.progress, value, null, a.bj.쒁쒍());
        }

		[Bindable("command")]
		private ICommand RolloverCommand
		{
			get => this.rolloverCommand;
			set => this.SetValue(ref this.rolloverCommand, value, null, a.bj.쒁쑽());
		}
		[Bindable("cancelCommand")]
		private ICommand CancelCommand
		{
			get => this.cancelCommand;
			set => this.SetValue(ref this.cancelCommand, value, null, a.bj.쒁쓈());
		}

        public FuturesRolloverViewModel(Action<object> closeCallback)
        {
            this.closeCallback = closeCallback;

            this.RolloverCommand = new BindingCommand(this.Rollover, null);
            this.CancelCommand = new BindingCommand(this.Cancel, null);
        }

        public void Setup(Action<RolloverPriceAdjustment, int> applyCallback)
        {
            this.applyCallback = applyCallback;

            this.ErrorText = null;

            // Resetting here means each populate starts from Auto and 0 rather than from the last
            // choices.
            this.DrawingsPriceAdjustment = RolloverPriceAdjustment.Auto;
            this.DrawingsPriceAdjustmentOffset = 0;
        }

        private void Rollover(object parameter)
        {
            try
            {
                // Progress is set only while the synchronous callback runs and is cleared again in
                // finally, on success and failure alike.
                this.Progress = a.bj.쒁쓛();

                // Before any Setup the callback is null, so nothing is applied, but the window
                // still closes.
                this.applyCallback?.Invoke(this.drawingsPriceAdjustment, this.drawingsPriceAdjustmentOffset);

                // Reached only when the callback returned normally, so a successful rollover and
                // the cancel button share one close path.
                this.CancelCommand.Execute(null);
            }
            catch (Exception exception)
            {
                this.ErrorText = exception.GetMessageRecursive();

                Core.Instance.Loggers.Log(exception, a.bj.쒁쓸());
            }
            finally
            {
                this.cancellationTokenSource = null;

                this.Progress = null;
            }
        }

        private void Cancel(object parameter)
        {
            this.cancellationTokenSource?.Cancel();

            // The parameter is passed on to the close action, which the hosting plugin ignores.
            this.closeCallback?.Invoke(parameter);
        }
    }
}
