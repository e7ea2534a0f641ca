// Stand-in for the trading platform's API: an item of a native context menu.
using System;
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeMenuItem
    {
        public string Text { get; set; }
        public string TooltipKey { get; set; }
        public object Tag { get; set; }
        public object CommandParameter { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public bool IsCheckable { get; set; }
        public bool Checked { get; set; }
        public NativeMenuClickType ClickType { get; set; }
        public NativeMenuItemHandler Action { get; set; }
        public List<NativeMenuItem> Items { get; set; }
        public Func<List<NativeMenuItem>> ItemsInitizalizationFunc { get; set; }

        /// <summary>What the user's click does: a checkable item flips its mark first; then its action and command run.</summary>
        public void Click()
        {
            if (this.IsCheckable)
                this.Checked = !this.Checked;
            this.Action?.Invoke(this);
            if (this.Command?.CanExecute(this.CommandParameter) == true)
                this.Command.Execute(this.CommandParameter);
        }

        public override string ToString() => this.Text;
    }
}
