// Stand-in for the trading platform's API: the commands that plug-ins send to the platform, and the windows that the
// platform opened for them (plug-ins are found by their GetInfo() name among the loaded modules).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public sealed partial class Application
    {
        private readonly List<NativeWindow> openedWindows = new List<NativeWindow>();

        /// <summary>The windows opened by commands, oldest first.</summary>
        public IReadOnlyList<NativeWindow> OpenedWindows
        {
            get
            {
                lock (this.openedWindows)
                    return this.openedWindows.ToList();
            }
        }

        public void SendCommand(ApplicationCommand command) => command.Execute(this);

        /// <summary>Opens the plug-in whose GetInfo() gives this name; null when no loaded module offers it.</summary>
        public NativeWindow OpenPlugin(string name, PluginParameters parameters)
        {
            var type = FindPlugin(name);
            if (type == null)
                return null;
            var window = NativeWindow.Open(type, parameters);
            lock (this.openedWindows)
                this.openedWindows.Add(window);
            return window;
        }

        public static Type FindPlugin(string name)
        {
            const BindingFlags statics = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var type in types.Where(t => typeof(Plugin).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition))
                    if (type.GetMethod("GetInfo", statics, Type.EmptyTypes)?.Invoke(null, null) is PluginInfo info && info.Name == name)
                        return type;
            }
            return null;
        }
    }
}
