/*
 * A single expression row built from the expression_item template, with a remove button. Clicking
 * the button raises RemoveRequested with this row so that its owner can remove it. IsFirst toggles
 * the first CSS class. The button's initialize, populate and dispose follow the row's own, and its
 * click handler is attached in SubscribeEvents and detached in UnsubscribeEvents.
 */
using System;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers.ExpressionControllers;

internal class ExpressionItemViewController : TemplateViewController
{
    #region Constants

    private const string TEMPLATE_NAME = "expression_item";
    private const string REMOVE_BUTTON_ID = "RemoveButton";
    private const string FIRST_CLASS = "first";

    #endregion

    #region Events

    /// <summary>
    /// Carries the row itself so that a listener handling many rows knows which one to remove.
    /// </summary>
    public event Action<ExpressionItemViewController> RemoveRequested;

    #endregion

    #region Properties

    public bool IsFirst
    {
        get => _isFirst;
        set
        {
            _isFirst = value;
            // Runs without an unchanged-value check, so each assignment sends an HTML update.
            BindedObject.UpdateHtml(ElementId, value ? HtmlAction.AddClass : HtmlAction.RemoveClass, FIRST_CLASS);
        }
    }

    #endregion

    #region Construction and Destruction

    public ExpressionItemViewController(IHtmlBindable bindedObject, string parentId = null)
        : base(bindedObject, TEMPLATE_NAME, parentId)
    {
        // Button id is ElementId followed directly by RemoveButton.
        _removeButton = new ButtonViewController(bindedObject, ElementId + REMOVE_BUTTON_ID);
    }

    #endregion

    #region Overrides

    protected override void OnInitialize()
    {
        base.OnInitialize();
        _removeButton?.Initialize();
    }

    protected override void OnPopulate()
    {
        base.OnPopulate();
        _removeButton?.Populate();
    }

    public override void Dispose()
    {
        base.Dispose();
        _removeButton?.Dispose();
    }

    protected override void SubscribeEvents()
    {
        base.SubscribeEvents();
        _removeButton.Click += RemoveButton_Click;
    }

    protected override void UnsubscribeEvents()
    {
        base.UnsubscribeEvents();
        _removeButton.Click -= RemoveButton_Click;
    }

    #endregion

    #region Private methods

    private void RemoveButton_Click(object sender, EventArgs args) =>
        RemoveRequested?.Invoke(this);

    #endregion

    #region Fields
    private readonly ButtonViewController _removeButton;
    private bool _isFirst;
    #endregion
}
