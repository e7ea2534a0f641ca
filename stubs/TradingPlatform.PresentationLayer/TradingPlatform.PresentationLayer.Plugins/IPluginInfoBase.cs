// Stand-in for the trading platform's API: what the platform lists of a plug-in (its GetInfo), as the side bar and the
// control center show it; ordered by sort index, then title.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IPluginInfoBase
    {
        string Name { get; }
        string Title { get; }
        string LocalizedTitle { get; }
        string ShortName { get; }
        PluginGroup Group { get; }
        Dictionary<string, object> CustomProperties { get; }
        bool IsFavorite { get; set; }
    }
}
