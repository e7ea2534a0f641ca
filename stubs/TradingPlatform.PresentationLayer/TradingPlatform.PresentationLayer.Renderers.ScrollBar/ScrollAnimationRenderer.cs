// Stand-in for the trading platform's API: fades a scroll bar in and out on the platform's animation timer.
using System;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.ScrollBar
{
    public partial class ScrollAnimationRenderer
    {
        private const int Step = 32;
        private readonly Action tick;
        private int target;

        public ScrollAnimationRenderer(Action tick)
        {
            this.tick = tick;
            Application.Instance.AnimationTimerTick += this.OnAnimationTimerTick;
        }

        /// <summary>Current alpha (0-255) of the scroll bar.</summary>
        public int CurrentScrollTransparency { get; private set; }

        public void AnimateScrollShow(int transparency) => this.target = Math.Max(this.CurrentScrollTransparency, transparency);

        public void AnimateScrollHide(int transparency) => this.target = Math.Min(this.CurrentScrollTransparency, transparency);

        private void OnAnimationTimerTick()
        {
            if (this.CurrentScrollTransparency == this.target)
                return;
            int delta = this.target - this.CurrentScrollTransparency;
            this.CurrentScrollTransparency += Math.Sign(delta) * Math.Min(Step, Math.Abs(delta));
            this.tick?.Invoke();
        }
    }
}
