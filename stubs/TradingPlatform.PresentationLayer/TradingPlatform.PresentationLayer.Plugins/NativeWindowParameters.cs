// Stand-in for the trading platform's API: how the platform opens a plug-in's window.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial record NativeWindowParameters
    {
        /// <summary>Defaults of a dockable panel.</summary>
        public static readonly NativeWindowParameters Panel = new NativeWindowParameters { HeaderVisible = true, AllowCloseButton = true, AllowMaximizeButton = true, AllowFullScreenButton = true, ResizeMode = NativeResizeMode.CanResize };

        /// <summary>Defaults of a screen (a floating window).</summary>
        public static readonly NativeWindowParameters Screen = new NativeWindowParameters { HeaderVisible = true, AllowCloseButton = true, ShowInTaskbar = true, ResizeMode = NativeResizeMode.CanResize, PluginType = PluginType.Screen };

        public NativeWindowParameters()
        {
        }

        public NativeWindowParameters(NativeWindowParameters source)
        {
            if (source != null)
                this.CopyFrom(source);
        }

        public bool AllowCloseButton { get; set; }
        public bool AllowDrop { get; set; }
        public bool AllowFullScreenButton { get; set; }
        public bool AllowMaximizeButton { get; set; }
        public bool AllowsTransparency { get; set; }
        public BindingBehaviour BindingBehaviour { get; set; }
        public BrowserUsageType BrowserUsageType { get; set; }
        public CachingBehavior CachingBehavior { get; set; }
        public int CloseButtonOffsetX { get; set; }
        public bool ContainerPluginWithResizeChilds { get; set; }
        public bool EnableAntiflickerSystem { get; set; }
        public bool HeaderVisible { get; set; }
        public bool IsControlPanel { get; set; }
        public PluginType PluginType { get; set; }
        public NativeResizeMode ResizeMode { get; set; }
        public bool ShowInTaskbar { get; set; }
        public SingletonRepeatedClick SingletonRepeatedClick { get; set; }
        public StickyWindowBehavior StickingEnabled { get; set; }
        public bool Topmost { get; set; }
        public NativeWindowBehavior WindowBehavior { get; set; }
        public NativeWindowDefaultPositionType WindowDefaultPositionType { get; set; }
        public NativeWindowDefaultSizeType WindowDefaultSizeType { get; set; }
        public NativeWindowStyle WindowStyle { get; set; }

        private void CopyFrom(NativeWindowParameters source)
        {
            foreach (var property in typeof(NativeWindowParameters).GetProperties())
                if (property.CanWrite)
                    property.SetValue(this, property.GetValue(source));
        }
    }
}
