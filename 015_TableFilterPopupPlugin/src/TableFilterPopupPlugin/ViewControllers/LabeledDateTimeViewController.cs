/*
 * Pairs a text label with the platform's DateTimeViewController, both bound inside this template's
 * element. The inner picker is passed through Initialize, Populate, Dispose and the visibility and
 * enabled updates, its date is exposed as SelectedDate, and its ValueChanged is raised again as
 * this controller's own.
 */
namespace TableFilterPopupPlugin.ViewControllers;

using System;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.DateTimeViewController;


internal sealed class LabeledDateTimeViewController : TemplateViewController
{
    /// <summary>
    /// Created in the constructor against this template's ElementId, so the picker lives inside
    /// this template's element.
    /// </summary>
    private readonly DateTimeViewController dateTimeViewController = null;
    private string text;

    public DateTime? SelectedDate
    {
        get => dateTimeViewController.SelectedDate;
        set => dateTimeViewController.SelectedDate = value;
    }

    public string Text
    {
        get => text;
        set
        {
            // Skips the HTML update when the text has not changed.
            if (text == value)
            {
                return;
            }
            text = value;
            // The label goes into LabelId, an element separate from the picker.
            BindedObject.UpdateHtml(LabelId, HtmlAction.AddInner, text);
        }
    }

    public LabeledDateTimeViewController(IHtmlBindable bindedObject, string templateName, string elementId = null)
        : base(bindedObject, templateName, elementId)
    {
        dateTimeViewController = new DateTimeViewController(bindedObject, ElementId);
    }

    protected override void OnInitialize()
    {
        base.OnInitialize();
        dateTimeViewController.Initialize();
        // Subscribed here and removed in Dispose, so each Initialize and Dispose pair leaves no
        // handler behind.
        dateTimeViewController.ValueChanged += OnDateTimeValueChanged;
    }

    protected override void OnPopulate()
    {
        base.OnPopulate();
        dateTimeViewController.Populate();
    }

    public override void Dispose()
    {
        if (dateTimeViewController != null)
        {
            dateTimeViewController.ValueChanged -= OnDateTimeValueChanged;
            dateTimeViewController.Dispose();
        }
        base.Dispose();
    }

    private void OnDateTimeValueChanged(ViewController controller)
    {
        // Passes on the inner picker, not this wrapper, as the sender; subscribers must cast it to
        // DateTimeViewController.
        OnValueChanged(controller);
    }

    protected override void UpdateVisibility()
    {
        base.UpdateVisibility();
        if (dateTimeViewController != null)
        {
            // Keeps the picker's visibility in step with the wrapper's, and UpdateEnability does
            // the same for the enabled state.
            dateTimeViewController.Visible = Visible;
        }
    }

    protected override void UpdateEnability()
    {
        base.UpdateEnability();
        if (dateTimeViewController != null)
        {
            dateTimeViewController.Enabled = Enabled;
        }
    }
}
