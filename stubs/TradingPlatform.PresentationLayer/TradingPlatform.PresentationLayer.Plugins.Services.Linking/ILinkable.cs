// Stand-in for the trading platform's API: a panel that can be linked to others by colour.
using System;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.EventArgs;

namespace TradingPlatform.PresentationLayer.Plugins.Services.Linking
{
    public partial interface ILinkable
    {
        LinkingState LinkingState { get; }

        event EventHandler<LinkingEntityEventArgs> LinkingStateChanged;
    }
}
