// Stand-in for the trading platform's API: the versions the update server offers for an update to a chosen version
// (there is no update server here: the run that plays it fills the list).
using System;
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer
{
    public partial class UpdatesManager
    {
        public List<Version> AvailableVersionsForSpecificUpdate { get; } = new List<Version>();
    }
}
