namespace TradingPlatform.PresentationLayer.Renderers.Chart;

using System.Drawing;
using TradingPlatform.BusinessLayer;

/// <summary>
/// Colour button that reads and writes a plain colour setting item.
/// </summary>
class ColorSettingToolButton : ColorToolButton
{
    protected override string TooltipKey => this.SettingItem.Text;

    public override Color Color
    {
        get => (Color) this.SettingItem.Value;
        protected set => this.SetSettingValue(this.SettingItem.Name, value);
    }

    public ColorSettingToolButton(SettingItemColor item)
    {
        this.settingItem = item;
    }
}
