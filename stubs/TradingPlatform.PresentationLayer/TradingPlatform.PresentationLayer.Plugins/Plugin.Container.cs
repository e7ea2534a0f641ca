// Stand-in for the trading platform's API: what a container window (a window holding other panels) uses of the plug-in
// base: closing with the platform's answer, the panels a template saves, ids replaced when a workspace is copied, the
// header's own menu, locking, child mode, full screen, the title with its details and what tells of their changes.
using System;
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        private bool locked;
        private bool childMode;
        private bool fullScreenMode;

        /// <summary>The general setting that holds the main window's reserved size.</summary>
        public const string MainAppPlugin_ReservingSizeKey = nameof(MainAppPlugin_ReservingSizeKey);

        public event Action<IPlugin> OnFullScreenModeChanged;
        public event Action<Plugin> OnTitleChanged;
        public event Action<Plugin> OnSimulationStateChanged;
        public event Action<Plugin> OnDelayStateChanged;

        /// <summary>How the plug-in came to be (set by whoever creates it).</summary>
        public PluginCreationType CreationType { get; set; }

        /// <summary>Set once a close was asked and agreed to, so that a second close doesn't ask again.</summary>
        protected bool IsClosedAlready { get; set; }

        /// <summary>The plug-in whose window holds this one (ApplicationCommandSetParent).</summary>
        public IPlugin ParentPlugin { get; internal set; }

        public bool Locked
        {
            get => this.locked;
            set
            {
                if (this.locked == value)
                    return;
                this.locked = value;
                this.OnLockedChanged();
            }
        }

        /// <summary>Whether the plug-in sits inside another's window.</summary>
        public bool ChildMode
        {
            get => this.childMode;
            set
            {
                if (this.childMode == value)
                    return;
                this.childMode = value;
                this.OnChildModeChanged();
            }
        }

        public bool FullScreenMode
        {
            get => this.fullScreenMode;
            set
            {
                if (this.fullScreenMode == value)
                    return;
                this.fullScreenMode = value;
                this.OnFullScreenModeChanged?.Invoke(this);
            }
        }

        /// <summary>Whether the plug-in works on a simulated (not live) connection, and the text that says so.</summary>
        public bool isSimulated { get; protected set; }
        public string SimulationText { get; protected set; }

        /// <summary>The title with what the platform adds to it (the custom title, the title's parts).</summary>
        public string TitleWithDetails => this.Window?.Title ?? this.Title;

        /// <summary>The items of the window header's own menu (none by default).</summary>
        protected virtual List<NativeMenuItem> HeaderContextMenuItems => new List<NativeMenuItem>();

        public void ShowHeaderContextMenu() => this.Window?.ShowContextMenu(new NativeContextMenu(this.HeaderContextMenuItems.ToArray()));

        /// <summary>The platform asks the plug-in to close (the user's close, the platform's own); true when it handled it.</summary>
        public virtual bool Close(Action onSuccess, PluginClosingContext context = PluginClosingContext.Default)
        {
            // Closing into a floating window (out of a container) leaves the window open.
            if (context != PluginClosingContext.ToFloatingWindow)
                this.Window?.Close(context);
            onSuccess?.Invoke();
            return true;
        }

        /// <summary>A copied workspace gives its panels new ids: the plug-in replaces the ids it keeps (a plain one keeps none).</summary>
        public virtual void ReplaceGUID(Dictionary<string, string> guidMaps)
        {
        }

        /// <summary>The panels that "save as template" saves for this plug-in: itself.</summary>
        public virtual List<IPlugin> GetPanelsForSaveTemplate() => new List<IPlugin> { this };

        /// <summary>Something is dragged over the window (the drop effect is the plug-in's to set).</summary>
        public virtual void OnDragOverNative(NativeDragEventArgs e)
        {
        }

        protected virtual void OnLockedChanged()
        {
        }

        protected virtual void OnChildModeChanged()
        {
        }

        /// <summary>"Save as template" of the header menu: asks the platform to save the plug-in's panels as a template.</summary>
        protected void SaveTemplateClick(object sender) =>
            Application.Instance.SendCommand(new ApplicationCommandSaveTemplate { Plugins = this.GetPanelsForSaveTemplate() });

        /// <summary>The binder of the header menu ("multidimensional" binding): asks the platform for its binder.</summary>
        protected void OnBinderClick(object sender) => Application.Instance.SendCommand(new ApplicationCommandOpenBinder { Plugin = this });
    }
}
