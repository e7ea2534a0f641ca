// Stand-in for the trading platform's API: a native control of a window that shows what a renderer draws.
using System;
using System.Drawing;
using TradingPlatform.BusinessLayer.Native;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IRenderingNativeControl
    {
        string Id { get; }
        Size Size { get; set; }

        event Action<NativeMouseEventArgs> MouseDownNative;
        event Action<NativeMouseEventArgs> MouseMoveNative;
        event Action<NativeMouseEventArgs> MouseUpNative;
        event Action<NativeMouseEventArgs> MouseWheelNative;
        event Action<NativeMouseEventArgs> MouseEnterNative;
        event Action<NativeMouseEventArgs> MouseLeaveNative;

        /// <summary>Shows the image that the renderer made (a handle given by <see cref="BufferedGraphic.CurrentImage"/>).</summary>
        void Invalidate();
        void DisposeImage(nint image);
        bool IsDisplayed();
        void CaptureMouse();
        void ReleaseMouseCapture();
    }
}
