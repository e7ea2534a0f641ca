/*
 * Holds the bindable state of one holiday row and creates the row's view when it is initialized.
 * BindContext binds the flag, name and date, then makes this controller the view's binding
 * context, so the view's controls read these properties by name. Dispose releases the view and
 * empties the row's markup.
 */
using System;
using System.Windows.Input;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace CustomSessionsManagerScreen.ViewControllers.CustomHoliday;

/// <summary>
/// Represents view controller for user holidays.
/// </summary>
public class CustomHolidayViewController(IHtmlBindable bindedObject) : TemplateViewController(bindedObject, Resources.Script, Resources.Template)
{
    private bool _isActive;
    private string _name;
    private DateTime _date;
    private ICommand _deleteCommand;

    /// <summary>
    /// Stays null until OnInitialize runs. BindContext dereferences it with the null-forgiving
    /// operator, so binding requires initialization first.
    /// </summary>
    private CustomHolidayView? _view;

    [BindableAttribute("isActive")]
    private bool IsActive
    {
        get => _isActive;
        set => SetValue(ref _isActive, value);
    }

    [BindableAttribute("name")]
    private string Name
    {
        get => _name;
        set => SetValue(ref _name, value);
    }

    [BindableAttribute("date")]
    public DateTime Date
    {
        get => _date;
        set => SetValue(ref _date, value);
    }

    [BindableAttribute("deleteCommand")]
    private ICommand DeleteCommand
    {
        get => _deleteCommand;
        set => SetValue(ref _deleteCommand, value);
    }

    protected override void OnInitialize()
    {
        base.OnInitialize();

        _view = new CustomHolidayView(BindedObject, ElementId);
    }

    /// <inheritdoc/>
    protected override void BindContext()
    {
        base.BindContext();

        Bind(nameof(IsActive))
            .ApplyValue();
        Bind(nameof(Name))
            .ApplyValue();
        Bind(nameof(Date))
            .ApplyValue();

        // The view's bindings look up properties such as "Date" and "Name" on this controller.
        _view!.BindingContext = this;
    }

    /// <inheritdoc/>
    public override void Dispose()
    {
        base.Dispose();
        _view?.Dispose();
        // Setting the element's HTML to an empty string removes the row's markup from the page
        // after the view is released.
        BindedObject.UpdateHtml(ElementId, HtmlAction.SetHtml, string.Empty);
    }
}
