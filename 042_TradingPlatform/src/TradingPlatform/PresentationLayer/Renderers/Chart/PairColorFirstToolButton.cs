namespace TradingPlatform.PresentationLayer.Renderers.Chart;

using System.Drawing;
using TradingPlatform.BusinessLayer;

/// <summary>
/// Edits only the first colour of a pair colour setting, and the whole pair is written back so the
/// second colour is kept.
/// </summary>
class PairColorFirstToolButton : ColorToolButton
{
    private PairColor pairColor;
    protected override string TooltipKey => this.SettingItem.Text;

    public override Color Color
    {
        get => this.pairColor.Color1;
        protected set
        {
            // The shared pair object is changed in place before it is written back under the
            // setting name.
            this.pairColor.Color1 = value;
            this.SetSettingValue(this.SettingItem.Name, this.pairColor);
        }
    }


    public PairColorFirstToolButton(SettingItemPairColor item)
    {
        this.settingItem = item;
        this.pairColor = this.SettingItem.Value as PairColor;
    }

    public override void Update(IList<SettingItem> settings)
    {
        if (settings.GetItemByName(this.SettingItem.Name) is { } item)
        {
            this.SettingItem = item;
            this.pairColor = this.SettingItem.Value as PairColor;
        }
    }

}
