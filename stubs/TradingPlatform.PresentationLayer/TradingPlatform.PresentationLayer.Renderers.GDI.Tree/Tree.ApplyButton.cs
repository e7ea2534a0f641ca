// Stand-in for the trading platform's API: the tree's "apply" button of a multi-selection, shown while the owner says so;
// the user's click (ClickApplyButton) raises ApplyButtonClick.
using System;

namespace TradingPlatform.PresentationLayer.Renderers.GDI.Tree
{
    public partial class Tree
    {
        public event Action ApplyButtonClick;

        public Func<bool> ApplyButtonVisible { get; set; }

        public void ClickApplyButton()
        {
            if (this.ApplyButtonVisible?.Invoke() == true)
                this.ApplyButtonClick?.Invoke();
        }
    }
}
