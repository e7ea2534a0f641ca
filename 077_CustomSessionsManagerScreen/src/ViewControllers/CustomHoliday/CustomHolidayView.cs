/*
 * Creates the child controls for one holiday row (an active checkbox, a name text box, a date
 * picker and a delete button) and binds them to whatever binding context the row receives. The
 * constructor creates, initializes and populates every control. BindContext then links each
 * control to the context's properties. Dispose releases each child before the base view.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.DateTimeViewController;

namespace CustomSessionsManagerScreen.ViewControllers.CustomHoliday;

/// <summary>
/// Represents view for custom holiday item.
/// </summary>
public class CustomHolidayView : BindableView
{
    private readonly CheckBoxViewController _isActiveController;
    private readonly TextBoxViewController _nameController;
    private readonly DateTimeViewController _dateController;
    private readonly ButtonViewController _actionsController;

    /// <summary>
    /// Initializes a new instance of the <see cref="CustomHolidayView"/> class.
    /// </summary>
    public CustomHolidayView(IHtmlBindable browser, string elementId)
    {
        // Each child element id is the row's id plus a fixed suffix, so an id of "row1" gives
        // "row1IsActive", "row1Name", "row1Date" and "row1DeleteCommand".
        _isActiveController = new CheckBoxViewController(browser, elementId + "IsActive");
        _isActiveController.Initialize();
        _isActiveController.Populate();

        _nameController = new TextBoxViewController(browser, elementId + "Name");
        _nameController.Initialize();
        _nameController.Populate();

        _dateController = new DateTimeViewController(browser, elementId + "Date");
        _dateController.Initialize();
        _dateController.Populate();
        // The picker shows year, month and day. No time part is offered.
        _dateController.Format = DatePickerFormat.yyyy_MM_dd;

        _actionsController = new ButtonViewController(browser, elementId + "DeleteCommand");
        _actionsController.Initialize();
        _actionsController.Populate();
    }

    /// <inheritdoc/>
    protected override void BindContext()
    {
        base.BindContext();

        // Each binding pairs a property of the child control with a context property named in the
        // third argument. ApplyValue applies the binding at bind time instead of waiting for a
        // later change.
        Bind(_isActiveController, "IsActive", "IsActive")
            .ApplyValue();

        Bind(_nameController, "Name", "Name")
            .ApplyValue();

        Bind(_dateController, "Date", "Date")
            .ApplyValue();

        Bind(_actionsController, "Command", "DeleteCommand")
            .ApplyValue();
        // The delete button also gets the row's whole binding context, in addition to its Command
        // binding.
        _actionsController.BindingContext = BindingContext;
    }

    /// <inheritdoc/>
    public override void Dispose()
    {
        // The child controllers are released before base.Dispose.
        _isActiveController.Dispose();
        _nameController.Dispose();
        _dateController.Dispose();
        _actionsController.Dispose();

        base.Dispose();
    }
}
