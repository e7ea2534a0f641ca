using SimulationEnvironmentControls.Models;
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

#nullable enable

namespace SimulationEnvironmentControls.ViewControllers
{
  /// <summary>
  /// Represents replay market symbol item view
  /// </summary>
  public sealed class SymbolItemViewController : TemplateViewController
  {
    private readonly SymbolLookupViewController symbolLookupViewController;
    private readonly ButtonViewController settingsButton;
    private readonly ButtonViewController removeButton;
    private readonly SymbolItem symbolItemItem;

    /// <summary>
    /// Init new instance of <see cref="SymbolItemViewController"/>
    /// </summary>
    /// <param name="bindedObject">Binding object</param>
    /// <param name="parentId">Parent identifier</param>
    /// <param name="SymbolItem">Init <see cref="SymbolItem" /></param>
    public SymbolItemViewController(IHtmlBindable bindedObject, string parentId, SymbolItem SymbolItem)
      : base(bindedObject, "symbol_item", parentId)
    {
      symbolItemItem = SymbolItem;
      // The lookup only offers tick-replay symbols from REST, local-memory or simulation
      // connections, so an item can never hold a live symbol.
      symbolLookupViewController = new SymbolLookupViewController(BindedObject, ElementId + ":symbol_lookup")
      {
        Filtration = new SymbolLookupViewControllerFiltration() { FiltrationType = SymbolLookupViewControllerFiltrationType.Hard, SymbolTypelist = [SymbolType.TickReplay], ConnectionTypelist = [ConnectionType.REST, ConnectionType.LocalMemory, ConnectionType.Simulation] },
      };
      settingsButton = new ButtonViewController(BindedObject, ElementId + ":settings");
      removeButton = new ButtonViewController(BindedObject, ElementId + ":remove");
    }

    /// <summary>
    /// Event happened when user request removing for symbol item 
    /// </summary>
    public event Action<SymbolItem>? RemoveSymbolItem = null;

    /// <summary>
    /// Event happened when user request settings for symbol item 
    /// </summary>
    public event Action<SymbolItem>? RequestSettingsForSymbolItem = null;

    /// <summary>
    /// Remove current view from screen
    /// </summary>
    public void Remove()
    {
      // The markup is removed before Dispose so the element leaves the page even though Dispose
      // unhooks the child controls first.
      BindedObject.UpdateHtml(this.ElementId, HtmlAction.Remove, string.Empty);
      this.Dispose();
    }

    /// <summary>
    /// Focus current control
    /// </summary>
    public override void Focus()
    {
      symbolLookupViewController?.Focus();
    }

    /// <summary>
    /// Localize current view controller and elements
    /// </summary>
    public override void Localize()
    {
      base.Localize();
      symbolLookupViewController.Localize();
      settingsButton.Tooltip = loc._("Symbol parameters");
      removeButton.Tooltip = loc._("Remove symbol");
    }

    /// <summary>
    /// Happened when view controller initialize
    /// </summary>
    protected override void OnInitialize()
    {
      base.OnInitialize();
      // Subscribing here lets changes made to the item from outside, such as restored settings,
      // reach the lookup control.
      symbolItemItem.SymbolChanged += this.Symboltem_SymbolChanged;

      symbolLookupViewController.Initialize();
      // Set after Initialize; the lookup must also list historical symbols for replay.
      symbolLookupViewController.AddHistoricaSymbols = true;
      symbolLookupViewController.ValueChanged += SymbolLookupViewController_ValueChanged;
      // Assigning the selection may raise ValueChanged, which only writes the same symbol back to
      // the item.
      symbolLookupViewController.SelectedSymbol = symbolItemItem.Symbol;

      settingsButton.Initialize();
      settingsButton.Click += SettingsButton_Click;

      removeButton.Initialize();
      removeButton.Click += RemoveButton_Click;
    }

    /// <summary>
    /// Happened when populate view controller in orders to fill initial values
    /// </summary>
    protected override void OnPopulate()
    {
      base.OnPopulate();
      symbolLookupViewController.Populate();
      settingsButton.Populate();
      removeButton.Populate();
    }

    /// <summary>
    /// Desposed current view controller
    /// </summary>
    public override void Dispose()
    {
      // Handlers are detached before each child is disposed so a late event cannot reach a
      // disposed controller.
      symbolLookupViewController.ValueChanged -= SymbolLookupViewController_ValueChanged;
      symbolLookupViewController.Dispose();

      settingsButton.Click -= SettingsButton_Click;
      settingsButton.Dispose();

      removeButton.Click -= RemoveButton_Click;
      removeButton.Dispose();

      base.Dispose();
    }

    /// <summary>
    /// Event happened when symbol item property SymbolChanged is changed
    /// </summary>
    private void Symboltem_SymbolChanged()
    {
      if (symbolLookupViewController is null)
        return;

      // The equality check stops a loop between the item's SymbolChanged and the lookup's
      // ValueChanged.
      if (symbolItemItem.Symbol == symbolLookupViewController.SelectedSymbol)
        return;

      symbolLookupViewController.SelectedSymbol = symbolItemItem.Symbol;
    }

    /// <summary>
    /// Event happened when user changed controller value 
    /// </summary>
    /// <param name="viewController">Changed value inside view controller</param>
    private void SymbolLookupViewController_ValueChanged(ViewController viewController)
    {
      // A cleared lookup sets the item's symbol to null; such items are skipped when settings are
      // built.
      symbolItemItem.Symbol = symbolLookupViewController?.SelectedSymbol;
    }

    /// <summary>
    /// Event happened when user pressed remove button 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void RemoveButton_Click(object? sender, EventArgs e)
    {
      // This controller does not remove the item itself; the subscriber decides and then calls
      // Remove.
      RemoveSymbolItem?.Invoke(symbolItemItem);
    }

    /// <summary>
    /// Event happened when user pressed settings button 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void SettingsButton_Click(object? sender, EventArgs e)
    {
      RequestSettingsForSymbolItem?.Invoke(symbolItemItem);
    }
  }
}
