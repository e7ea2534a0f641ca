// Stand-in for the trading platform's API: the group a connection is listed under (its vendor's, unless it names one).
namespace TradingPlatform.BusinessLayer
{
    public partial class ConnectionInfo
    {
        private string group;

        public string Group
        {
            get => this.group ?? this.VendorName;
            set => this.group = value;
        }
    }
}
