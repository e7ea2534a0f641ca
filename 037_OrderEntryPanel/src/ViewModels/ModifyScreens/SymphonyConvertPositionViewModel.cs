/*
 * A screen variant that converts the position to the product code held in Product, in place of
 * closing it, by sending a custom request from a background task.
 */
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;

namespace OrderEntryPanel.ViewModels.ModifyScreens
{
    public class SymphonyConvertPositionViewModel: ClosePositionViewModel
    {
        #region Fields
        private string _product;

        [Bindable("Product")]
        public string Product
        {
            get => _product;
            set => SetValue(ref _product, value);
        }

        /// <summary>
        /// This header starts the confirmation text built by the base close screen.
        /// </summary>
        private protected override string ConfirmationHeaderText => $"Are you sure you want to convert {Product}";

        #endregion

        private protected override void ClosePositionAsync()
        {
            // The quantity is computed on the calling thread, before the background task begins.
            var quantity = GetCloseQuantity();
            // Read before the task starts: the window closes (and lets go of the position) meanwhile.
            var position = Position;
            // The request runs on a thread-pool task, so the caller does not wait for it to be
            // sent.
            Task.Run(() =>
            {
                var requestParams = new ConvertPositionRequestParameters()
                {
                    Position = position,
                    CloseQuantity = quantity,
                    ProductCode = Product
                };

                Core.Instance.SendCustomRequest(Symbol.ConnectionId, requestParams);
            });
        }
    }
}
