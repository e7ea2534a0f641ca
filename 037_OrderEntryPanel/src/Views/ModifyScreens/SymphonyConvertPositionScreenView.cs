/*
 * Close-position screen variant that adds a bindable Product value and builds the action button's
 * caption from it.
 */
using System.Collections.Generic;
using TradingPlatform.BusinessLayer.DataBinding;

namespace OrderEntryPanel.Views.ModifyScreens
{
    public class SymphonyConvertPositionScreenView : ClosePositionScreenView
    {
        #region Fields

        private string product;
        #endregion Fields

        #region Properties

        [Bindable(nameof(Product))]
        private string Product
        {
            get => product;
            set => SetValue(ref product, value, null, nameof(Product));
        }

        /// <summary>
        /// The string is built before localization, so Product "X" looks up "Convert with X"; a
        /// null Product gives "Convert with ".
        /// </summary>
        private protected override string ButtonText => 
            "Convert with " + Product;

        private protected override string QuantityText =>
            "Quantity";
        #endregion Properties

        protected override void BindContext()
        {
            base.BindContext();
            Bind(this, nameof(Product));
        }
    }
}
