using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace BacktestOptimizePanel;

/// <summary>
/// Represents a view controller whose HTML element can be collapsed and expanded
/// by clicking its collapse button.
/// </summary>
internal class CollapsableViewController : ViewController
{
    #region Props

    /// <summary>
    /// Gets the HTML element identifier for the main HTML element.
    /// Could be overridden to support additional HTML elements.
    /// </summary>
    protected override string? MainElementId { get => ElementId; }

    #endregion // Props


    #region Fields

    /// <summary>
    /// Indicates whether the element is collapsed.
    /// </summary>
    private bool _collapsed = false;

    /// <summary>
    /// The HTML element identifier for the "Collapse by button" button.
    /// </summary>
    private readonly string _collapseByButtonElementId;

    #endregion // Fields


    #region Constructors

    public CollapsableViewController(IHtmlBindable target, string elementId)
        : base(target, elementId)
    {
        // The collapse button's id is this element's id plus a fixed suffix, so the HTML must
        // follow that naming.
        _collapseByButtonElementId = ElementId + Strings.CollapsableElementIdSuffix;
    }

    #endregion // Constructors


    #region Props

    /// <summary>
    /// Setting the same value again does nothing, which avoids a redundant HTML update. A change
    /// hides or shows the element through its class.
    /// </summary>
    private bool Collapsed
    {
        get => _collapsed;
        set
        {
            if (_collapsed == value)
            {
                return;
            }

            _collapsed = value;
            BindedObject.UpdateHtml(ElementId, _collapsed
                ? TradingPlatform.PresentationLayer.Plugins.HtmlAction.Hide
                : TradingPlatform.PresentationLayer.Plugins.HtmlAction.Show, Strings.Class);
        }
    }

    #endregion // Props

    #region Inherited

    protected override void SubscribeEvents()
    {
        base.SubscribeEvents();

        // Registered in the capture phase, and removed again in UnsubscribeEvents.
        BindedObject.AddEventHandler(_collapseByButtonElementId, Strings.MouseClick, OnCollapseByButtonMouseClick, true, Strings.MouseClickCapture);
    }

    protected override void UnsubscribeEvents()
    {
        base.UnsubscribeEvents();

        BindedObject.RemoveEventHandler(_collapseByButtonElementId, Strings.MouseClick, OnCollapseByButtonMouseClick);
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Each click flips the state between collapsed and expanded.
    /// </summary>
    private void OnCollapseByButtonMouseClick(string elementId, object eventData) => Collapsed = !Collapsed;

    #endregion // Private methods
}
