// Stand-in for the trading platform's API: the Delete key on the table (DeletePressed), and whether new rows go to the end
// (the stand-in appends every row).
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class Table
    {
        public event Action DeletePressed;

        public bool AddToEnd { get; set; }

        /// <summary>The user pressed Delete on the table.</summary>
        public void PressDelete() => this.DeletePressed?.Invoke();
    }
}
