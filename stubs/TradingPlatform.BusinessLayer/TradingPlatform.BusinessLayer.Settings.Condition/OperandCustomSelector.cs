// Stand-in for the trading platform's API: the item of a list that the user picked in a condition.
namespace TradingPlatform.BusinessLayer.Settings.Condition
{
    public partial class OperandCustomSelector : ConditionOperandBase
    {
        public OperandCustomSelector(SelectItem selectedItem) : base(ConditionOperandBaseType.CUSTOM_SELECT) => this.SelectedItem = selectedItem;

        public SelectItem SelectedItem { get; set; }

        public override string ToString() => this.SelectedItem?.Text;
    }
}
