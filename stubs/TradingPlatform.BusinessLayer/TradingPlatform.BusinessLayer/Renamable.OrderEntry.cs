// Stand-in for the trading platform's API: whether a renaming dialog lets the name be empty.
namespace TradingPlatform.BusinessLayer
{
    public partial class Renamable
    {
        public bool AllowEmptyName { get; set; }
    }
}
