/*
 * Row cell for a child symbol, holding a checkbox and a symbol lookup; the lookup is limited to
 * one connection's symbols when a connection id is given. Both child controls are created in the
 * constructor but are only initialized and populated from the matching lifecycle overrides.
 * BindContext wires the checkbox and the lookup to the Value key, and takes the lookup's display
 * data from a binding name chosen by the caller.
 */
namespace LocalCopyTradingPanel.ViewControllers.Table;

using Convertors;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using DataBinding = TradingPlatform.BusinessLayer.DataBinding;

public class ChildSymbolViewController : TemplateViewController
{
    /// <summary>
    /// Holds the binding key that feeds the lookup's DataToDisplay, so each row can point at a
    /// different symbol property.
    /// </summary>
    private readonly string _symbolBindingName;

    private readonly CheckBoxViewController _checkBox;
    private readonly SymbolLookupViewController _symbolLookup;

    public ChildSymbolViewController(IHtmlBindable bindedObject, string parentId, string symbolBindingName, string connectionId) : base(bindedObject, Constants.TemplateTableRowChildSymbol, parentId)
    {
        _symbolBindingName = symbolBindingName;

        _checkBox = new CheckBoxViewController(bindedObject, ElementId + Components.CheckBoxUseOwnSymbol);
        _symbolLookup = new SymbolLookupViewController(bindedObject, ElementId + Components.SymbolLookup);

        // set filtration on symbol lookup
        if (!string.IsNullOrEmpty(connectionId))
        {
            _symbolLookup.Filtration = new()
            {
                FiltrationType = SymbolLookupViewControllerFiltrationType.Include,
                ConnectionIds = new List<string>(1) { connectionId }
            };
        }
    }

    protected override void OnInitialize()
    {
        base.OnInitialize();

        _checkBox.Initialize();
        _symbolLookup.Initialize();
    }

    protected override void OnPopulate()
    {
        base.OnPopulate();

        _checkBox.Populate();
        _symbolLookup.Populate();
    }

    protected override void BindContext()
    {
        base.BindContext();

        // The converter negates the bool, so a true Value pairs with a false Disabled state, and
        // the reverse.
        Bind(_checkBox, Keys.Value, Properties.Disabled)
            .WithConvertor(new DataBinding.Converters.ValueConverter<bool>(e => !e))
            .ApplyValue();
        Bind(_checkBox, Properties.Checked, Keys.Value)
            .ApplyValue();
        Bind(_symbolLookup, Keys.Value)
            .ApplyValue();
        Bind(_symbolLookup, Keys.DataToDisplay, _symbolBindingName)
            .ApplyValue();
        // The predicate skips updates whose source entity is the lookup itself, so changes the
        // lookup raises do not feed back into its own Disabled state.
        Bind(_symbolLookup, Properties.Disabled)
            .WithPredicate(entity => entity != _symbolLookup)
            .ApplyValue();
    }

    public override void Dispose()
    {
        _checkBox.Dispose();
        _symbolLookup.Dispose();

        base.Dispose();
    }
}
