// Stand-in for the trading platform's API: a window's smallest size (its size is kept at least that) and showing it
// (the stand-in window is shown while it is open; showing it reports its visibility).
using System;
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeWindow
    {
        private double minHeight;
        private double minWidth;

        public double MinHeight
        {
            get => this.minHeight;
            set
            {
                this.minHeight = value;
                this.Size = new Size(this.Size.Width, Math.Max(this.Size.Height, (int)value));
            }
        }

        public double MinWidth
        {
            get => this.minWidth;
            set
            {
                this.minWidth = value;
                this.Size = new Size(Math.Max(this.Size.Width, (int)value), this.Size.Height);
            }
        }

        public void Show(bool showModal = false)
        {
            if (this.IsClosed)
                return;
            this.hidden = false;
            this.VisibleChangedNative?.Invoke(this);
        }
    }
}
