using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// A drawing's view that shows a volume profile of its own range (written from its one implementer, the custom
    /// profile's view CustomProfileToolView): the volume type its fields are named for, and a request to calculate it again on the next
    /// draw (true: with the history loaded again).
    /// </summary>
    internal interface IVolumeProfileToolView
    {
        SymbolVolumeType SymbolVolumeType { get; set; }

        void Recalculate(bool reloadHistory);
    }
}
