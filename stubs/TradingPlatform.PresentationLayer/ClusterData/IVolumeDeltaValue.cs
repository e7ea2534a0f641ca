using TradingPlatform.BusinessLayer;

namespace ClusterData;

/// <summary>
/// A running value of volume analysis items (042's own interface, defined nowhere in the repo; written from its two
/// implementations): items are added one by one until it is reset.
/// </summary>
interface IVolumeDeltaValue : IVolumeAnalysisItem
{
    void Add(VolumeAnalysisItem item);

    void Reset();
}
