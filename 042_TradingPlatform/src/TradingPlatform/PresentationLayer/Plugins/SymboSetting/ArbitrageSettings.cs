using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace TradingPlatform.PresentationLayer.Plugins.SymboSetting
{
    /// <summary>
    /// One row of the arbitrage symbol list: a symbol lookup that writes the row's ArbitrageSymbol, and a remove
    /// button. A row is valid once its symbol has a base product and a quoting currency.
    /// </summary>
    internal class ArbitrageSettings : TemplateViewController
    {
        private const string symbolElementID = "symbol"; // symbol lookup
        private const string removeButtonElementID = "removeButton"; // remove button
        private readonly SymbolLookupViewController symbolLookup;
        private readonly ButtonViewController removeButton;

        public ArbitrageSymbol ArbitrageSymbol { get; }

        /// <summary>Raised when a pick makes the row valid or invalid, so the list of valid rows changes.</summary>
        public event Action<ArbitrageSettings> ValueChangedEvent;

        /// <summary>Raised when a pick changes the symbol of a row without changing whether it is valid.</summary>
        public event Action<ArbitrageSettings> SymbolChangedEvent;

        public event Action<ArbitrageSettings> RemoveEvent;

        public ArbitrageSettings(IHtmlBindable bindedObject, ArbitrageSymbol arbitrageSymbol, string parentId)
            : base(bindedObject, nameof(ArbitrageSettings), parentId)
        {
            this.ArbitrageSymbol = arbitrageSymbol;
            this.symbolLookup = new SymbolLookupViewController(bindedObject, this.ElementId + symbolElementID);
            this.removeButton = new ButtonViewController(bindedObject, this.ElementId + removeButtonElementID);
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            this.symbolLookup.Initialize();
            this.removeButton.Initialize();
            // Set before this row listens, so a restored symbol is not reported as a change.
            this.symbolLookup.SelectedSymbol = this.ArbitrageSymbol.Symbol;
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();

            this.symbolLookup.Populate();
            this.removeButton.Populate();
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();

            this.symbolLookup.ValueChanged += this.SymbolLookup_ValueChanged;
            this.removeButton.Click += this.RemoveButton_Click;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            this.symbolLookup.ValueChanged -= this.SymbolLookup_ValueChanged;
            this.removeButton.Click -= this.RemoveButton_Click;
        }

        public override ValidateResult IsValid()
        {
            Symbol symbol = this.ArbitrageSymbol.Symbol;
            if (symbol?.Product == null || symbol.QuotingCurrency == null)
                return new ValidateResult { State = ValidateState.Fail, Reason = loc._(SettingTexts.SetValidSymbol) };

            return new ValidateResult { State = ValidateState.Done };
        }

        public override void Dispose()
        {
            base.Dispose();

            this.symbolLookup.Dispose();
            this.removeButton.Dispose();
        }

        private void SymbolLookup_ValueChanged(ViewController sender)
        {
            bool wasValid = this.IsValid().State == ValidateState.Done;
            this.ArbitrageSymbol.Symbol = this.symbolLookup.SelectedSymbol;

            if (wasValid != (this.IsValid().State == ValidateState.Done))
                this.ValueChangedEvent?.Invoke(this);
            else
                this.SymbolChangedEvent?.Invoke(this);
        }

        private void RemoveButton_Click(object sender, EventArgs e)
        {
            this.RemoveEvent?.Invoke(this);
        }
    }
}
