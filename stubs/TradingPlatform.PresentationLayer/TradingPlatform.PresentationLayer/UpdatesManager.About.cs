// Stand-in for the trading platform's API: the version the update server offers (none: no update server here), the one
// being installed, and whether the user was told of a ready update.
using System;

namespace TradingPlatform.PresentationLayer
{
    public partial class UpdatesManager
    {
        public Version LatestAvailableVersion { get; set; }

        public Version CurrentUpdateProcessVersion { get; set; }

        public bool UserInformedAboutUpdate { get; set; }
    }
}
