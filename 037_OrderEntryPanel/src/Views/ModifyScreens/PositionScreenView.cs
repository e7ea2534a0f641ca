/*
 * Read-only position summary screen. Initialize adds eleven labelled info rows through the base
 * class, and BindContext then binds each row's Value, and for some rows its Color, to context
 * properties. Converters turn Account, Position, Symbol and PnLItem objects into display strings.
 * A null input converts to null, except on the side row, which falls back to sell and red.
 */
using OrderEntryPanel.ViewControllers.ModifyScreens;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Converters;
using TradingPlatform.PresentationLayer.Plugins;

namespace OrderEntryPanel.Views.ModifyScreens
{
    public class PositionScreenView : ModifyScreenView, IPositionView
    {
        #region Fields

        private InfoViewController accountInfoViewController;
        private InfoViewController positionInfoViewController;
        private InfoViewController symbolConnectionViewController;
        private InfoViewController symbolViewController;
        private InfoViewController sideViewController;
        private InfoViewController positionStatusViewController;
        private InfoViewController lastPriceViewController;
        private InfoViewController quantityViewController;
        private InfoViewController openPriceViewController;
        private InfoViewController currentPnlViewController;
        private InfoViewController openPnlViewController;
        private bool displayQuantityInLots;
        #endregion Fields

        #region Properties

        /// <summary>
        /// This value is passed straight to Symbol.FormatQuantity when the Position value is
        /// converted, so a change shows up on the next conversion.
        /// </summary>
        public bool DisplayQuantityInLots
        {
            get => displayQuantityInLots;
            set => displayQuantityInLots = value;
        }
        #endregion Properties

        #region Methods

        public override void Initialize(INativeWindow window)
        {
            // The buttons come from the base; rows are then added in this order, which is also
            // their order in the localize and dispose loops.
            base.Initialize(window);
            accountInfoViewController = AddInfoController(window.Browser, "Account:");
            positionInfoViewController = AddInfoController(window.Browser, "Order Id:");
            symbolConnectionViewController = AddInfoController(window.Browser, "Connection:");
            symbolViewController = AddInfoController(window.Browser, "Symbol:");
            sideViewController = AddInfoController(window.Browser, "Side:");
            positionStatusViewController = AddInfoController(window.Browser, "Position:");
            lastPriceViewController = AddInfoController(window.Browser, "Last Price:");
            quantityViewController = AddInfoController(window.Browser, "Quantity:");
            openPriceViewController = AddInfoController(window.Browser, "Open Price:");
            currentPnlViewController = AddInfoController(window.Browser, "Current PnL:");
            openPnlViewController = AddInfoController(window.Browser, "Open PnL:");
        }

        protected override void BindContext()
        {
            // The base button bindings are applied before the row bindings.
            base.BindContext();

            // The account row shows the account's current name, and a null account gives null.
            Bind(accountInfoViewController, "Value", "Account").WithConvertor(new ValueConverter<Account>(p => p == null ? null : p.GetCurrentName())).ApplyValue();
            Bind(positionInfoViewController, "Value", "Position").WithConvertor(new ValueConverter<Position>(p => p?.Id)).ApplyValue();
            Bind(symbolConnectionViewController, "Value", "Symbol").WithConvertor(new ValueConverter<Symbol>(p => p == null ? null : p.Connection?.Name)).ApplyValue();
            Bind(symbolViewController, "Value", "Symbol").WithConvertor(new ValueConverter<Symbol>(p => p?.Name)).ApplyValue();
            // Only Side.Buy reads "buy"; a null position or any other side reads "sell", which
            // matches the red colour on the next line.
            Bind(sideViewController, "Value", "Position").WithConvertor(new ValueConverter<Position>(p => p == null || p.Side != Side.Buy ? "sell" : "buy")).ApplyValue();
            Bind(sideViewController, "Color", "Position").WithConvertor(new ValueConverter<Position>(p => p == null || p.Side != Side.Buy ? "red" : "blue")).ApplyValue();
            Bind(positionStatusViewController, "Value", "Position").WithConvertor(new ValueConverter<Position>(FormatPositionQuantity)).ApplyValue();
            Bind(lastPriceViewController, "Value", "Position").WithConvertor(new ValueConverter<Position>(p => p?.Symbol?.FormatPriceWithMaxPrecision(p.OpenPrice))).ApplyValue();
            // The Quantity and Color bindings on this row take context values with no converter.
            Bind(quantityViewController, "Value", "Quantity").ApplyValue();
            Bind(quantityViewController, "Color").ApplyValue();

            Pnl(openPriceViewController, "GrossPnL");
            Bind(currentPnlViewController, "Value", "Fee").WithConvertor(new ValueConverter<PnLItem>(p => p?.Format())).ApplyValue();
            Pnl(openPnlViewController, "NetPnL");

        }
        #endregion Methods

        /// <summary>
        /// Binds a PnL row's text and colour to one PnLItem property. The text comes from Format().
        /// The colour is green when Value &gt;= 0, so a zero PnL is green, and red when negative,
        /// for example -12.5 gives red. A null item gives null for both.
        /// </summary>
        private void Pnl(InfoViewController infoViewController, string property)
        {
            Bind(infoViewController, "Value", property).WithConvertor(new ValueConverter<PnLItem>(p => p?.Format())).ApplyValue();
            Bind(infoViewController, "Color", property).WithConvertor(new ValueConverter<PnLItem>(p => p == null ? null : p.Value >= 0d ? "green" : "red")).ApplyValue();
        }

        /// <summary>
        /// Signs the quantity by side before formatting: a Sell position of 3 is formatted as -3,
        /// and a Buy of 3 as 3. Returns null when the position or its symbol is null.
        /// </summary>
        private object FormatPositionQuantity(Position position)
        {
            return position?.Symbol?.FormatQuantity((position.Side == Side.Buy ? 1 : -1) * position.Quantity, DisplayQuantityInLots, false);
        }
    }
}
