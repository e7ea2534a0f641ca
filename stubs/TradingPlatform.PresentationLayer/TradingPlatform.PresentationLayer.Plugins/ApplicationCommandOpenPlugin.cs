// Stand-in for the trading platform's API: asks the platform to open a plug-in by its GetInfo() name.
// Stand-in for the trading platform's API: the command that opens a plug-in by its GetInfo() name with parameters, in a
// new window, and hands the created plug-in to the sender's callback.
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public class ApplicationCommandOpenPlugin : ApplicationCommand
    {
        public string Name { get; set; }
        public PluginParameters Parameters { get; set; }
        public string Marker { get; set; }
        public object Owner { get; set; }
        public object CreatePluginInitialInfo { get; set; }

        /// <summary>Called with the opened plug-in.</summary>
        public Action<IPlugin> CommandCallback { get; set; }
        public Action<Plugin> CommandCallback { get; set; }

        protected internal override void Execute(Application application)
        {
            var window = application.OpenPlugin(this.Name, this.Parameters);
            if (window != null)
                this.CommandCallback?.Invoke(window.Plugin);
        }
    }
}
