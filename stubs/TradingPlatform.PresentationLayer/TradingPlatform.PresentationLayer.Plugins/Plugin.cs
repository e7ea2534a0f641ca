// Stand-in for the trading platform's API: the base of a panel or screen plug-in. The platform creates it from its
// GetInfo(), gives it a window, then calls Initialize, Populate, OnAsyncTimer on each tick, and Dispose.
using System;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin : ILocalizable, IDisposable
    {
        /// <summary>The size of one cell of the platform's workspace grid.</summary>
        public Size UnitSize => new Size(300, 200);

        public INativeWindow Window { get; set; }

        public PluginInfo Info { get; set; }

        public PluginParameters Parameters { get; private set; }

        public virtual Size DefaultSize => UnitSize;

        private bool useCloseConfirmation;

        /// <summary>Whether the platform asks the user before it closes the plug-in's window.</summary>
        public virtual bool UseCloseConfirmation { get => this.useCloseConfirmation; set => this.useCloseConfirmation = value; }

        public virtual void Initialize()
        {
        }

        public virtual void Populate(PluginParameters args = null) => this.Parameters = args;

        public virtual void Localize()
        {
        }

        /// <summary>The platform's tick: it reads again a title part that asks to be kept up to date (Enabled).</summary>
        public virtual void OnAsyncTimer()
        {
            if (this.CustomPluginTitle?.UpdateType == ICustomPluginTitleUpdateType.Enabled)
                this.UpdateTitle();
        }

        public virtual void OnThemeChanged()
        {
        }

        protected internal virtual void OnLayoutUpdated()
        {
        }

        public virtual void OnKeyDown(NativeKeyEventArgs ev)
        {
        }

        public virtual void Dispose() => this.DisposeServices();
    }
}
