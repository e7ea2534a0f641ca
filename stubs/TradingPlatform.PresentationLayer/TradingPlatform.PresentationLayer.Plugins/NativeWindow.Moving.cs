// Stand-in for the trading platform's API: a window's focus (the user's click, Focus()), the mouse over it (moved by the
// run playing the user), showing it, and the user moving it: StartMoving follows the mouse until EndMoving.
using System;
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeWindow
    {
        private Point? movingOffset;

        public bool FocusedNative { get; private set; }

        public NativeMouse Mouse { get; } = new NativeMouse();

        public event Action<INativeWindow> EndMovingWindow;

        public bool IsMoving => this.movingOffset != null;

        /// <summary>The user clicks into the window: it takes the focus, the others that had it lose it.</summary>
        public void Focus()
        {
            foreach (var window in Application.Instance.OpenedWindows.ToArray())
                if (window != null && window != this && window.FocusedNative)
                {
                    window.FocusedNative = false;
                    window.Deactivate();
                }
            this.FocusedNative = true;
        }

        public void Show(INativeWindow owner, bool activate)
        {
            this.Layout.Visible = true;
            if (activate)
                this.Focus();
        }

        public void StartMoving(Point offset) => this.movingOffset = offset;

        /// <summary>The mouse moves to the point (screen coordinates): a moving window follows it.</summary>
        public void MoveMouse(Point position)
        {
            this.Mouse.Position = position;
            if (this.movingOffset is Point offset)
                this.Position = new Point(position.X - offset.X, position.Y - offset.Y);
        }

        /// <summary>The user lets the window go.</summary>
        public void EndMoving()
        {
            this.movingOffset = null;
            this.EndMovingWindow?.Invoke(this);
        }
    }
}
