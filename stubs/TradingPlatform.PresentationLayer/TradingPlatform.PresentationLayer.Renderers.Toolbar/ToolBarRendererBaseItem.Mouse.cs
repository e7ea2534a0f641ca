// Stand-in for the trading platform's API: an item drawn by a renderer that lays it out itself (its own drawing, theme,
// mouse state under the cursor, press and click), and its text's horizontal correction.
using System.Drawing;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRendererBaseItem
    {
        public int TextCorrectionX { get; set; }

        public ToolBarRendererBaseItemState State { get; set; }

        /// <summary>Draws the item where it was placed (its text in the theme's colour).</summary>
        public virtual void Draw(Graphics graphics) =>
            this.Draw(graphics, this.ClientRectangle, Resources.Fonts.Regular9F, Application.Instance.Themes.SelectedTheme.PrimaryTextColor);

        /// <summary>The platform's theme changed: the item takes its colours and fonts again.</summary>
        public virtual void OnThemeChanged()
        {
        }

        /// <summary>The mouse button went down over the item.</summary>
        public virtual void ProcessMouseDown(NativeMouseEventArgs e) => this.State = ToolBarRendererBaseItemState.Clicked;

        /// <summary>The mouse button went up over the item: a click (a button runs its command), unless the item is hidden or disabled.</summary>
        public virtual bool ProcessMouseClick(NativeMouseEventArgs e)
        {
            this.State = ToolBarRendererBaseItemState.Hover;
            if (!this.Visible || !this.Enabled)
                return false;
            this.Click();
            return true;
        }

        /// <summary>The item is done with: it tells of no more clicks.</summary>
        public virtual void Dispose() => this.OnMouseClick = null;
    }
}
