// Stand-in for the trading platform's API: a button's pointer entering and leaving it (its element's mouseenter and
// mouseleave events, listened to while someone subscribes).
using System;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class ButtonViewController
    {
        private EventHandler mouseEnter;
        private EventHandler mouseLeave;

        public event EventHandler MouseEnter
        {
            add => this.Listen(ref this.mouseEnter, value, "mouseenter", this.OnMouseEnter);
            remove => this.StopListening(ref this.mouseEnter, value, "mouseenter", this.OnMouseEnter);
        }

        public event EventHandler MouseLeave
        {
            add => this.Listen(ref this.mouseLeave, value, "mouseleave", this.OnMouseLeave);
            remove => this.StopListening(ref this.mouseLeave, value, "mouseleave", this.OnMouseLeave);
        }

        private void Listen(ref EventHandler handlers, EventHandler value, string eventName, JavaScriptHandler listener)
        {
            if (handlers == null)
                this.BindedObject.AddEventHandler(this.ElementId, eventName, listener);
            handlers += value;
        }

        private void StopListening(ref EventHandler handlers, EventHandler value, string eventName, JavaScriptHandler listener)
        {
            handlers -= value;
            if (handlers == null)
                this.BindedObject.RemoveEventHandler(this.ElementId, eventName, listener);
        }

        private void OnMouseEnter(string elementId, object args) => this.mouseEnter?.Invoke(this, EventArgs.Empty);

        private void OnMouseLeave(string elementId, object args) => this.mouseLeave?.Invoke(this, EventArgs.Empty);
    }
}
