namespace TradingPlatform.PresentationLayer.Renderers.Chart;

using TradingPlatform.BusinessLayer;

/// <summary>
/// Toggle button backed by a boolean setting item.
/// </summary>
class StateToolButton : SettingToolButton, IStateToolButton
{
    private const string FirstGlyph = "\uE902";
    private const string SecondGlyph = "\uE903";

    private string image;
    private string activeStateImage;

    protected override string TooltipKey => this.SettingItem.Text;
    /// <summary>
    /// Image priority is: the active image while the state is on, then the custom image, then the
    /// built-in on or off image.
    /// </summary>
    protected override string DefaultImage => this.State && !string.IsNullOrEmpty(this.ActiveStateImage) ? this.ActiveStateImage : !string.IsNullOrEmpty(this.Image) ? this.Image : !this.State ? g.pe.쒤쓵() : g.pe.쒤쒢();

    public string Image
    {
        get => this.image;
        set => this.image = value;
    }

    public string ActiveStateImage
    {
        get => this.activeStateImage;
        set => this.activeStateImage = value;
    }

    public bool State
    {
        // The cast throws if the setting value is not a bool.
        get => (bool) this.SettingItem.Value;
        private set => this.SetSettingValue(this.SettingItem.Name, value);
    }

    public StateToolButton(SettingItem item)
    {
        this.settingItem = item;
    }

    public override void ProcessAction()
    {
        this.State = !this.State;
    }
}
