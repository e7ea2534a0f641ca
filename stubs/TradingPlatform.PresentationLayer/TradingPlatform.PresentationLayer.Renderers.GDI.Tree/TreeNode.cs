// Stand-in for the trading platform's API: a node of a tree renderer, with the rectangles that the tree lays out for it.
using System.Drawing;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace TradingPlatform.PresentationLayer.Renderers.GDI.Tree
{
    public partial class TreeNode
    {
        /// <summary>Depth in the tree, set by the tree when it lays the nodes out.</summary>
        public int level;

        public TreeNode()
        {
            this.Nodes.OwnerNode = this;
        }

        public TreeNode(string text)
            : this()
        {
            this.Text = text;
        }

        public string Text { get; set; }
        public string NodeId { get; set; }
        public string ToolTipText { get; set; }
        public object Tag { get; set; }
        public NodesCollection<TreeNode> Nodes { get; } = new NodesCollection<TreeNode>();
        public bool HasChildNodes => this.Nodes.Count > 0;
        public int Level => this.level;

        public bool Visible { get; set; } = true;
        public bool Selected { get; set; }
        public bool Collapsed { get; set; }
        public CheckState CheckState { get; set; }
        public bool CheckBoxVisible { get; set; }
        public bool DrawTree { get; set; } = true;
        public bool CheckNodesHasVisibles { get; set; }
        public bool VirtualNodesExists { get; set; }

        public string SymbolDescription { get; set; }
        public bool DrawSymbolsDescription { get; set; }
        public int InstrumentsCount { get; set; }
        public bool DrawInstrumentsCount { get; set; }

        public Font Font { get; set; }
        public Brush TextBrush { get; set; }
        public Image Image { get; set; }
        public Image Image_checked { get; set; }
        public string FontImageGlyph { get; set; }
        public Font FontImageFont { get; set; }
        public Brush FontImageBrush { get; set; }

        public Rectangle DataRectangle;
        public Rectangle TextRectangle;
        public Rectangle CollapserRectangle;
        public Rectangle CheckBoxRectangle;
        public Rectangle CheckImageRectangle;
        public Rectangle InstrumentDescriptionRect;
        public Rectangle InstrumentsCountRectangle;

        public override string ToString() => this.Text;
    }
}
