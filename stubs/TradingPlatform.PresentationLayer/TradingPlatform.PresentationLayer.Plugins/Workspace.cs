// Stand-in for the trading platform's API: a workspace and the plug-ins open in it (here the windows that the platform
// opened and that are not closed).
using System.Linq;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class Workspace
    {
        private readonly Application application;

        internal Workspace(Application application) => this.application = application;

        public IPlugin[] Plugins => this.application.OpenedWindows.ToArray()
            .Where(window => window != null && !window.IsClosed && window.Plugin != null).Select(window => (IPlugin)window.Plugin).ToArray();
    }
}
