// Stand-in for the trading platform's API: a window's state and its moves (the user's move is the run's: MoveTo).
using System;
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeWindow
    {
        public NativeWindowState WindowState { get; set; }

        public event Action<INativeWindow> LocationChangedNative;

        public void MoveTo(Point position)
        {
            this.Position = position;
            this.LocationChangedNative?.Invoke(this);
        }
    }
}
