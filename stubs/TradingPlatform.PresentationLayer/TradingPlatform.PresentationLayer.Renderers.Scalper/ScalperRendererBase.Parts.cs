// Stand-in for the trading platform's API: a part of a scalper control (a column, a header, a strip): its area in the
// control, drawn by the control in the order of its renderers, and the mouse events that the control hands on to it.
using System;
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Scalper
{
    public abstract partial class ScalperRendererBase
    {
        private bool visible = true;

        public string Name { get; set; }

        public Rectangle Rectangle { get; set; }

        /// <summary>Whether the control hands mouse moves on to it.</summary>
        public bool UseMouseMove { get; set; } = true;

        public event Action<ScalperRendererBase> VisibilityChanged;

        public bool Visible
        {
            get => this.visible;
            set
            {
                if (this.visible == value)
                    return;
                this.visible = value;
                this.VisibilityChanged?.Invoke(this);
            }
        }

        public abstract void Draw(Graphics gr);

        public virtual void Localize()
        {
        }

        public virtual void OnThemeChanged()
        {
        }

        public virtual string GetToolTip(Point location) => null;

        public virtual bool ProcessMouseDown(ScalperMouseNativeEventArgs e) => false;

        public virtual bool ProcessMouseUp(ScalperMouseNativeEventArgs e) => false;

        public virtual bool ProcessMouseMove(ScalperMouseNativeEventArgs e) => false;

        public virtual void ProcessMouseEnter(EventArgs e)
        {
        }
    }
}
