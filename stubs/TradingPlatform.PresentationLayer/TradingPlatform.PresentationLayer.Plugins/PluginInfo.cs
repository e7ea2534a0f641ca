// Stand-in for the trading platform's API: what a plug-in's static GetInfo() tells the platform.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class PluginInfo
    {
        public string Name { get; set; }
        public string Title { get; set; }
        public string ShortName { get; set; }
        public PluginGroup Group { get; set; }
        public string FolderName { get; set; }
        public string DefaultsFolderName { get; set; }
        public string TemplateName { get; set; }
        public string IconName { get; set; }
        public string HelpURL { get; set; }
        public int SortIndex { get; set; }
        public bool AllowSettings { get; set; }
        public string[] SupportedEvents { get; set; }
        public NativeWindowParameters WindowParameters { get; set; }
        public Dictionary<string, object> CustomProperties { get; set; }
    }
}
