using System;
using System.Drawing;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// A switch button drawn on the chart beside a drawing (written from the custom profile's view, its caller): a label
    /// whose plate shows whether it is on (the accent colour) or under the mouse; a press and release on it switches it
    /// and tells its listeners.
    /// </summary>
    internal class ChartToggleButton : ChartLabel
    {
        private Action<ChartToggleButton> switched;
        private Color activeColor;
        private Color hoverColor;
        private bool hovered;
        private bool pressed;

        public bool IsActive { get; set; }

        /// <summary>Adds a listener of its switching.</summary>
        public void AddToggledHandler(Action<ChartToggleButton> handler) => this.switched += handler;

        public override void ApplyTheme()
        {
            base.ApplyTheme();
            var theme = Application.Instance.Themes.SelectedTheme;
            this.activeColor = theme.AccentColor;
            this.hoverColor = theme.AccentHoverColor;
        }

        protected override Rectangle Place(Size textSize, int x, int y) => new Rectangle(x, y, textSize.Width + 12, textSize.Height + 6);

        /// <summary>Its plate in the colour of its state (on, under the mouse, off), then its other parts.</summary>
        protected override void Paint(Graphics graphics)
        {
            this.DrawPlate(graphics, this.ClientRectangle, this.Text, this.IsActive ? this.activeColor : this.hovered ? this.hoverColor : this.backColor, this.textColor);
            this.DrawParts(graphics);
        }

        protected virtual void DrawParts(Graphics graphics)
        {
        }

        /// <summary>The mouse moved over the chart.</summary>
        public void OnMouseMove(ChartMouseNativeEventArgs args) => this.hovered = this.ClientRectangle.Contains(args.Location);

        /// <summary>A mouse press on the chart.</summary>
        public void OnMouseDown(ChartMouseNativeEventArgs args) => this.pressed = this.ClientRectangle.Contains(args.Location);

        /// <summary>A click on the chart: the button's when it was pressed and released on it.</summary>
        public void OnMouseUp(ChartMouseNativeEventArgs args)
        {
            if (!this.pressed)
                return;
            this.pressed = false;
            if (this.ClientRectangle.Contains(args.Location))
                this.OnClick(args);
        }

        protected virtual void OnClick(ChartMouseNativeEventArgs args)
        {
            this.IsActive = !this.IsActive;
            this.switched?.Invoke(this);
        }
    }
}
