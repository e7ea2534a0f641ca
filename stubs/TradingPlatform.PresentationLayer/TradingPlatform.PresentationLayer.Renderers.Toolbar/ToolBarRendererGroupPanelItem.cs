// Stand-in for the trading platform's API: a tab of a group panel's tab strip (its panel's title, link colour, simulation
// and delay marks, whether it can be closed, its selection). The user's part: pressing it, its action button and its
// close button.
using System;
using System.Drawing;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;

namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRendererGroupPanelItem : ToolBarRendererBaseItem
    {
        public bool Selected { get; set; }
        public LinkingColor LinkingColor { get; set; }
        public bool IsSimulated { get; set; }
        public string SimulationText { get; set; }
        public int DelayValueMs { get; set; }
        public bool AllowClose { get; set; } = true;
        public bool AllowBurger { get; set; }

        /// <summary>The colour of the tab's text (its link colour's when it has one).</summary>
        public Color TextColor { get; private set; }

        public event Action OnMouseDown;
        public event Action OnActionMouseClick;
        public event Action OnCloseMouseClick;

        public void UpdateTextColor() => this.TextColor = this.LinkingColor?.Color ?? Color.Empty;

        public void MouseDown() => this.OnMouseDown?.Invoke();

        public void ActionMouseClick() => this.OnActionMouseClick?.Invoke();

        public void CloseMouseClick()
        {
            if (this.AllowClose)
                this.OnCloseMouseClick?.Invoke();
        }

        public override string ToString() => base.ToString() + (this.Selected ? " selected" : string.Empty);
    }
}
