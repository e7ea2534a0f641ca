// Stand-in for the trading platform's API: a scalper control made of renderers (columns, header, strips): its data model,
// filled from the symbol's book on each timer tick, the renderers laid out on a resize and drawn in their order, and the
// mouse events handed on to them.
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Model;

namespace TradingPlatform.PresentationLayer.Renderers.Scalper
{
    public abstract partial class ScalperControlBase : IRenderer
    {
        private bool initialized;
        protected Level2ModelBase model;

        public List<ScalperRendererBase> Renderers { get; } = new List<ScalperRendererBase>();

        public ScalperGeneralSettings GeneralSettings { get; } = new ScalperGeneralSettings();

        /// <summary>Places the renderers in the control (here: the model's rows take the control's height).</summary>
        protected virtual void LayoutRenderers()
        {
            if (this.model != null)
                this.model.Height = this.Bounds.Height - this.TopMargin;
        }

        private void LayoutIfInitialized()
        {
            if (this.initialized)
                this.LayoutRenderers();
        }

        protected virtual void ProcessMouseMove(ScalperMouseNativeEventArgs e)
        {
            foreach (var renderer in this.Renderers.Where(r => r.Visible && r.UseMouseMove).ToList())
                renderer.ProcessMouseMove(e);
        }

        protected virtual void ProcessMouseUp(ScalperMouseNativeEventArgs e)
        {
            foreach (var renderer in this.Renderers.ToList())
                renderer.ProcessMouseUp(e);
            this.RedrawBuffer();
        }

        protected virtual void ProcessMouseEnter(EventArgs e) => this.RedrawBuffer();

        private ScalperMouseNativeEventArgs ArgsOf(BusinessLayer.Native.NativeMouseEventArgs e) => new ScalperMouseNativeEventArgs(e, this.RowAt(e.Y)?.Price ?? double.NaN);
    }
}
