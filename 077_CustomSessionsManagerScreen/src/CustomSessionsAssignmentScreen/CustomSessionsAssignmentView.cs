/*
 * Builds the assignment editor's controls over an HTML browser and binds each one to a view model
 * value, so choices cascade. Picking a connection fills and enables the exchange list, picking an
 * exchange enables the symbol-type choice, and choosing the Specific type enables the symbol
 * lookup. Every controller is created, initialized and populated in the constructor, bound in
 * BindContext, relabelled in Localize and released in Dispose. The view holds no selection state
 * of its own: values, item lists and enabled flags all come from the bound view model, mostly
 * through converters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CustomSessionsManagerScreen.Converters;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Converters;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace CustomSessionsManagerScreen.CustomSessionsAssignmentScreen
{
    public class CustomSessionsAssignmentView : BindableView, ILocalizable
    {
        /// <summary>
        /// Text of the leading entry in the connection and exchange lists; the view model also
        /// compares the connection id against this text to treat it as the all-connections choice.
        /// </summary>
        internal const string ALL = "All";

        private readonly DropDownViewController _connectionDropDown;
        private readonly DropDownViewController _exchangeDropDown;
        private readonly DropDownViewController _symbolAssignmentTypeDropDown;
        private readonly SymbolLookupViewController _symbolLookup;
        private readonly DropDownViewController _containerDropDown;
        private readonly ButtonViewController _okButton;
        private readonly ButtonViewController _cancelButton;

        /// <summary>
        /// Each controller is created against the same browser with an element id, then initialized
        /// and populated before BindContext binds it; only the symbol-type dropdown gets fixed
        /// items here rather than a bound list.
        /// </summary>
        public CustomSessionsAssignmentView(IHtmlBindable browser)
        {
            _connectionDropDown = new DropDownViewController(browser, CustomSessionsAssignmentViewModel.Id.Connection);
            _connectionDropDown.Initialize();
            _connectionDropDown.Populate();

            _exchangeDropDown = new DropDownViewController(browser, CustomSessionsAssignmentViewModel.Id.SelectedExchange);
            _exchangeDropDown.Initialize();
            _exchangeDropDown.Populate();

            // One item per SymbolAssignmentType value, in enum order, showing its localized
            // description and carrying the enum value itself as the item value.
            _symbolAssignmentTypeDropDown = new DropDownViewController(browser, CustomSessionsAssignmentViewModel.Id.SymbolAssignmentTypeDropDown)
            {
                Items = Enum.GetValues(typeof(SymbolAssignmentType)).Cast<SymbolAssignmentType>().Select(e =>
                    new ComboItem(e.GetDescription().Localize(id: nameof(CustomSessionsAssignmentView)), e)).ToList()
            };
            _symbolAssignmentTypeDropDown.Initialize();
            _symbolAssignmentTypeDropDown.Populate();

            _symbolLookup = new SymbolLookupViewController(browser, CustomSessionsAssignmentViewModel.Id.SelectedSymbol);
            _symbolLookup.Initialize();
            _symbolLookup.Populate();

            _containerDropDown = new DropDownViewController(browser, CustomSessionsAssignmentViewModel.Id.SelectedContainer);
            _containerDropDown.Initialize();
            _containerDropDown.Populate();

            _okButton = new ButtonViewController(browser, CustomSessionsAssignmentViewModel.Id.OkButton);
            _okButton.Initialize();
            _okButton.Populate();

            _cancelButton = new ButtonViewController(browser, CustomSessionsAssignmentViewModel.Id.CancelButton);
            _cancelButton.Initialize();
            _cancelButton.Populate();
        }

        protected override void BindContext()
        {
            base.BindContext();

            //Bind connection dropdown

            Bind(_connectionDropDown, CustomSessionsAssignmentViewModel.Id.Items, CustomSessionsAssignmentViewModel.Id.ConnectionList).
                WithConvertor(new ValueConverter<string[]>(e =>
                {
                    // The list always starts with an All entry whose value is null, so two
                    // connection ids yield three items.
                    var items = new List<ComboItem>
                    {
                        new(ALL, null)
                    };
                    // Names come from the connection registry; if the lookup for an id yields
                    // null, the item keeps the id as its value but gets a null name.
                    items.AddRange(e.Select(e => new ComboItem(Core.Instance.Connections[e]?.Name, e)));
                    return items;
                })).ApplyValue();

            Bind(_connectionDropDown, CustomSessionsAssignmentViewModel.Id.SelectedItem, CustomSessionsAssignmentViewModel.Id.Connection).
                WithConvertor(new ConnectionIdToComboItemConverter()).
                ApplyValue();

            //Bind exchange dropdown

            Bind(_exchangeDropDown, CustomSessionsAssignmentViewModel.Id.Items, CustomSessionsAssignmentViewModel.Id.ExchangeList).
                WithConvertor(new ValueConverter<Exchange[]>(e =>
                    {
                        // The same leading null-valued All entry, followed by one item per
                        // exchange labelled with its exchange name.
                        var items = new List<ComboItem>
                        {
                            new(ALL, null)
                        };
                        items.AddRange(e.Select(e => new ComboItem(e.ExchangeName, e)));
                        return items;
                    })). 
                ApplyValue();

            Bind(_exchangeDropDown, CustomSessionsAssignmentViewModel.Id.SelectedItem, CustomSessionsAssignmentViewModel.Id.SelectedExchange).
                WithConvertor(new ExchangeToComboItemConverter()). 
                ApplyValue();

            // The exchange list stays disabled until a concrete connection is chosen: null, empty
            // and the All text all yield false.
            Bind(_exchangeDropDown, CustomSessionsAssignmentViewModel.Id.Enabled, CustomSessionsAssignmentViewModel.Id.Connection).
                WithConvertor(new ValueConverter<string>(e => !string.IsNullOrEmpty(e) && e != ALL)).
                ApplyValue();

            //Bind symbol assignment type dropdown

            Bind(_symbolAssignmentTypeDropDown, CustomSessionsAssignmentViewModel.Id.SelectedItem, CustomSessionsAssignmentViewModel.Id.SelectedSymbolAssignmentType).
                WithConvertor(new EnumToComboItemConverter()).
                ApplyValue();

            // The symbol-type choice is enabled only once an exchange is selected; the view model
            // also resets the type to All whenever the exchange is cleared.
            Bind(_symbolAssignmentTypeDropDown, CustomSessionsAssignmentViewModel.Id.Enabled, CustomSessionsAssignmentViewModel.Id.SelectedExchange).
                WithConvertor(new ValueConverter<Exchange>(e => e != null)).
                ApplyValue();

            //Bind symbol lookup

            Bind(_symbolLookup, CustomSessionsAssignmentViewModel.Id.SelectedSymbol).
                ApplyValue();

            // The lookup takes input only for the Specific type, matching the view model's rule
            // that Specific without a symbol is invalid.
            Bind(_symbolLookup, CustomSessionsAssignmentViewModel.Id.LookupEnabled, CustomSessionsAssignmentViewModel.Id.SelectedSymbolAssignmentType).
                WithConvertor(new ValueConverter<SymbolAssignmentType>(e => e == SymbolAssignmentType.Specific)).
                ApplyValue();

            // The symbol filter is bound to both the connection and the exchange, so whichever of
            // the two changes last feeds the filter through SymbolToValueConverter.
            Bind(_symbolLookup, CustomSessionsAssignmentViewModel.Id.SymbolFilter, CustomSessionsAssignmentViewModel.Id.Connection).
                WithConvertor(new SymbolToValueConverter()).
                ApplyValue();

            Bind(_symbolLookup, CustomSessionsAssignmentViewModel.Id.SymbolFilter, CustomSessionsAssignmentViewModel.Id.SelectedExchange).
                WithConvertor(new SymbolToValueConverter()).
                ApplyValue();

            //Bind container dropdown

            Bind(_containerDropDown, CustomSessionsAssignmentViewModel.Id.Items, CustomSessionsAssignmentViewModel.Id.ContainerList).
                WithConvertor(new ValueConverter<CustomSessionsContainer[]>(e => e.Select(e => new ComboItem(e.Name, e)).ToList())).
                ApplyValue();

            // The container list bound above has no All entry; while the selected container is
            // null, the view model keeps IsValid false.
            Bind(_containerDropDown, CustomSessionsAssignmentViewModel.Id.SelectedItem, CustomSessionsAssignmentViewModel.Id.SelectedContainer).
                WithConvertor(new ContainerToComboItemConverter()).
                ApplyValue();

            //Bind ok button

            Bind(_okButton, CustomSessionsAssignmentViewModel.Id.Command).
                ApplyValue();

            // Ok is enabled straight from IsValid, which requires a container and, for the
            // Specific type, a symbol.
            Bind(_okButton, CustomSessionsAssignmentViewModel.Id.Enabled, CustomSessionsAssignmentViewModel.Id.IsValid).
                ApplyValue();

            //Bind cancel button

            Bind(_cancelButton, CustomSessionsAssignmentViewModel.Id.Command, CustomSessionsAssignmentViewModel.Id.CancelCommand).
                ApplyValue();

            // Cancel is enabled only while the Editing value is true.
            Bind(_cancelButton, CustomSessionsAssignmentViewModel.Id.Enabled, CustomSessionsAssignmentViewModel.Id.Editing).
                ApplyValue();
        }

        /// <summary>
        /// Releases the base first, then each of the seven controllers created in the constructor.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            _connectionDropDown.Dispose();
            _exchangeDropDown.Dispose();
            _symbolAssignmentTypeDropDown.Dispose();
            _symbolLookup.Dispose();
            _containerDropDown.Dispose();
            _okButton.Dispose();
            _cancelButton.Dispose();
        }

        /// <summary>
        /// Display texts are localized under this view's name; the exchange, symbol-type and
        /// sessions labels use the view model's Id constants as source text, the rest use literal
        /// strings.
        /// </summary>
        public void Localize()
        {
            _connectionDropDown.Label = "Connection".Localize(id: nameof(CustomSessionsAssignmentView));
            _exchangeDropDown.Label = CustomSessionsAssignmentViewModel.Id.Exchange.Localize(id: nameof(CustomSessionsAssignmentView));
            _symbolAssignmentTypeDropDown.Label = CustomSessionsAssignmentViewModel.Id.Symbol.Localize(id: nameof(CustomSessionsAssignmentView));
            _containerDropDown.Label = CustomSessionsAssignmentViewModel.Id.Sessions.Localize(id: nameof(CustomSessionsAssignmentView));
            _okButton.Text = "Ok".Localize(id: nameof(CustomSessionsAssignmentView));
            _cancelButton.Text = "Cancel".Localize(id: nameof(CustomSessionsAssignmentView));             
        }
    }
}
