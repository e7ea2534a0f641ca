// Stand-in for the trading platform's API: the plug-ins the platform knows (by their GetInfo() name), the windows it has
// opened (found again by id), the commands plug-ins send (a window set into another's: its plug-in is the other's child),
// and the linking of panels.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public sealed partial class Application
    {
        private readonly Dictionary<string, Type> plugins = new Dictionary<string, Type>(StringComparer.Ordinal);

        public LinkingManager Linking { get; } = new LinkingManager();

        /// <summary>The windows opened by plug-ins' commands.</summary>
        public List<NativeWindow> OpenedWindows { get; } = new List<NativeWindow>();

        /// <summary>Registers a plug-in type under its GetInfo() name; returns that name (null when it has no GetInfo).</summary>
        public string RegisterPlugin(Type pluginType)
        {
            var getInfo = pluginType.GetMethod("GetInfo", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static, Type.EmptyTypes);
            if (getInfo?.Invoke(null, null) is not PluginInfo info || info.Name == null)
                return null;
            this.plugins[info.Name] = pluginType;
            return info.Name;
        }

        public Type FindPlugin(string name) => name != null && this.plugins.TryGetValue(name, out var type) ? type : null;

        public void SendCommand(ApplicationCommand command)
        {
            this.CommandSent?.Invoke(command);
            this.CarryOutExporting(command);
            switch (command)
            {
                case ApplicationCommandOpenPlugin open when open.Parameters?.Values.OfType<NativeContextMenu>().FirstOrDefault() is NativeContextMenu menu:
                    this.ContextMenu = menu;
                    break;
                case ApplicationCommandOpenPlugin open:
                    var type = this.FindPlugin(open.Name);
                    if (type == null)
                    {
                        TradingPlatform.BusinessLayer.Core.Instance.Loggers.Log($"No plug-in named '{open.Name}' is registered");
                        return;
                    }
                    var window = NativeWindow.Open(type, open.Parameters);
                    this.OpenedWindows.Add(window);
                    open.CommandCallback?.Invoke(window.Plugin);
                    break;
                case ApplicationCommandSetParent setParent when setParent.Plugin?.Window != null:
                    setParent.Plugin.Window.ParentWindow = setParent.Parent?.Window;
                    if (setParent.Plugin is Plugin child)
                        (child.ParentPlugin, child.ChildMode) = (setParent.Parent, setParent.Parent != null);
                    break;
                case ApplicationCommandGetPluginByID getById:
                    getById.CommandCallback?.Invoke(this.OpenedWindows.ToArray().FirstOrDefault(w => w?.Plugin?.ID == getById.ID && !w.IsClosed)?.Plugin);
                    break;
            }
        }
    }
}
