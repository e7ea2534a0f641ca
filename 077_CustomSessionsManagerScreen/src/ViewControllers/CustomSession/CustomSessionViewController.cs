/*
 * Holds the bindable state of one session row and creates its view on initialization. After
 * binding its own properties, it becomes the view's binding context. The select-days command runs
 * Callback with a clicked menu item and rewrites Days from it. Localize forwards to the view
 * before the base, and Dispose releases the view and empties the row's markup.
 */
using System;
using System.Linq;
using System.Windows.Input;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Commands;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace CustomSessionsManagerScreen.ViewControllers.CustomSession;

/// <summary>
/// Represents view controller for user sessions.
/// </summary>
public class CustomSessionViewController : TemplateViewController
{
    private bool _isActive;
    private string _name;
    private SessionType _type;
    private TimeSpan _start;
    private TimeSpan _end;
    /// <summary>
    /// Days keeps the order in which days were checked, because Callback appends each new day. The
    /// view's caption lists the days in this order.
    /// </summary>
    private DayOfWeek[] _days;
    private ICommand _selectDaysCommand;
    private ICommand _deleteCommand;

    private CustomSessionView? _view;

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

    [BindableAttribute("type")]
    private SessionType Type
    {
        get => _type;
        set => SetValue(ref _type, value);
    }

    [BindableAttribute("start")]
    private TimeSpan Start
    {
        get => _start;
        set => SetValue(ref _start, value);
    }

    [BindableAttribute("end")]
    private TimeSpan End
    {
        get => _end;
        set => SetValue(ref _end, value);
    }

    [BindableAttribute("day")]
    private DayOfWeek[] Days
    {
        get => _days;
        set => SetValue(ref _days, value);
    }

    [BindableAttribute("command")]
    private ICommand SelectDaysCommand
    {
        get => _selectDaysCommand;
        set => SetValue(ref _selectDaysCommand, value);
    }

    [BindableAttribute("deleteCommand")]
    private ICommand DeleteCommand
    {
        get => _deleteCommand;
        set => SetValue(ref _deleteCommand, value);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CustomSessionViewController"/> class.
    /// </summary>
    public CustomSessionViewController(IHtmlBindable bindedObject)
        : base(bindedObject, Resources.Script, Resources.Template)
    {
        // The command is created in the constructor, so it exists before any binding. Callback
        // ignores any argument that is not a NativeMenuItem.
        SelectDaysCommand = new BindingCommand(Callback);
    }

    protected override void OnInitialize()
    {
        base.OnInitialize();

        // The view must exist before BindContext or Localize, both of which dereference it with
        // the null-forgiving operator.
        _view = new CustomSessionView(BindedObject, ElementId);
    }

    /// <inheritdoc/>
    protected override void BindContext()
    {
        base.BindContext();

        Bind(nameof(IsActive))
            .ApplyValue();
        Bind(nameof(Name))
            .ApplyValue();
        Bind(nameof(Type))
            .ApplyValue();
        Bind(nameof(Start))
            .ApplyValue();
        Bind(nameof(End))
            .ApplyValue();
        Bind(nameof(Days))
            .ApplyValue();

        // The view's controls bind to this controller's properties by name, such as "Type",
        // "Start" and "Days".
        _view!.BindingContext = this;
    }

    /// <inheritdoc/>
    public override void Localize()
    {
        _view!.Localize();
        base.Localize();
    }

    /// <inheritdoc/>
    public override void Dispose()
    {
        base.Dispose();
        _view?.Dispose();
        BindedObject.UpdateHtml(ElementId, HtmlAction.SetHtml, string.Empty);
    }

    private void Callback(object obj)
    {
        if (obj is not NativeMenuItem item) return;

        // A null Tag marks the everyday item. Checking it selects all seven days in enum order,
        // and unchecking it leaves an empty array, which the view shows as the default text.
        if (item.Tag is null)
        {
            Days = item.Checked
                ? Enum.GetValues(typeof(DayOfWeek)).Cast<DayOfWeek>().ToArray()
                : [];
            return;
        }

        var day = (DayOfWeek)item.Tag;
        // Checking a day appends it, so [Monday] plus Friday gives [Monday, Friday]. Unchecking
        // removes it through Except, which also returns the remaining days without duplicates.
        Days = item.Checked
            ? [.. Days, day]
            : Days.Except([day]).ToArray();
    }
}
