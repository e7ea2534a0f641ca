// Stand-in for the trading platform's API: the native window's closing, visibility and loading events. A plug-in
// closes its window through INativeWindow: the ClosingNative handlers may cancel it, then the window hides
// (VisibleChangedNative), closes and raises ClosedNative (a cached window only hides). Its page loads on the UI loop,
// after the plug-in subscribed.
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeWindow
    {
        private bool hidden;
        private bool loaded;
        private Action windowLoaded;

        public bool TopMostNative { get; set; }

        public bool CloseWindowBySecondClick { get; set; }

        public event Action<NativeCancelEventArgs> ClosingNative;

        public event Action ClosedNative;

        public event Action WindowLoadedNative
        {
            add
            {
                this.windowLoaded += value;
                this.InvokeAsync(this.OnWindowLoaded);
            }
            remove => this.windowLoaded -= value;
        }

        bool INativeWindow.IsVisibleNative => !this.IsClosed && !this.hidden;

        public void InvokeAsync(Func<bool> action) => this.InvokeAsync(() => { action(); });

        void INativeWindow.Close(PluginClosingContext context)
        {
            if (this.IsClosed || this.hidden)
                return;
            var args = new NativeCancelEventArgs(context);
            this.ClosingNative?.Invoke(args);
            if (args.Cancel)
                return;
            this.hidden = true;
            this.VisibleChangedNative?.Invoke(this);
            if (this.IsCached)
                return;
            this.Close(context);
            this.ClosedNative?.Invoke();
        }

        private void OnWindowLoaded()
        {
            if (this.loaded)
                return;
            this.loaded = true;
            this.windowLoaded?.Invoke();
        }
    }
}
