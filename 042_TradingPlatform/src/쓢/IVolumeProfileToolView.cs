using TradingPlatform.BusinessLayer;

namespace 쓢
{
    /// <summary>
    /// A drawing's view that shows a volume profile of its own range (written from its one implementer, the custom
    /// profile's view 쓴.CustomProfileToolView): the volume type its fields are named for, and a request to calculate it again on the next
    /// draw (true: with the history loaded again).
    /// </summary>
    internal interface IVolumeProfileToolView
    {
        SymbolVolumeType SymbolVolumeType { get; set; }

        void Recalculate(bool reloadHistory);
    }
}
