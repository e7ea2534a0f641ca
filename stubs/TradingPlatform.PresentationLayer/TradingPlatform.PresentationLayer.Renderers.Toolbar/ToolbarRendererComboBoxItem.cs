// Stand-in for the trading platform's API: a drop-down of a toolbar renderer; it shows the selected item's text.
using System;
using System.Collections.Generic;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolbarRendererComboBoxItem : ToolBarRendererBaseItem
    {
        private ComboItem selectedItem;

        public List<ComboItem> Items { get; set; } = new List<ComboItem>();

        public ComboItem SelectedItem
        {
            get => this.selectedItem;
            set
            {
                if (Equals(this.selectedItem, value))
                    return;
                this.selectedItem = value;
                this.Text = value?.Text;
                this.ValueChanged?.Invoke();
            }
        }

        public event Action ValueChanged;
    }
}
