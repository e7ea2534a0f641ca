/*
 * Builds the controls for one session row and a native context menu for picking weekdays. The
 * controls are an active checkbox, a name box, a session-type drop-down, start and end time
 * pickers, a day-selection button and a delete button. The menu holds an "everyday" item, a
 * separator and one checkable item per weekday. BindContext links every control to the context: it
 * converts between enum values and combo items and between DateTime and TimeSpan. It also derives
 * each menu item's check state and the button caption from the context's Days array. Clicking the
 * day button asks the application to open the native control window carrying the menu.
 */
using System;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Converters;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.DateTimeViewController;

namespace CustomSessionsManagerScreen.ViewControllers.CustomSession;

/// <summary>
/// Represents view for custom session item.
/// </summary>
public class CustomSessionView : BindableView, ILocalizable
{
    private readonly CheckBoxViewController _isActiveController;
    private readonly TextBoxViewController _nameController;
    private readonly DropDownViewController _typeController;
    private readonly DateTimeViewController _startController;
    private readonly DateTimeViewController _endController;
    private readonly ButtonViewController _selectDaysController;
    private readonly ButtonViewController _actionsController;

    private readonly NativeMenuItem _itemEveryday;
    private readonly NativeMenuItem[] _itemsDaysOfWeek;
    private readonly NativeContextMenu _contextMenu;

    /// <summary>
    /// Initializes a new instance of the <see cref="CustomSessionView"/> class.
    /// </summary>
    public CustomSessionView(IHtmlBindable browser, string elementId)
    {
        _isActiveController = new CheckBoxViewController(browser, elementId + "IsActive");
        _isActiveController.Initialize();
        _isActiveController.Populate();

        _nameController = new TextBoxViewController(browser, elementId + "Name");
        _nameController.Initialize();
        _nameController.Populate();

        // nameof(Type) yields the string "Type", which serves both as the id suffix and, in
        // BindContext, as the bound property name. There is one combo item per SessionType value,
        // using the value's description as its text.
        _typeController = new DropDownViewController(browser, elementId + nameof(Type))
        {
            Items = Enum.GetValues(typeof(SessionType)).Cast<SessionType>().Select(e => new ComboItem(e.GetDescription(), e)).ToList(),
        };
        _typeController.Initialize();
        _typeController.Populate();

        // Both pickers show only hours and minutes. BindContext converts their DateTime to the
        // context's TimeSpan.
        _startController = new DateTimeViewController(browser, elementId + "Start")
        {
            Format = DatePickerFormat.HHmm,
        };
        _startController.Initialize();
        _startController.Populate();

        _endController = new DateTimeViewController(browser, elementId + "End")
        {
            Format = DatePickerFormat.HHmm,
        };
        _endController.Initialize();
        _endController.Populate();

        _selectDaysController = new ButtonViewController(browser, elementId + "SelectDaysCommand");
        _selectDaysController.Initialize();
        _selectDaysController.Populate();
        // Clicking opens the day menu through _selectDaysController_Click.
        _selectDaysController.Click += _selectDaysController_Click;

        _actionsController = new ButtonViewController(browser, elementId + "DeleteCommand");
        _actionsController.Initialize();
        _actionsController.Populate();

        // This item gets no Tag. The controller's callback treats a null Tag as the "everyday"
        // choice. Its text is set later in Localize.
        _itemEveryday = new NativeMenuItem
        {
            IsCheckable = true,
            ClickType = NativeMenuClickType.KeepOpen,
        };
        // There are seven items, one per DayOfWeek value in enum order, starting with Sunday. Each
        // Tag holds its day so that the bindings and the controller's callback can recover it.
        _itemsDaysOfWeek = Enum.GetValues(typeof(DayOfWeek)).Cast<DayOfWeek>().Select(e => new NativeMenuItem
        {
            Text = e.ToString(),
            Tag = e,
            IsCheckable = true,
            ClickType = NativeMenuClickType.KeepOpen,
        }).ToArray();
        // Menu order is the everyday item, then a separator, then the seven weekdays.
        _contextMenu = new NativeContextMenu([]);
        _contextMenu.Items.Add(_itemEveryday);
        _contextMenu.Items.Add(new NativeMenuSeparator());
        _contextMenu.Items.AddRange(_itemsDaysOfWeek);
    }

