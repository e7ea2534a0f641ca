/*
 * A string-valued setting item of the custom type that also carries a bindable width and command
 * for quick buttons. Copies are made through a private copy constructor.
 */
namespace OrderEntryPanel.ViewControllers.QuickButtons;

using System.Windows.Input;

using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;

public class SettingItemQuickButtons : SettingItem, ICommandBindableEntity
{
    public const string NAME = "qtyButtons";
    private int width;
    private ICommand command;

    public override SettingItemType Type => SettingItemType.CustomerType;

    [Bindable("width")]
    public int Width { get => width; set => this.SetValue(ref width, value); }

    [Bindable("command")]
    public ICommand Command { get => command; set => this.SetValue(ref command, value); }

    public SettingItemQuickButtons(string value, int sortIndex = 0)
        : base(Z.啼(), value, sortIndex)
    {
    }

    /// <summary>
    /// The copy takes over Width and Command. The command is the same object reference, so a copy
    /// triggers the same command.
    /// </summary>
    private SettingItemQuickButtons(SettingItemQuickButtons source)
        : base(source)
    {
        this.Width = source.Width;
        this.Command = source.Command;
    }

    public override SettingItem GetCopy() => new SettingItemQuickButtons(this);

    /// <summary>
    /// Only string values pass validation.
    /// </summary>
    protected override bool IsValueTypeValid(object value) => value is string;
}
