// Stand-in for the trading platform's API: a bitmap that a renderer draws into when it is marked dirty (one painting
// at a time in the process).
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace TradingPlatform.BusinessLayer.Native
{
    public partial class BufferedGraphic : IDisposable
    {
        private readonly Action<Graphics> draw;
        private readonly Action refresh;
        private readonly Action<nint> disposeImage;
        private readonly Func<bool> isDisplayed;
        private Bitmap image;
        private GCHandle handle;
        private int width = 1;
        private int height = 1;

        public BufferedGraphic(Action<Graphics> draw, Action refresh, Action<nint> disposeImage, Func<bool> isDisplayed, BufferedGraphicRequiredThreadType threadType)
        {
            this.draw = draw;
            this.refresh = refresh;
            this.disposeImage = disposeImage;
            this.isDisplayed = isDisplayed;
        }

        /// <summary>Called once after the next paint.</summary>
        public Action AfterPaintCall { get; set; }

        /// <summary>Setting it repaints the bitmap at once (when the control is shown) and asks the control to refresh.</summary>
        public bool IsDirty
        {
            get => false;
            set
            {
                if (value && (this.isDisplayed == null || this.isDisplayed()))
                    this.Paint();
            }
        }

        /// <summary>A handle to the last painted bitmap: <see cref="GetImage"/> turns it back into the bitmap.</summary>
        public nint CurrentImage => this.handle.IsAllocated ? GCHandle.ToIntPtr(this.handle) : 0;

        public static Bitmap GetImage(nint image) => image == 0 ? null : GCHandle.FromIntPtr(image).Target as Bitmap;

        public void Resize(int width, int height)
        {
            this.width = Math.Max(1, width);
            this.height = Math.Max(1, height);
        }

        /// <summary>One painting at a time in the process: renderers are marked dirty from the threads that bring their data,
        /// and the native drawing library must not draw (or free a bitmap) on two threads at once.</summary>
        internal static readonly object PaintSync = new object();

        private void Paint()
        {
            Action after;
            lock (PaintSync)
            {
                var bitmap = new Bitmap(this.width, this.height);
                using (var graphics = Graphics.FromImage(bitmap))
                    this.draw(graphics);
                this.ReleaseImage();
                this.image = bitmap;
                this.handle = GCHandle.Alloc(bitmap);
                after = this.AfterPaintCall;
                this.AfterPaintCall = null;
            }
            after?.Invoke();
            this.refresh?.Invoke();
        }

        private void ReleaseImage()
        {
            lock (PaintSync)
            {
                if (!this.handle.IsAllocated)
                    return;
                this.disposeImage?.Invoke(GCHandle.ToIntPtr(this.handle));
                this.handle.Free();
                this.image.Dispose();
                this.image = null;
            }
        }

        public void Dispose() => this.ReleaseImage();
    }
}
