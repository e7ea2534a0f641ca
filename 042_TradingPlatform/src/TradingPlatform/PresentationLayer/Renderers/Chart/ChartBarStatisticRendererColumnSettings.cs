/*
 * Holds the display settings of one statistic column: visibility, id, sort and row position,
 * labels and highlight colours. Every property wraps its field with no checks, so null text or
 * negative indexes are stored as given.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public class ChartBarStatisticRendererColumnSettings : TradingPlatform.PresentationLayer.Plugins.IVisualPriority
    {
        private bool visible;
        private string id;
        private int sortIndex;
        private int rowIndex;
        public bool UseNegativeHightLight;
        public string Text;
        public string FullText;
        /// <summary>
        /// Both highlight colours start as Color.Empty until a caller assigns one.
        /// </summary>
        public System.Drawing.Color PositiveHighlightColor = System.Drawing.Color.Empty;
        public System.Drawing.Color NegativeHighlightColor = System.Drawing.Color.Empty;
        public bool Visible
        {
            get
            {
                return this.visible;
            }
            set
            {
                this.visible = value;
            }
        }
        public string Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }
        public int SortIndex
        {
            get
            {
                return this.sortIndex;
            }
            set
            {
                this.sortIndex = value;
            }
        }
        public int RowIndex
        {
            get
            {
                return this.rowIndex;
            }
            set
            {
                this.rowIndex = value;
            }
        }
        /// <summary>
        /// Name has no field of its own and returns Text, so it is null until Text is set and
        /// follows each change to it.
        /// </summary>
        public string Name
        {
            get { return this.Text; }
        }
    }
}
