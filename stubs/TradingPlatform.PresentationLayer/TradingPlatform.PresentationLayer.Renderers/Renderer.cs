// Stand-in for the trading platform's API: the base of what draws into a window's rendering control.
using System;
using System.Drawing;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers
{
    public abstract partial class Renderer : IDisposable
    {
        protected Renderer(IRenderingNativeControl native)
        {
            this.NativeControl = native;
            if (native is Plugins.RenderingNativeControl control)
                control.Renderer = this;
        }

        public IRenderingNativeControl NativeControl { get; }

        /// <summary>The control's area, in the renderer's own coordinates.</summary>
        public Rectangle Bounds => this.NativeControl == null ? Rectangle.Empty : new Rectangle(Point.Empty, this.NativeControl.Size);

        public bool Visible { get; set; } = true;

        /// <summary>Asks the control to show the renderer's latest image.</summary>
        public virtual void Refresh() => this.NativeControl?.Invalidate();

        public virtual void OnResize()
        {
        }

        public virtual void OnThemeChanged()
        {
        }

        /// <summary>The image to show, as a <see cref="BufferedGraphic.CurrentImage"/> handle.</summary>
        public abstract nint Render();

        public virtual void Dispose()
        {
        }
    }
}
