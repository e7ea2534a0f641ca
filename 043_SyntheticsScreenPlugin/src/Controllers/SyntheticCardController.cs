/*
 * Wraps one synthetic's card on the screen and re-raises its events with the card itself as the
 * sender, so the screen can tell which card acted. The constructor forwards the base class's
 * close, rename and collapse events into private delegates. OnInitialize adds the clone button's
 * click and the card element's contextmenu handler, and Dispose removes both before the base
 * dispose. The screen attaches through the Subscribe and Unsubscribe pairs. Every raise uses
 * ?.Invoke, so an event with no subscriber does nothing.
 */
namespace SyntheticsScreenPlugin.Controllers;

using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

/// <summary>
/// The screen's card of one synthetic: the card controller (SyntheticController) with the screen's subscriptions
/// (remove, rename, collapse, context menu on the card's right click, clone button).
/// </summary>
internal sealed class SyntheticCardController : SyntheticController
{
    /// <summary>
    /// DOM event name registered on the card's element in OnInitialize and removed in Dispose; both
    /// calls have to use this same name for the removal to match.
    /// </summary>
    private const string ContextMenuEvent = "contextmenu";
    /// <summary>
    /// Its id is built from the card's ElementId, so it follows whatever id the card has.
    /// </summary>
    private readonly ButtonViewController cloneButton;
    /// <summary>
    /// Private delegates rather than events: callers reach them only through the Subscribe and
    /// Unsubscribe methods below, and each raise passes this card as the last argument.
    /// </summary>
    private Action<bool, SyntheticCardController> removeRequested;
    private Action<string, SyntheticCardController> nameChanged;
    private Action<SyntheticCardController> contextMenuRequested;
    private Action<SyntheticCardController> collapsedChanged;
    private Action<SyntheticCardController> cloneRequested;

    public SyntheticCardController(IHtmlBindable bindedObject, Synthetic synthetic, string containerId)
        : base(bindedObject, synthetic, containerId)
    {
        this.cloneButton = new ButtonViewController(bindedObject, this.ElementId + "_clone");
        // The base sender is discarded and this card is passed in its place, with the isExisting
        // flag forwarded unchanged.
        this.CloseRequested += (isExisting, _) => this.removeRequested?.Invoke(isExisting, this);
        this.NameChanged += (name, _) => this.nameChanged?.Invoke(name, this);
        this.CollapsedChanged += _ => this.collapsedChanged?.Invoke(this);
    }

    protected override void OnInitialize()
    {
        base.OnInitialize();
        this.cloneButton.Initialize();
        this.cloneButton.Click += this.OnCloneClick;
        // A right click anywhere on the card's element reaches OnContextMenu, which ignores both
        // the element id and the arguments.
        this.BindedObject.AddEventHandler(this.ElementId, ContextMenuEvent, this.OnContextMenu);
    }

    public override void Dispose()
    {
        // Handlers come off before base.Dispose, in the reverse order of OnInitialize.
        this.cloneButton.Click -= this.OnCloneClick;
        this.BindedObject.RemoveEventHandler(this.ElementId, ContextMenuEvent, this.OnContextMenu);
        base.Dispose();
    }

    /// <summary>Shows the synthetic again after Core changed it.</summary>
    public void Reload()
    {
        // The revert runs before OnUpdate, so the redraw shows what the synthetic holds; swapping
        // the two would redraw first and revert afterwards.
        this.RevertChanges();
        this.OnUpdate();
    }

    public void SubscribeRemoveRequested(Action<bool, SyntheticCardController> handler) => this.removeRequested += handler;
    public void UnsubscribeRemoveRequested(Action<bool, SyntheticCardController> handler) => this.removeRequested -= handler;
    public void SubscribeNameChanged(Action<string, SyntheticCardController> handler) => this.nameChanged += handler;
    public void UnsubscribeNameChanged(Action<string, SyntheticCardController> handler) => this.nameChanged -= handler;
    public void SubscribeContextMenuRequested(Action<SyntheticCardController> handler) => this.contextMenuRequested += handler;
    public void UnsubscribeContextMenuRequested(Action<SyntheticCardController> handler) => this.contextMenuRequested -= handler;
    public void SubscribeCollapsedChanged(Action<SyntheticCardController> handler) => this.collapsedChanged += handler;
    public void UnsubscribeCollapsedChanged(Action<SyntheticCardController> handler) => this.collapsedChanged -= handler;
    public void SubscribeCloneRequested(Action<SyntheticCardController> handler) => this.cloneRequested += handler;
    public void UnsubscribeCloneRequested(Action<SyntheticCardController> handler) => this.cloneRequested -= handler;

    private void OnCloneClick(object sender, EventArgs e) => this.cloneRequested?.Invoke(this);

    private void OnContextMenu(string elementId, object args) => this.contextMenuRequested?.Invoke(this);
}
