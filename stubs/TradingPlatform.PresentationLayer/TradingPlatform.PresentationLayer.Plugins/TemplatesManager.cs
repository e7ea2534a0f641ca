// Stand-in for the trading platform's API: the plug-ins' saved templates; tells when their list changes (the stand-in
// saves none, so the list never changes).
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class TemplatesManager
    {
        public event Action OnTemplatesListUpdated;
    }
}
