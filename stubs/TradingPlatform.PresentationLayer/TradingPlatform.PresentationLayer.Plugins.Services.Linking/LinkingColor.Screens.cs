// Stand-in for the trading platform's API: a link colour's id, by which the link colours manager edits it.
using System;

namespace TradingPlatform.PresentationLayer.Plugins.Services.Linking
{
    public partial class LinkingColor
    {
        public string Id { get; } = Guid.NewGuid().ToString("N");
    }
}