    /// <inheritdoc/>
    protected override void BindContext()
    {
        base.BindContext();

        Bind(_isActiveController, nameof(CheckBoxViewController.Checked), "IsActive")
            .ApplyValue();

        Bind(_nameController, nameof(TextBoxViewController.Text), "Name")
            .ApplyValue();

        Bind(_typeController, nameof(DropDownViewController.SelectedItem), nameof(Type))
            .WithConvertor(new EnumToComboItemConverter())
            .ApplyValue();

        Bind(_startController, nameof(DateTimeViewController.SelectedDate), "Start")
            .WithConvertor(new DateTimeTimeSpanConverter())
            .ApplyValue();

        Bind(_endController, nameof(DateTimeViewController.SelectedDate), "End")
            .WithConvertor(new DateTimeTimeSpanConverter())
            .ApplyValue();

        Bind(_actionsController, "Command", "DeleteCommand")
            .ApplyValue();
        _actionsController.BindingContext = BindingContext;

        // The everyday item counts as checked only when Days holds seven entries. For example,
        // [Monday, Friday] gives false.
        Bind(_itemEveryday, "IsActive", "Days")
            .WithConvertor(new ValueConverter<DayOfWeek[]>(e => e.Length == 7))
            .ApplyValue();
        Bind(_itemEveryday, "IsActive")
            .ApplyValue();

        foreach (var item in _itemsDaysOfWeek)
        {
            // Each weekday item is checked when Days contains its tagged day. A foreach variable
            // is fresh per iteration, so each converter tests its own day.
            Bind(item, "IsActive", "Days")
                .WithConvertor(new ValueConverter<DayOfWeek[]>(e => e.Contains((DayOfWeek)item.Tag!)))
                .ApplyValue();
            Bind(item, "IsActive")
                .ApplyValue();
        }

        // The button's "Start" property shows the text that Format builds from Days, so the
        // caption follows the selection.
        Bind(_selectDaysController, "Start", "Days")
            .WithConvertor(new ValueConverter<DayOfWeek[]>(Format))
            .ApplyValue();
    }

    /// <inheritdoc/>
    public void Localize()
    {
        // Only the everyday item is localized here. The weekday items keep the enum names set in
        // the constructor.
        _itemEveryday.Text = loc._(Localization.Everyday);
    }

    /// <inheritdoc/>
    public override void Dispose()
    {
        _isActiveController.Dispose();
        _nameController.Dispose();
        _typeController.Dispose();
        _startController.Dispose();
        _endController.Dispose();
        _selectDaysController.Dispose();
        _actionsController.Dispose();

        base.Dispose();
    }

    private void _selectDaysController_Click(object? sender, EventArgs e)
    {
        // Sends an open-plugin command naming the native control window and passes the context
        // menu as its parameter.
        Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
        {
            Name = WindowGuids.NativeControlWindowName,
            Parameters = new PluginParameters(WindowGuids.NativeControlWindowParameterKey, _contextMenu),
        });
    }

    /// <summary>
    /// Seven days give the localized "everyday" text and an empty array gives the "default" text.
    /// Otherwise each day's first three letters are localized and joined with spaces in array
    /// order, so [Monday, Wednesday] gives "Mon Wed" before localization.
    /// </summary>
    private static string Format(DayOfWeek[] e)
    {
        if (e.Length == 7)
        {
            return loc._(Localization.Everyday);
        }

        if (e.Length == 0)
        {
            return loc._(Localization.Default);
        }

        return string.Join(" ", e.Select(e => loc._(e.ToString()[..3])));
    }
}
