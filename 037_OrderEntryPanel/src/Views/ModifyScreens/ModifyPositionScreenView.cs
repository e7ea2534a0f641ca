/*
 * Adds stop-loss and take-profit brackets that work against an open position to the position
 * screen. Initialize builds both after the base screen. BindContext links each one to symbol,
 * account, its position bracket property and the position's side, quantity and open price. Timer
 * ticks and localization go to both after the base call, and disposal of both comes before it.
 */
using OrderEntryPanel.ViewControllers.Brackets.Single.Behaviors;
using OrderEntryPanel.ViewControllers.Brackets.Single.BracketViewController;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Converters;
using TradingPlatform.PresentationLayer.Plugins;

namespace OrderEntryPanel.Views.ModifyScreens
{
    public class ModifyPositionScreenView : PositionScreenView
    {
        private BracketViewController stopLossVC;
        private BracketViewController takeProfitVC;

        public override void Initialize(INativeWindow window)
        {
            base.Initialize(window);
            
            // CalculateForPosition is set in the initializer, so it is in place before Initialize
            // and Populate; behavior objects are passed here, not strategy objects.
            this.stopLossVC = new BracketViewController(window.Browser, L10n.Strings.StopLoss, new StopLossBehavior())
            {
                CalculateForPosition = true
            };
            this.stopLossVC.Initialize();
            this.stopLossVC.Populate();
            
            this.takeProfitVC = new BracketViewController(window.Browser, L10n.Strings.TakeProfit, new TakeProfitBehavior())
            {
                CalculateForPosition = true
            };
            this.takeProfitVC.Initialize();
            this.takeProfitVC.Populate();
        }

        protected override void BindContext()
        {
            base.BindContext();
        
            this.BindBracket(this.stopLossVC, L10n.Strings.PositionStopLossProperty);
            this.BindBracket(this.takeProfitVC, L10n.Strings.PositionTakeProfitProperty);
        }
        
        /// <summary>
        /// Side, quantity and open price come from the Position, and a null position gives null for
        /// each; unlike the order screen, there is no active-mode, trigger-price, converter or
        /// predicate binding.
        /// </summary>
        private void BindBracket(IBindableEntity sender, string propertyName)
        {
            this.Bind(sender, L10n.Strings.SymbolProperty);
            this.Bind(sender, L10n.Strings.AccountProperty);
            this.Bind(sender, L10n.Strings.Bracket, propertyName);
            this.Bind(sender, L10n.Strings.SideProperty, L10n.Strings.PositionProperty)
                .WithConvertor(new ValueConverter<Position>(value => value?.Side));
            this.Bind(sender, L10n.Strings.Quantity, L10n.Strings.PositionProperty)
                .WithConvertor(new ValueConverter<Position>(value => value?.Quantity));
            this.Bind(sender, L10n.Strings.OpenPrice, L10n.Strings.PositionProperty)
                .WithConvertor(new ValueConverter<Position>(value => value?.OpenPrice));
        }

        /// <summary>
        /// Both brackets are ticked after the base screen.
        /// </summary>
        public override void OnTimerTick()
        {
            base.OnTimerTick();
        
            this.stopLossVC.OnTimerTick();
            this.takeProfitVC.OnTimerTick();
        }

        public override void Localize()
        {
            base.Localize();
            
            this.stopLossVC.Localize();
            this.takeProfitVC.Localize();
        }

        /// <summary>
        /// No event handlers are attached on this screen, so the brackets are only disposed, before
        /// the base.
        /// </summary>
        public override void Dispose()
        {
            this.stopLossVC.Dispose();
            this.takeProfitVC.Dispose();
            
            base.Dispose();
        }
    }
}
