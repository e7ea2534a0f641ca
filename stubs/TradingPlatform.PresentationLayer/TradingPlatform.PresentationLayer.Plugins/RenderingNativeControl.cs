// Stand-in for the trading platform's API: a window's control that shows what one renderer draws.
using System;
using System.Drawing;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Renderers;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class RenderingNativeControl : IRenderingNativeControl, IModifierKeys, ITooltip
    {
        private Size size;

        public RenderingNativeControl(string id, Size size)
        {
            this.Id = id;
            this.size = size;
        }

        public string Id { get; }

        /// <summary>The renderer that draws into this control (set when the renderer is created on it).</summary>
        public Renderer Renderer { get; set; }

        /// <summary>Setting it lets the renderer lay itself out again.</summary>
        public Size Size
        {
            get => this.size;
            set
            {
                this.size = value;
                this.Renderer?.OnResize();
            }
        }

        public NativeModifierKeys ModifierKeys { get; set; }
        public string ToolTip { get; set; }
        public bool MouseCaptured { get; private set; }

        /// <summary>How many times the renderer asked to be shown again.</summary>
        public int Invalidations { get; private set; }

        public event Action<NativeMouseEventArgs> MouseDownNative;
        public event Action<NativeMouseEventArgs> MouseMoveNative;
        public event Action<NativeMouseEventArgs> MouseUpNative;
        public event Action<NativeMouseEventArgs> MouseWheelNative;
        public event Action<NativeMouseEventArgs> MouseEnterNative;
        public event Action<NativeMouseEventArgs> MouseLeaveNative;

        public void Invalidate() => this.Invalidations++;

        public void DisposeImage(nint image)
        {
        }

        public bool IsDisplayed() => true;

        public void CaptureMouse() => this.MouseCaptured = true;

        public void ReleaseMouseCapture() => this.MouseCaptured = false;

        /// <summary>The renderer's current image, or null when it has drawn none.</summary>
        public Bitmap GetImage() => this.Renderer == null ? null : BufferedGraphic.GetImage(this.Renderer.Render());

        /// <summary>What the user does with the mouse over the control.</summary>
        public void RaiseMouseDown(NativeMouseEventArgs e) => this.MouseDownNative?.Invoke(e);
        public void RaiseMouseMove(NativeMouseEventArgs e) => this.MouseMoveNative?.Invoke(e);
        public void RaiseMouseUp(NativeMouseEventArgs e) => this.MouseUpNative?.Invoke(e);
        public void RaiseMouseWheel(NativeMouseEventArgs e) => this.MouseWheelNative?.Invoke(e);
        public void RaiseMouseEnter(NativeMouseEventArgs e) => this.MouseEnterNative?.Invoke(e);
        public void RaiseMouseLeave(NativeMouseEventArgs e) => this.MouseLeaveNative?.Invoke(e);
    }
}
