// Stand-in for the trading platform's API: whether an extra detail is shown.
namespace TradingPlatform.BusinessLayer
{
    public partial class AdditionalInfoItem
    {
        public bool Visible { get; set; } = true;
        public bool Hidden { get => !this.Visible; set => this.Visible = !value; }
    }
}
