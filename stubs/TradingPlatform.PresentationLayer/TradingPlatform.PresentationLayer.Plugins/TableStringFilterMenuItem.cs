// Stand-in for the trading platform's API: one value of a text column's filter: whether it is shown (checked) and
// whether the popup lists it (a search hides it).
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class TableStringFilterMenuItem
    {
        private bool visible = true;

        public string Key { get; set; }

        public object Tag { get; set; }

        public bool IsChecked { get; set; }

        public string ToolTipText { get; set; }

        public bool Visible
        {
            get => this.visible;
            set
            {
                if (this.visible == value)
                    return;
                this.visible = value;
                this.VisibleChanged?.Invoke();
            }
        }

        public event Action VisibleChanged;
    }
}
