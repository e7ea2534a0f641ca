// Stand-in for the trading platform's API: the plug-in's life-cycle state and its registered services.
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin : IPlugin
    {
        private readonly List<IPluginService> services = new List<IPluginService>();
        private PluginState pluginState;

        public string Name => this.Info?.Name ?? this.GetType().Name;

        public PluginState PluginState
        {
            get => this.pluginState;
            set
            {
                if (this.pluginState == value)
                    return;
                var previous = this.pluginState;
                this.pluginState = value;
                this.OnPluginStateChanged();
                this.StateChanged?.Invoke(this, new PluginEventArgs(previous, value));
            }
        }

        public event EventHandler<PluginEventArgs> StateChanged;

        /// <summary>The renderer of the window's caption (none in the stand-in window).</summary>
        public WindowCaptionRenderer CaptionRenderer { get; protected set; }

        /// <summary>Creates the service, lets the caller configure it, and initializes it for this plug-in.</summary>
        protected T RegisterService<T>(Action<T> configure = null)
            where T : IPluginService, new()
        {
            var service = new T();
            configure?.Invoke(service);
            service.Initialize(this);
            this.services.Add(service);
            return service;
        }

        public T GetService<T>()
            where T : IPluginService => this.services.OfType<T>().FirstOrDefault();

        /// <summary>The items that the plug-in's services put into its header's menu (the link menu).</summary>
        internal void BuildHeaderContextMenu(List<NativeMenuItem> items)
        {
            foreach (var builder in this.services.OfType<Abstractions.ContextMenu.IHeaderContextMenuBuilder>())
                builder.BuildContextMenu(items);
        }

        protected void DisposeServices()
        {
            foreach (var service in this.services.OfType<IDisposable>())
                service.Dispose();
            this.services.Clear();
        }
    }
}
