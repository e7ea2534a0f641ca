// Stand-in for the trading platform's API: the asset that a money value is in, found among the connected connections'
// assets (one that no connection lists is known by its id alone).
using System.Linq;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public partial class PnLItem
    {
        public Asset Asset => Core.Instance.Connections.Connected.SelectMany(c => c.Assets).FirstOrDefault(a => a.Id == this.AssetID)
            ?? new Asset(new MessageAsset { Id = this.AssetID, Name = this.AssetID });
    }
}
