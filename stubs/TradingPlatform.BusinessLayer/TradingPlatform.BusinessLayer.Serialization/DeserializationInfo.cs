// Stand-in for the trading platform's API: what a reader of saved XML knows while it reads (the version of the file).
namespace TradingPlatform.BusinessLayer.Serialization
{
    public partial class DeserializationInfo
    {
        public double Version { get; set; }
    }
}
