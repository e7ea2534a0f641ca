/*
 * Row cell for a parent symbol, holding a remove button and a symbol lookup. The lookup is
 * restricted to one connection when an id is given. Controls are constructed up front, then
 * initialized and populated within the row's own lifecycle. BindContext gives the button the row's
 * context, routes its click to DeleteCommand and shows ParentSymbol in the lookup.
 */
namespace LocalCopyTradingPanel.ViewControllers.Table;

using Convertors;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

public class ParentSymbolViewController : TemplateViewController
{
    private readonly ButtonViewController _removeButton;
    private readonly SymbolLookupViewController _symbolLookup;

    public ParentSymbolViewController(IHtmlBindable bindedObject, string connectionId, string parentId = null) : base(bindedObject, Constants.TemplateTableRowParentSymbol, parentId)
    {
        _removeButton = new ButtonViewController(bindedObject, ElementId + Components.RemoveButton);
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

        _removeButton.Initialize();
        _symbolLookup.Initialize();
    }

    protected override void OnPopulate()
    {
        base.OnPopulate();

        _removeButton.Populate();
        _symbolLookup.Populate();
    }

    protected override void BindContext()
    {
        base.BindContext();

        // The button receives the row's context before its Click binding is created.
        _removeButton.BindingContext = BindingContext;

        Bind(_removeButton, Properties.Click, Keys.DeleteCommand)
            .ApplyValue();
        Bind(_symbolLookup, Keys.DataToDisplay, Keys.ParentSymbol)
            .ApplyValue();
    }

    /// <summary>
    /// The child controls are disposed before the base controller.
    /// </summary>
    public override void Dispose()
    {
        _removeButton.Dispose();
        _symbolLookup.Dispose();

        base.Dispose();
    }
}
