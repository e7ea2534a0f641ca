using System;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// A chart button that edits a number (written from the custom profile's view, its caller): a click opens its
    /// numeric editor, the setting item that SettingItemFactory makes (its minimum, maximum and increment), drawn as "-" and "+" beside
    /// it; each of those clicked steps the value within its limits and tells the listeners the new value; a click on the
    /// button again closes the editor.
    /// </summary>
    internal class ChartStepButton : ChartToggleButton
    {
        private Action<object> changed;
        private SettingItemInteger item;
        private Rectangle minus;
        private Rectangle plus;

        /// <summary>Makes the item that the editor edits.</summary>
        public Func<SettingItem> SettingItemFactory { get; set; }

        /// <summary>The chart it is drawn on (drawn again after a change).</summary>
        public Chart Chart { get; set; }

        /// <summary>Adds a listener of its value's changes (handed the new value).</summary>
        public void AddValueChangedHandler(Action<object> handler) => this.changed += handler;

        protected override void DrawParts(Graphics graphics)
        {
            if (this.item == null)
                return;
            var button = this.ClientRectangle;
            this.minus = new Rectangle(button.Right + 2, button.Y, button.Height, button.Height);
            this.plus = new Rectangle(this.minus.Right + 2, button.Y, button.Height, button.Height);
            this.DrawPlate(graphics, this.minus, "-", this.backColor, this.textColor);
            this.DrawPlate(graphics, this.plus, "+", this.backColor, this.textColor);
            this.ClientRectangle = Rectangle.Union(button, this.plus);
        }

        protected override void OnClick(ChartMouseNativeEventArgs args)
        {
            if (this.item != null && (this.minus.Contains(args.Location) || this.plus.Contains(args.Location)))
            {
                int step = Math.Max(1, this.item.Increment) * (this.plus.Contains(args.Location) ? 1 : -1);
                int value = Math.Min(Math.Max((int)this.item.Value + step, this.item.Minimum), this.item.Maximum);
                this.item.Value = value;
                this.changed?.Invoke(value);
                this.Chart?.RedrawBuffer();
                return;
            }
            this.item = this.item == null ? this.SettingItemFactory?.Invoke() as SettingItemInteger : null;
            this.IsActive = this.item != null;
        }
    }
}
