namespace TradingPlatform.PresentationLayer.Renderers.Chart;

using System.Drawing;
using TradingPlatform.BusinessLayer;

/// <summary>
/// Edits only the second colour of a pair colour setting, and the whole pair is written back so the
/// first colour is kept.
/// </summary>
class PairColorSecondToolButton : ColorToolButton
{
    private PairColor pairColor;
    protected override string TooltipKey => this.SettingItem.Text;

    public override Color Color
    {
        get => this.pairColor.Color2;
        protected set
        {
            // The shared pair object is changed in place before it is written back under the
            // setting name.
            this.pairColor.Color2 = value;
            this.SetSettingValue(this.SettingItem.Name, this.pairColor);
        }
    }

    public PairColorSecondToolButton(SettingItemPairColor item)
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
