/*
 * Renders a collapsible, scrollable tree of nodes into an off-screen buffer and turns native mouse
 * and key events into changes of selection, check state, collapse state and scroll position. The
 * visible, expanded nodes are flattened into plainArray. Row rectangles are then laid out from the
 * current scroll row, and the buffer's DrawTree callback paints the rows with a thin vertical
 * scroll bar. Most mutators only change state and set bg.IsDirty. ForceApplyFilter asks the next
 * draw to rebuild plainArray, and callAfterDraw runs once after that draw. Scroll limits are
 * clamped against the row count and page size saved by the previous draw, so scrolling always
 * follows a completed paint.
 */
namespace TradingPlatform.PresentationLayer.Renderers.GDI.Tree
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Native;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Renderers.Table;

    /// <summary>
    /// Subclasses must assign _nodes and then call CallAfterCreated, so that clearing the
    /// collection also clears the selection and the plain rows. The constructor calls the virtual
    /// Localize and OnThemeChanged, so their overrides run before a subclass constructor body.
    /// </summary>
    public abstract class AbstractTree<TNode> : Renderer, ILocalizable where TNode : TreeNode
    {
        /// <summary>
        /// Minimum ScrollingTicksCount before OnAnimationTimerTick starts moving the view, one row
        /// per tick, in the current ScrollDirection.
        /// </summary>
        private const int SCROLLING_TICKS_LIMIT = 1000;
        /// <summary>
        /// Page size in rows saved by the last DrawVScroll. CheckUpdateScroll uses it together with
        /// lastPlainArrayCount to cap the first visible row.
        /// </summary>
        private int lastVerticalVisibleNodes = 0;
        public const int PADDING_LEFT = 5;
        public const int COLLAPSER_WIDTH = 20;
        public const int CHECKBOX_WIDTH = 20;
        public const int SCROLL_WIDTH = 4;
        public const int ACTION_SIZE = 16;
        /// <summary>
        /// Text rectangles are one pixel taller than the 24-pixel row and start two pixels above
        /// it, as set in UpdateNodeRects.
        /// </summary>
        public const int NODE_TEXT_HEIGHT = 25;
        public const int NODE_HEIGHT = 24;
        /// <summary>
        /// Horizontal indent per tree level: a level-2 tree node's data rectangle starts at 2 * 10
        /// - 3 = 17 px.
        /// </summary>
        public const int LEVEL_PADDING = 10;

        protected bool isQuickTreeTable = false;
        public bool IsQuickTreeTable
        {
            get
            {
                return this.isQuickTreeTable;
            }
        }

        private readonly Renderers.ScrollBar.ScrollAnimationRenderer ScrollAnimationRenderer;

        public delegate void TreeNodeHandler(TNode node);
        public class TreeHitTestInfo
        {
            public TNode Node;
            public TreeHitTestInfoType ClickType;
        }
        /// <NODE STATE>
        /// </NODE STATE>
        private ScrollingType scrollDirection = ScrollingType.None;
        /// <summary>
        /// Changing direction restarts the tick count, so auto-scroll in a new direction waits the
        /// full SCROLLING_TICKS_LIMIT again. Assigning the same value leaves the count untouched.
        /// </summary>
        private ScrollingType ScrollDirection
        {
            get
            {
                return this.scrollDirection;
            }
            set
            {
                if (this.scrollDirection != value)
                {
                    this.ScrollingTicksCount = 0;
                }
                this.scrollDirection = value;
            }
        }
        private int ScrollingTicksCount;

        private TreeSelectionMode selectionType = TreeSelectionMode.Multi;
        public TreeSelectionMode SelectionType
        {
            get
            {
                return this.selectionType;
            }
            set
            {
                this.selectionType = value;
            }
        }
        private bool suspendDrawing = false;
        /// <summary>
        /// While true, DrawTree returns without painting. Clearing it forces a plain-array rebuild,
        /// installs CheckCurrentScrollBar as the buffer's after-paint call and marks the buffer
        /// dirty, so all changes made while suspended appear in one repaint.
        /// </summary>
        public bool SuspendDrawing
        {
            get
            {
                return this.suspendDrawing;
            }
            set
            {
                this.suspendDrawing = value;

                if (!this.suspendDrawing)
                {
                    this.ForceApplyFilter = true;
                    this.bg.AfterPaintCall = this.CheckCurrentScrollBar;
                    this.bg.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Root nodes. The plain array, hit testing, parent lookup and bulk collapse all start from
        /// this collection.
        /// </summary>
        protected NodesCollection<TNode> _nodes;//List all cluster, root odes
        private readonly List<TNode> selectedNodes;
        /// <summary>
        /// The first entry of selectedNodes, which also serves as the anchor for Shift range
        /// selection. Setting it replaces the whole selection with the given node (null clears it),
        /// marks the buffer dirty and raises SelectionChanged.
        /// </summary>
        public TNode SelectedNode
        {
            get
            {
                if (this.selectedNodes.Count > 0)
                {
                    return this.selectedNodes[0];
                }
                else
                {
                    return null;
                }
            }
            set
            {
                this.MarkSelectedNode(value, true, true, true, true);
            }
        }
        /// <summary>
        /// Returns the internal list itself. Changing it directly skips the nodes' Selected flags,
        /// the repaint and SelectionChanged. It can hold the same node more than once; see
        /// UniqueSelectedItems.
        /// </summary>
        public List<TNode> SelectedNodes
        {
            get
            {
                return this.selectedNodes;
            }
        }

        public string EmptyTableText;

        public int PaddingTop { get; protected set; } = 3;

        /// <summary>
        /// One-shot action run at the end of the next full DrawTree and then cleared. A later
        /// assignment made before that draw replaces an earlier one.
        /// </summary>
        private Action callAfterDraw;

        private readonly StringFormat SignedTextFormat;
        private readonly StringFormat leftAlignedTextFormat;

        /// <summary>
        /// Track and thumb geometry from the last DrawVScroll. HitTest and thumb dragging read
        /// these between draws.
        /// </summary>
        private Rectangle verticalScrollTrackRectangle;
        private Rectangle verticalScrollActiveRectangle;

        protected SolidBrush selectedNodeBackgroundBrush;
        protected SolidBrush nodeDefaultTextBrush;
        protected SolidBrush nodeSelectedTextBrush;
        protected SolidBrush nodeInstrumentDescriptionTextBrush;

        protected bool isVerticalScrollVisible;
        public bool IsVerticalScrollVisible
        {
            get
            {
                return this.isVerticalScrollVisible;
            }
        }

        /// <CACHING STUFF>
        private int lastVisibleNodeIndex;
        /// <MECHANICS>
        protected int width;
        /// <summary>
        /// Cached from Bounds in OnResize. Layout, clipping and the mouse-to-row mapping use these
        /// values rather than Bounds.
        /// </summary>
        protected int height;

        protected Point lastMouseMove;

        #region Virtual mode

        /// <summary>
        /// Builds a fresh list on each call with CreatePlainArray(false), so root nodes are listed
        /// even when collapsed (ExpandNode decides which descendants appear). The call also
        /// rewrites each listed node's level.
        /// </summary>
        public List<TNode> AllNodes // nodes source
        {
            get
            {
                return new List<TNode>(this.CreatePlainArray(false));
            }
        }
        #endregion
        /// <summary>
        /// Index into plainArray of the first row drawn. Each change goes through
        /// CheckUpdateScroll, which keeps it between 0 and the row count minus the page size.
        /// </summary>
        private int verticalScrollValue;
        /// <summary>
        /// Row count seen by the last DrawVScroll. The mouse-to-row mapping and scroll clamping
        /// both use it.
        /// </summary>
        private int lastPlainArrayCount;

        /// <CACHING STUFF>
        protected TreeMovingType movingType;

        /// <NODE SELECTION>
        public bool RecursiveSelect = false;

        /// <PLAIN MODE>
        protected List<TNode> plainArray;

        /// <summary>
        /// Off-screen buffer that paints through DrawTree. Methods here set IsDirty on it after
        /// each visible change.
        /// </summary>
        protected BufferedGraphic bg;

        /// <PROPERTIES>
        public bool AllowNodeReorder = false;

        public bool AllowDropNodes = false;

        public bool DrawDragDropPosition = true;

        /// <summary>
        /// Maps NodeId to a stored flag. SetNodeStateManipulate fills it according to NodeState,
        /// and UpdateCollapsedNodes replays it.
        /// </summary>
        public Dictionary<string, bool> NodeCollapsedState;

        public NodeStateEnum NodeState = NodeStateEnum.None;

        /// <summary>
        /// When true, mouse down and double click hit-test the whole row width instead of only the
        /// node's data rectangle.
        /// </summary>
        public bool RowLikeHitTest = true;

        /// <summary>
        /// Level given to root nodes while the plain array is built; node.level drives the
        /// indentation.
        /// </summary>
        public int StartNodeLevel = 1;

        /// text, all node selection
        public NodeSelectionType NodeSelectionType = NodeSelectionType.Text;

        public StringFormat StringFormatCenterCenter;

        private Font controlFont;
        private Color backColor;
        private bool allowDrop;

        public virtual Font Font
        {
            get
            {
                return this.controlFont;
            }
            set
            {
                this.controlFont = value;
            }
        }

        public Color BackColor
        {
            get
            {
                return this.backColor;
            }
            set
            {
                this.backColor = value;
            }
        }

        public bool AllowDrop
        {
            get
            {
                return this.allowDrop;
            }
            set
            {
                this.allowDrop = value;
            }
        }


        public event TreeNodeMouseHandler NodeDoubleClick;

        public event EventHandler SelectionChanged;

        /// <After text clicked>
        public event TreeNodeMouseHandler NodeAfterTextClicked;

        public event TreeNodeMouseHandler NodeAfterCheckChanged;

        public event TreeNodeMouseHandler NodeAfterCollapseChanged;

        public event TreeDragDropEventsHanlder AfterNodeDrop;

        public event TreeDragDropEventsHanlder BeforeNodeDrop;

        public event TreeDragDropEventsHanlder BeforeNodeStartDrag;

        public event TreeDragDropEventsHanlder NodeDropFeedback;

        /// <summary>
        /// When set, the next RecalcAllNodeRects rebuilds plainArray from _nodes instead of reusing
        /// it, then clears the flag. It is set after changes to node structure, visibility or
        /// collapse state.
        /// </summary>
        private bool ForceApplyFilter;

        /// <summary>
        /// Node whose EnsureDisplayed request was deferred because it was not yet a plain row.
        /// DrawTree retries it once after painting.
        /// </summary>
        private TNode EnsureVisibleNode;

        public bool SuspendPaint;

        /// <summary>
        /// True while the scroll thumb is being dragged; this keeps the thumb from fading when the
        /// pointer leaves it. Reset on mouse up.
        /// </summary>
        private bool IsScrollActive;

        /// <summary>
        /// Order matters here: the buffer and the collections are created before OnThemeChanged and
        /// RedrawBuffer run. The animation timer subscription made here is removed in Dispose.
        /// </summary>
        public AbstractTree(IRenderingNativeControl native) : base(native)
        {
            this.NodeState = NodeStateEnum.None;

            this.RegisterNativeControl(native);

            this.scrollDirection = ScrollingType.None;
            this.SelectionType = TreeSelectionMode.Multi;
            this.movingType = TreeMovingType.None;

            this.lastMouseDownIndex = -1;
            this.lastMouseMoveIndex = -1;

            this.DrawDragDropPosition = true;
            this.RowLikeHitTest = true;
            this.StartNodeLevel = 1;
            this.NodeSelectionType = NodeSelectionType.Text;

            this.Font = Resources.Fonts.TableDefault;

            Application.Instance.AnimationTimerTick += this.OnAnimationTimerTick;

            this.SignedTextFormat = new StringFormat()
            {
                Alignment = StringAlignment.Near,
                LineAlignment = StringAlignment.Center,
                Trimming = StringTrimming.EllipsisCharacter,
                FormatFlags = StringFormatFlags.NoWrap,
            };

            this.leftAlignedTextFormat = new StringFormat()
            {
                Alignment = StringAlignment.Near,
                LineAlignment = StringAlignment.Center,
                FormatFlags = StringFormatFlags.NoWrap,
            };

            this.StringFormatCenterCenter = new StringFormat()
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };

            // The buffer is given DrawTree as its paint routine, so all node drawing happens
            // inside the buffer's paint pass.
            this.bg = new BufferedGraphic(
                this.DrawTree,
                base.Refresh,
                native.DisposeImage,
                native.IsDisplayed,
                BufferedGraphicRequiredThreadType.RenderingThread);
            this.plainArray = new List<TNode>();
            this.NodeCollapsedState = new Dictionary<string, bool>();
            this.selectedNodes = new List<TNode>();

            this.Localize();
            this.OnThemeChanged();

            // Each fade frame only marks the buffer dirty; DrawVScroll reads the current
            // transparency back when it paints the thumb.
            this.ScrollAnimationRenderer = new Renderers.ScrollBar.ScrollAnimationRenderer(this.ScrollAnimationTick);
        }

        /// <summary>
        /// Subclasses call this after _nodes is assigned. Without it, clearing the collection would
        /// leave the old selection and plain rows in place.
        /// </summary>
        protected void CallAfterCreated()
        {
            this._nodes.OnClear += () => this.AfterNodesCollectionCleared();
        }

        public virtual void Localize()
        {
        }

        /// <summary>
        /// A pass runs in this order: lay out rows (rebuilding plainArray if ForceApplyFilter is
        /// set), show the empty-text message or draw the scroll bar, draw rows clipped away from
        /// the scroll column, then run the one-shot callAfterDraw and any deferred EnsureDisplayed.
        /// </summary>
        protected virtual void DrawTree(Graphics gr)
        {
            if (this.SuspendDrawing)
            {
                return;
            }

            // Local copy of the scroll row, so layout, scroll bar and row drawing agree within
            // this pass. RecalcAllNodeRects sets it to 0 when every row fits.
            int freezedVerticalScrollPos = this.verticalScrollValue;

            RecalcAllNodeRects(gr, ref freezedVerticalScrollPos);

            if (this.plainArray.Count == 0 && !string.IsNullOrEmpty(this.EmptyTableText))
            {
                // Centres the message in the area to the right of a 42-pixel margin. With width
                // 400 and text 100 px wide, startX is 129 and the text is drawn at 171, spanning
                // 171 to 271. If it does not fit, the text is centred in the whole bounds and may
                // wrap.
                var startX = (Bounds.Width - (int)gr.MeasureString(EmptyTableText, this.Font).Width - 42) / 2;
                if (startX > 0)
                {
                    gr.DrawString(EmptyTableText, this.Font, new SolidBrush(Application.Instance.Themes.SelectedTheme.PrimaryTextColor), startX + 42, Bounds.Height / 2 - this.Font.Height / 2);
                }
                else
                {
                    gr.DrawString(EmptyTableText, this.Font, new SolidBrush(Application.Instance.Themes.SelectedTheme.PrimaryTextColor), this.Bounds, this.StringFormatCenterCenter);
                }
                return;
            }

            this.DrawVScroll(gr, freezedVerticalScrollPos);

            var needClip = false;
            // The clip ends at width - SCROLL_WIDTH - 2, where the scroll track begins, so long
            // rows do not paint under the bar.
            if (this.isVerticalScrollVisible)
            {
                needClip = true;
                gr.SetClip(new Rectangle(0, 0, this.width - SCROLL_WIDTH - 2, this.height - 3));
            }

            // Rows start at the scroll position and stop at the first one that is below the
            // control or has no rectangle. RecalcAllNodeRects leaves rectangles empty for rows
            // past the bottom.
            for (int i = freezedVerticalScrollPos; i < this.plainArray.Count; i++)
            {
                var node = this.plainArray[i];
                if (node.DataRectangle.Top > this.height || node.DataRectangle.IsEmpty)
                {
                    break;
                }

                this.DrawNode(gr, node, this.Font);;
            }

            if (needClip)
            {
                gr.ResetClip();
            }

            if (this.callAfterDraw != null)
            {
                this.callAfterDraw();
                this.callAfterDraw = null;
            }

            // lastVisibleNodeIndex > 0 means at least one row fits. The deferred node is tried
            // once and then dropped, whether or not it became visible.
            if (this.EnsureVisibleNode != null && this.lastVisibleNodeIndex > 0)
            {
                this.EnsureDisplayed(this.EnsureVisibleNode);
                this.EnsureVisibleNode = null;
            }
        }

        /// <summary>
        /// Either rebuilds plainArray or clears every row's rectangle, then lays out rows from the
        /// scroll position until one passes the bottom. Rows above the scroll position or below the
        /// view keep empty rectangles, so hit tests cannot match them. Any exception is logged, and
        /// the draw continues with whatever rectangles were set.
        /// </summary>
        protected virtual void RecalcAllNodeRects(Graphics gr, ref int freezedVerticalScrollPos)
        {
            try
            {
                if (this.ForceApplyFilter)
                {
                    this.plainArray = this.CreatePlainArray();
                    this.ForceApplyFilter = false;
                    this.callAfterDraw = this.CheckCurrentScrollBar;
                }
                else
                {
                    int n = this.plainArray.Count;
                    for (int i = 0; i < n; i++)
                    {
                        this.ResetRect(this.plainArray[i]);
                    }
                }

                // Counts the whole rows that fit: a height of 300 gives (300 - 3) / 24 = 12. The
                // bar appears only when there are more rows than that; otherwise the scroll
                // position is reset to the top.
                this.lastVisibleNodeIndex = (this.height - this.PaddingTop) / NODE_HEIGHT;
                this.isVerticalScrollVisible = this.plainArray.Count > this.lastVisibleNodeIndex;
                if (!this.isVerticalScrollVisible)
                {
                    this.verticalScrollValue = 0;
                    freezedVerticalScrollPos = 0;
                }

                var startY = this.PaddingTop;
                var currentFont = this.Font;
                for (int i = freezedVerticalScrollPos; i < this.plainArray.Count; i++)
                {
                    // The width available to rows subtracts the track width set by the previous
                    // DrawVScroll: 16 when the bar was shown, 0 otherwise.
                    UpdateNodeRects(gr, this.plainArray[i], currentFont, ref startY, Bounds.Width - (this.isVerticalScrollVisible ? this.verticalScrollTrackRectangle.Width : 0));

                    if (this.plainArray[i].DataRectangle.Top > this.height)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
        }

        /// <summary>
        /// Lists the visible nodes depth-first, each parent before its children, with levels
        /// counted from StartNodeLevel. With forDrawing true, a collapsed node contributes itself
        /// but not its children.
        /// </summary>
        protected List<TNode> CreatePlainArray(bool forDrawing = true)
        {
            int level = this.StartNodeLevel;
            List<TNode> op = new List<TNode>();

            for (int i = 0; i < this._nodes.Count; i++)
            {
                this.ExpandNode(this._nodes[i], ref op, ref level, forDrawing);
            }

            return op;
        }

        /// <summary>
        /// A hidden node and its whole subtree are left out; a collapsed node is added but its
        /// subtree is not. The flag only governs the node passed in, because the recursive call
        /// uses the default of true. So for AllNodes, children of collapsed roots are listed, but
        /// collapse is honoured again one level down. level is a shared depth counter, raised
        /// before the children and lowered after them.
        /// </summary>
        private void ExpandNode(TNode node, ref List<TNode> op, ref int level, bool doRowFilterCallbackCall = true)
        {
            // if node itself is invisible do not include it to the plain list and all its children nodes
            if (!node.Visible)
            {
                if (doRowFilterCallbackCall)
                {
                    this.ProceedHiddenNodes(node, this.ResetRect);
                }

                return;
            }

            node.level = level;
            op.Add(node);

            // For a collapsed node, ProceedHiddenNodes clears the subtree's rectangles and
            // recomputes CheckNodesHasVisibles, so the collapser still shows when hidden children
            // exist.
            if (doRowFilterCallbackCall && node.Collapsed)// if node callback defined and node is Collapsed skip...
            {
                this.ProceedHiddenNodes(node, this.ResetRect);
                return;
            }

            this.ResetRect(node);
            level++;

            // Recomputed on every pass: true when at least one direct child is Visible.
            // UpdateNodeRects shows the collapser only when this is true or virtual nodes exist.
            node.CheckNodesHasVisibles = false;
            int nodeCount = node.Nodes.Count;
            for (int i = 0; i < nodeCount; i++)
            {
                this.ExpandNode((TNode)node.Nodes[i], ref op, ref level);

                if (node.Nodes[i].Visible)
                {
                    node.CheckNodesHasVisibles = true;
                }
            }

            level--;
        }

        /// <summary>
        /// Sizes the thumb in proportion to the page, places it by the scroll row, then saves the
        /// row count and page size for CheckUpdateScroll. Example: a 297 px track, 50 rows and 12
        /// per page give 5.94 px per row and a thumb of 71.28 px, stored as 72. At row 38 the
        /// thumb's top is at 225.
        /// </summary>
        private void DrawVScroll(Graphics gr, int curPos)
        {
            int n = this.plainArray.Count;
            if (this.isVerticalScrollVisible)
            {
                // The track begins at width - 6 and is 16 px wide. The thumb shares its X and is 5
                // px wide.
                this.verticalScrollTrackRectangle.X = this.width - SCROLL_WIDTH - 2;
                this.verticalScrollTrackRectangle.Y = 1;
                this.verticalScrollTrackRectangle.Width = ACTION_SIZE;
                this.verticalScrollTrackRectangle.Height = this.height - 3;

                this.verticalScrollActiveRectangle.X = this.width - SCROLL_WIDTH - 2;
                this.verticalScrollActiveRectangle.Width = 5;

                double workingH = this.verticalScrollTrackRectangle.Height;
                double nodeH = workingH / n;
                double thumbH = this.lastVisibleNodeIndex * nodeH;

                // The thumb has a 17 px minimum. In that case rows are mapped over the remaining
                // travel, so the thumb still ends at the track bottom. With 1000 rows, 0.297 px
                // per row gives a 3.564 px thumb, raised to 17. Each row then becomes (297 - 17 +
                // 3.564) / 1000 ≈ 0.2836 px, so at the last start row, 988, the top is at 280 and
                // the bottom at 297.
                if (thumbH < 17)
                {
                    this.verticalScrollActiveRectangle.Height = 17;
                    nodeH = (workingH - this.verticalScrollActiveRectangle.Height + thumbH) / n;
                }
                else
                {
                    this.verticalScrollActiveRectangle.Height = (int)thumbH + 1;
                }

                this.verticalScrollActiveRectangle.Y = (int)(curPos * nodeH);

                Renderers.ScrollBar.DrawScrollBar.DrawScrollBackground(gr, this.verticalScrollTrackRectangle, 255);
                Renderers.ScrollBar.DrawScrollBar.DrawVerticalScroll(gr, this.verticalScrollActiveRectangle, Renderers.ScrollBar.DrawScrollBar.ScrollState.Normal, this.ScrollAnimationRenderer.CurrentScrollTransparency);
            }
            else
            {
                // Zero widths make the track and thumb miss every hit test, and give rows the full
                // width on the next layout.
                this.verticalScrollTrackRectangle.Width = 0;
                this.verticalScrollActiveRectangle.Width = 0;
            }

            this.lastPlainArrayCount = n;
            this.lastVerticalVisibleNodes = this.lastVisibleNodeIndex;

        }

        private void ResetRect(TNode node)
        {
            node.DataRectangle = Rectangle.Empty;
        }

        public void Refresher()
        {

        }

        /// <summary>
        /// Requests a repaint and re-clamps the scroll row after it, which matters when the row
        /// count has shrunk. plainArray is not rebuilt here.
        /// </summary>
        public void RedrawBuffer()
        {
            this.callAfterDraw = this.AutoCheckScrollBar;

            if (this.bg != null)
            {
                this.bg.IsDirty = true;
            }
        }

        /// <summary>
        /// Draws one laid-out row: a full-width selection band, the arrow glyph in the collapser
        /// rectangle (right arrow when collapsed, down arrow when expanded), the bitmap or font
        /// icon, then the text through DrawNodeText. All positions come from rectangles that
        /// UpdateNodeRects stored on the node.
        /// </summary>
        protected virtual void DrawNode(Graphics gr, TNode node, Font controlFont)
        {
            int imagesindent = 20;
            string collapsed = null;

            SolidBrush foreTextBrush = new SolidBrush(Color.FromArgb(83, 92, 101));
            if (node.CollapserRectangle != Rectangle.Empty)
            {
                if (node.Collapsed)
                {
                    collapsed = Constants.FontRightArrow;
                }
                if (!node.Collapsed)
                {
                    collapsed = Constants.FontDownArrow;
                }
            }
            else if (node.DrawTree == false)
            {
                // Matches UpdateNodeRects, which drops the 20 px collapser indent for nodes not
                // drawn as a tree.
                imagesindent = 0;
            }

            Font activeFont = node.Font ?? controlFont;

            int checkboxIndent = node.CheckBoxVisible ? CHECKBOX_WIDTH : 0;

            var isSelected = node.Selected;

            if (isSelected)
            {
                var selectedRect = new Rectangle();

                selectedRect.X = 0;
                selectedRect.Y = node.DataRectangle.Y;
                selectedRect.Width = this.width;
                selectedRect.Height = node.DataRectangle.Height;

                gr.FillRectangle(this.selectedNodeBackgroundBrush, selectedRect);
            }

            if (!string.IsNullOrEmpty(collapsed))
            {
                gr.DrawString(collapsed, Resources.Fonts.IconsFont10, foreTextBrush, node.CollapserRectangle, leftAlignedTextFormat);
            }

            if (!node.CheckImageRectangle.IsEmpty)
            {
                // Selected nodes use Image_checked when it is present. Both bitmaps are sized by
                // node.Image and centred vertically on the text rectangle.
                if (node.Image_checked != null && node.Selected)
                {
                    gr.DrawImage(node.Image_checked, node.DataRectangle.X + imagesindent + checkboxIndent + 1, node.TextRectangle.Y + node.TextRectangle.Height / 2 - node.Image.Height / 2, node.Image.Width, node.Image.Height);
                }
                else if (node.Image != null)
                {
                    gr.DrawImage(node.Image, node.DataRectangle.X + imagesindent + checkboxIndent + 1, node.TextRectangle.Y + node.TextRectangle.Height / 2 - node.Image.Height / 2, node.Image.Width, node.Image.Height);
                }


                if (!string.IsNullOrEmpty(node.FontImageGlyph) && node.FontImageFont != null && node.FontImageBrush != null)
                {
                    gr.DrawString(node.FontImageGlyph, node.FontImageFont, node.FontImageBrush, node.CheckImageRectangle, this.leftAlignedTextFormat);
                }
            }

            DrawNodeText(gr, node, activeFont);
        }

        /// <summary>
        /// Brush priority is the selected brush, then the node's own TextBrush, then the default
        /// brush. The symbol description and instrument count use the control font rather than the
        /// node font, and the description is trimmed with an ellipsis.
        /// </summary>
        protected virtual void DrawNodeText(Graphics gr, TNode node, Font activeFont)
        {
            gr.DrawString(node.Text, activeFont, node.Selected ? this.nodeSelectedTextBrush : node.TextBrush ?? this.nodeDefaultTextBrush, node.TextRectangle, this.leftAlignedTextFormat);

            if (node.DrawSymbolsDescription && !string.IsNullOrEmpty(node.SymbolDescription))
            {
                gr.DrawString(Constants.FontBrackets1Left2 + node.SymbolDescription + Constants.FontBracketsRight, this.Font,
                    node.Selected ? this.nodeSelectedTextBrush : this.nodeInstrumentDescriptionTextBrush,
                    node.InstrumentDescriptionRect, this.SignedTextFormat);
            }

            if (node.DrawInstrumentsCount)
            {
                gr.DrawString(Constants.FontBrackets1Left2 + node.InstrumentsCount.ToString() + Constants.FontBracketsRight, this.Font,
                        node.Selected ? this.nodeSelectedTextBrush : node.TextBrush ?? this.nodeDefaultTextBrush,
                        node.InstrumentsCountRectangle, this.leftAlignedTextFormat);
            }
        }

        /// <summary>
        /// Lays out one row at curY and advances curY by 24. Example: a level-2 tree node with
        /// visible children, a 16 px image, no check box and text 60 px wide, in Text mode. This
        /// gives indent 17, collapser X 21, check box X 37 with width 0, image X 37 with width 22,
        /// data X 17 with width 60+1+20+22 = 103, and text X 59 with width 61. The text therefore
        /// ends at the data rectangle's right edge, 120.
        /// </summary>
        protected virtual void UpdateNodeRects(Graphics gr, TNode node, Font controlFont, ref int curY, int quickTreeWidth)
        {
            Font activeFont = node.Font ?? controlFont;

            int checkboxIndent = node.CheckBoxVisible ? CHECKBOX_WIDTH : 0;

            // 20 px is reserved for the collapser. Tree nodes without children keep it so their
            // icons line up with their siblings; only nodes not drawn as a tree lose it, and they
            // also use a fixed indent of 7 whatever their level.
            int imagesindent = 20;
            // recalc node rect
            int localIndent = (node.DrawTree ? node.level * LEVEL_PADDING : LEVEL_PADDING) - 3;

            // collapsers computation
            if (node.DrawTree && ((node.Nodes.Count > 0 && node.CheckNodesHasVisibles) || node.VirtualNodesExists))
            {
                node.CollapserRectangle.X = node.level * LEVEL_PADDING + 1;
                node.CollapserRectangle.Y = curY;
                node.CollapserRectangle.Width = COLLAPSER_WIDTH;
                node.CollapserRectangle.Height = NODE_HEIGHT;
            }
            else
            {
                node.CollapserRectangle = Rectangle.Empty;
                if (!node.DrawTree)
                {
                    imagesindent = 0;
                }
            }

            // checkboxes computation
            node.CheckBoxRectangle.X = localIndent + imagesindent;
            node.CheckBoxRectangle.Y = curY + 1;
            node.CheckBoxRectangle.Width = checkboxIndent;
            node.CheckBoxRectangle.Height = 17;

            // A bitmap's width plus a 6 px gap wins over a font glyph, whose width is measured. A
            // width of 0 leaves CheckImageRectangle empty, which DrawNode uses to skip icons.
            int imagesWidth = node.Image != null ? node.Image.Width + PADDING_LEFT + 1 : 0;

            if (node.Image != null) // Image
            {
                imagesWidth = node.Image.Width + PADDING_LEFT + 1;
            }
            else if (!string.IsNullOrEmpty(node.FontImageGlyph) && node.FontImageFont != null && node.FontImageBrush != null) // Font icon
            {
                imagesWidth = (int)gr.MeasureString(node.FontImageGlyph, node.FontImageFont).Width;
            }

            if (imagesWidth > 0)
            {
                node.CheckImageRectangle.X = node.CheckBoxRectangle.Right;
                node.CheckImageRectangle.Y = curY + 2;
                node.CheckImageRectangle.Width = imagesWidth;
                node.CheckImageRectangle.Height = NODE_HEIGHT;
            }
            else
            {
                node.CheckImageRectangle = Rectangle.Empty;
            }

            int instrumentsCountWidth = node.DrawInstrumentsCount ? (int)gr.MeasureString(Constants.FontBrackets1Left2 + node.InstrumentsCount.ToString() + Constants.FontBracketsRight, activeFont).Width + 2 : 0;
            // data and text rect computation
            node.DataRectangle.X = localIndent;
            node.DataRectangle.Y = curY;
            node.DataRectangle.Height = NODE_HEIGHT;

            // In Text mode the data rectangle, and with it the selection hit area outside row
            // mode, covers only the measured content. In other modes it spans the row width minus
            // 3.
            node.DataRectangle.Width = this.NodeSelectionType == NodeSelectionType.Text
                ? (int)gr.MeasureString(node.Text, activeFont).Width + 1 + imagesindent + imagesWidth + checkboxIndent + instrumentsCountWidth
                : quickTreeWidth - 3;

            node.TextRectangle.X = localIndent + imagesindent + imagesWidth + checkboxIndent;
            node.TextRectangle.Y = curY - 2;
            node.TextRectangle.Width = node.DataRectangle.Width - imagesindent - imagesWidth - checkboxIndent - instrumentsCountWidth;
            node.TextRectangle.Height = NODE_TEXT_HEIGHT;


            // symbol description trade source name rect setup
            if (node.DrawSymbolsDescription)
            {
                // The description fills the space from the text's right edge to 8 px short of the
                // control's width.
                node.InstrumentDescriptionRect.X = node.TextRectangle.Right;
                node.InstrumentDescriptionRect.Y = curY;
                node.InstrumentDescriptionRect.Width = this.width - node.TextRectangle.Right - 4 - 4;
                node.InstrumentDescriptionRect.Height = NODE_HEIGHT;
            }
            else
            {
                node.InstrumentDescriptionRect = Rectangle.Empty;
            }

            // counting instrument count position
            if (node.DrawInstrumentsCount)
            {
                node.InstrumentsCountRectangle.X = node.DrawSymbolsDescription ? node.InstrumentDescriptionRect.Right : node.TextRectangle.Right;
                node.InstrumentsCountRectangle.Y = curY;
                node.InstrumentsCountRectangle.Width = instrumentsCountWidth;
                node.InstrumentsCountRectangle.Height = NODE_HEIGHT;
            }
            else
            {
                node.InstrumentsCountRectangle = Rectangle.Empty;
            }

            curY += NODE_HEIGHT;
        }

        /// <mouse interaction>
        private int lastMouseDownIndex;
        private int lastMouseMoveIndex;
        protected Point lastMouseDown;
        private int scrollDelta;
        protected TreeHitTestInfo lastMouseMoveHitTest;
        protected TreeHitTestInfo lastMouseDownHitTest;
        private string tooltip;
        /// <summary>
        /// NodeAfterTextClicked fires before any selection change. In Multi mode only the left
        /// button goes further; in other modes other buttons also act. Past that check, the method
        /// ends by marking the buffer dirty.
        /// </summary>
        protected virtual void OnMouseDown(NativeMouseEventArgs e)
        {
            this.lastMouseDownHitTest = this.HitTest(e.X, e.Y, this.RowLikeHitTest);
            if (this.lastMouseDownHitTest.ClickType == TreeHitTestInfoType.Text)
            {
                this.NodeAfterTextClicked?.Invoke(this, new TreeNodeMouseEventArgs(this.lastMouseDownHitTest.Node as TreeNode, e.Button, e.Clicks, e.Delta, e.X, e.Y));
            }

            if (e.Button != NativeMouseButtons.Left && this.SelectionType == TreeSelectionMode.Multi)
            {
                return;
            }

            this.lastMouseDown = e.Location;
            this.movingType = TreeMovingType.None;
            switch (this.lastMouseDownHitTest.ClickType)
            {
                case TreeHitTestInfoType.VerticalScroll:
                    // Clicking the track outside the thumb jumps proportionally: y 150 on a 300 px
                    // control with 50 rows gives row 25, which is then clamped.
                    int newY = e.Y * this.lastPlainArrayCount / this.height;
                    if (this.CheckUpdateScroll(ref newY))
                    {
                        this.verticalScrollValue = newY;
                        this.bg.IsDirty = true;
                    }

                    break;

                case TreeHitTestInfoType.ColumnMoving:
                    this.movingType = TreeMovingType.ColumnMoving;
                    break;
                case TreeHitTestInfoType.ColumnResize:
                    this.movingType = TreeMovingType.ColumnResize;
                    break;
                case TreeHitTestInfoType.VerticalScrollActiveZone:
                    this.movingType = TreeMovingType.VerticalScroll;
                    // The pointer's offset inside the thumb is kept so that dragging moves the
                    // thumb without snapping its top to the pointer. Mouse capture keeps move
                    // events arriving while the pointer is outside the control.
                    this.scrollDelta = e.Y - this.verticalScrollActiveRectangle.Y;
                    this.IsScrollActive = true;
                    this.NativeControl.CaptureMouse();
                    break;
                case TreeHitTestInfoType.Collapser:
                    this.SetNodeCollapseState(this.lastMouseDownHitTest.Node, !this.lastMouseDownHitTest.Node.Collapsed);
                    break;
                case TreeHitTestInfoType.CheckBox:
                    this.SetNodeCheckState(this.lastMouseDownHitTest.Node, this.lastMouseDownHitTest.Node.CheckState == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked);
                    break;
                case TreeHitTestInfoType.Text:
                    if (this.AllowDrop || this.AllowNodeReorder)
                    {
                        this.movingType = TreeMovingType.NodeDrag;
                    }

                    // Ctrl alone toggles the node without clearing other selections. The
                    // comparison is exact, so Ctrl+Shift falls through to a plain click.
                    if (((IModifierKeys)this.NativeControl).ModifierKeys == NativeModifierKeys.Control && this.SelectionType == TreeSelectionMode.Multi)
                    {
                        this.MarkSelectedNode(this.lastMouseDownHitTest.Node as TreeNode, !this.selectedNodes.Contains(this.lastMouseDownHitTest.Node), false, true, true);
                    }
                    else if (((IModifierKeys)this.NativeControl).ModifierKeys == NativeModifierKeys.Shift && this.selectedNodes.Count > 0 && this.SelectionType == TreeSelectionMode.Multi)
                    {
                        // selectedNodes[0] is the anchor. The selection is cleared first, which
                        // raises SelectionChanged with nothing selected, and then rows from the
                        // anchor to the clicked row are added, anchor first. Anchor 2 and click 5
                        // add rows 2, 3, 4 and 5, stopping when index reaches 6. Anchor 5 and
                        // click 2 add rows 5, 4, 3 and 2. Clicking the anchor itself selects only
                        // the anchor.
                        int index = this.plainArray.IndexOf(this.selectedNodes[0]);
                        if (index != -1)
                        {
                            this.MarkSelectedNode(null, false, true, true, true);
                            
                            int direction = this.plainArray.IndexOf(this.lastMouseDownHitTest.Node) > index ? +1 : -1;
                            for (int i = this.plainArray.IndexOf(this.lastMouseDownHitTest.Node); i + direction != index; index += direction)
                            {
                                if (this.plainArray[index] != null && this.plainArray[index].Visible)
                                {
                                    this.MarkSelectedNode(this.plainArray[index], true, false, false, false);
                                }
                            }

                            this.bg.IsDirty = true;
                            this.SelectionChanged?.Invoke(this, EventArgs.Empty);
                        }
                    }
                    else
                    {
                        this.MarkSelectedNode(this.lastMouseDownHitTest.Node, true, true, true, true);
                    }

                    break;
            }

            this.bg.IsDirty = true;
        }

        /// <summary>
        /// Fades the scroll thumb in when the pointer is over it and back to half opacity
        /// elsewhere, unless a drag is active. While dragging it moves the thumb, it turns a press
        /// on text into a drag start, and otherwise it tracks hover state and the tooltip.
        /// </summary>
        protected virtual void OnMouseMove(NativeMouseEventArgs e)
        {
            bool moveDirty = false;

            this.lastMouseMove = e.Location;

            //Scroll Button Move
            if (this.verticalScrollActiveRectangle.Contains(e.Location))
            {
                this.ScrollAnimationRenderer.AnimateScrollShow(255);
            }
            else
            {
                if (this.ScrollAnimationRenderer.CurrentScrollTransparency > 128 && this.IsScrollActive == false)
                {
                    this.ScrollAnimationRenderer.AnimateScrollHide(128);
                }
            }

            /// <NODE DRAG AND DROP>
            if (e.Button == NativeMouseButtons.Left && this.movingType == TreeMovingType.VerticalScroll)
            {
                // The thumb top follows the pointer minus the grab offset, mapped to rows by the
                // same ratio as a track click.
                int newY = (e.Y - this.scrollDelta) * this.lastPlainArrayCount / this.height;
                if (this.CheckUpdateScroll(ref newY))
                {
                    this.verticalScrollValue = newY;
                    this.bg.IsDirty = true;
                }

                return;
            }
            else if (e.Button == NativeMouseButtons.Left && this.movingType == TreeMovingType.NodeDrag)
            {
                //Drag Drop in the tree

                //Check for some minor move
                if (Math.Abs(this.lastMouseMove.X - this.lastMouseDown.X) > 3 || Math.Abs(this.lastMouseMove.Y - this.lastMouseDown.Y) > 3)
                {
                    // After the pointer moves more than 3 px on either axis, BeforeNodeStartDrag
                    // is raised for the node under the press point, not the current point.
                    // movingType is then reset, so one press raises it at most once.
                    TreeHitTestInfo hitTestInfo = this.HitTest(this.lastMouseDown.X, this.lastMouseDown.Y);

                    if (hitTestInfo.Node != null && this.BeforeNodeStartDrag != null)
                    {
                        var newEvent = new TreeDragDropEvents() { Node = hitTestInfo.Node, DragNode = hitTestInfo.Node};
                        this.BeforeNodeStartDrag(this, newEvent);
                    }

                    this.movingType = TreeMovingType.None;

                    return;
                }
            }

            moveDirty = false;
            // Repaints only when the hovered node or part changes, so moving the pointer within
            // one row does not redraw.
            var info = this.HitTest(e.X, e.Y);
            if (this.lastMouseMoveHitTest == null || this.lastMouseMoveHitTest.Node != info.Node || this.lastMouseMoveHitTest.ClickType != info.ClickType)
            {
                moveDirty = true;
            }

            this.lastMouseMoveHitTest = info;

            if (moveDirty)
            {
                this.bg.IsDirty = true;
            }

            if (info.Node != null && !string.IsNullOrEmpty(info.Node.ToolTipText))
            {
                this.SetToolTip(info.Node.ToolTipText);
            }
            else
            {
                this.SetToolTip(string.Empty);
            }
        }

        public TNode ClickedNode// useful in events when no need to use control mouse tracker itself
        {
            get
            {
                return this.lastMouseDownHitTest?.Node;
            }
        }

        /// <summary>
        /// Passes text to the native control only when it differs from the last value sent. An
        /// empty string is sent when the hovered node has no tooltip.
        /// </summary>
        public void SetToolTip(string newToolTip)
        {
            if (newToolTip != this.tooltip)
            {
                ((ITooltip)this.NativeControl).ToolTip = newToolTip;
                this.tooltip = newToolTip;
            }
        }

        /// <summary>
        /// Ends any drag or scroll press. Afterwards ClickedNode is null, the thumb may fade again
        /// and mouse capture is released.
        /// </summary>
        protected virtual void OnMouseUp(NativeMouseEventArgs e)
        {
            this.lastMouseDownIndex = -1;
            this.lastMouseMoveIndex = -1;

            this.lastMouseDownHitTest = null;

            this.movingType = TreeMovingType.None;

            this.bg.IsDirty = true;
            this.IsScrollActive = false;
            this.NativeControl.ReleaseMouseCapture();
        }

        /// <summary>
        /// Runs before OnMouseDown for the second click. A double click on a tree node's text
        /// toggles collapse here, and OnMouseDown then selects the node. On a collapser,
        /// NodeDoubleClick is skipped and OnMouseDown toggles it as it does for a single click.
        /// </summary>
        protected virtual void OnMouseDoubleClick(NativeMouseEventArgs e)
        {
            TreeHitTestInfo info = this.HitTest(e.X, e.Y, this.RowLikeHitTest);
            if (info.ClickType == TreeHitTestInfoType.Text && info.Node.DrawTree)
            {
                this.SetNodeCollapseState(info.Node, !info.Node.Collapsed);
            }

            if (info.ClickType == TreeHitTestInfoType.Collapser)
            {
                return;
            }

            if (this.NodeDoubleClick != null && info.Node != null)
            {
                this.NodeDoubleClick(this, new TreeNodeMouseEventArgs(info.Node as TreeNode));
            }
        }

        public void CallOnMouseWheel(NativeMouseEventArgs e)
        {
            this.OnMouseWheel(e);
        }

        /// <summary>
        /// Each 60 units of delta scroll one row, downward for a negative delta, so a standard step
        /// of -120 moves 2 rows down. Integer division drops remainders, so a delta of 30 does not
        /// scroll.
        /// </summary>
        protected virtual void OnMouseWheel(NativeMouseEventArgs e)
        {
            var curValue = this.verticalScrollValue;

            if (e.Delta < 0)
            {
                curValue += Math.Abs(e.Delta / 60);
            }
            else if (e.Delta > 0)
            {
                curValue -= Math.Abs(e.Delta / 60);
            }

            if (this.CheckUpdateScroll(ref curValue))
            {
                this.verticalScrollValue = curValue;
                this.bg.IsDirty = true;
            }
        }

        /// <summary>
        /// Looks for the node in its parent's children, or in _nodes for a root. The parent's
        /// collection must be a List&lt;TNode&gt;; otherwise the cast gives null and nothing is
        /// removed. When the node is removed, it leaves the selection without SelectionChanged, and
        /// the next draw rebuilds the rows and re-clamps the scroll.
        /// </summary>
        public void RemoveNode(TNode node)
        {
            List<TNode> parentNodeCollection = null;
            var parentNode = this.FindParentNode(node, null);

            if (parentNode != null)
            {
                parentNodeCollection = parentNode.Nodes as List<TNode>;
            }
            else if (this._nodes.Contains(node))
            {
                parentNodeCollection = this._nodes;
            }

            if (parentNodeCollection != null)
            {
                node.Selected = false;
                parentNodeCollection.Remove(node);
                if (this.selectedNodes.Contains(node))
                {
                    this.selectedNodes.Remove(node);
                }

                this.callAfterDraw = this.CheckCurrentScrollBar;
                this.ForceApplyFilter = true;
                this.bg.IsDirty = true;
            }
        }

        /// <summary>
        /// The scroll track wins when it is shown. Otherwise nodes are searched depth-first from
        /// the roots, and the first rectangle containing the point is returned. With no hit, Node
        /// stays null and ClickType keeps its default.
        /// </summary>
        public virtual AbstractTree<TNode>.TreeHitTestInfo HitTest(int x, int y, bool rowMode = false)
        {
            AbstractTree<TNode>.TreeHitTestInfo info = new TreeHitTestInfo();
            if (IsVerticalScrollVisible)
            {
                if (this.verticalScrollTrackRectangle.Contains(x, y))
                {
                    if (this.verticalScrollActiveRectangle.Contains(x, y))
                    {
                        info.ClickType = TreeHitTestInfoType.VerticalScrollActiveZone;
                    }
                    else
                    {
                        info.ClickType = TreeHitTestInfoType.VerticalScroll;
                    }

                    return info;
                }
            }

            for (int n = 0; n < this._nodes.Count; n++)
            {
                if (InternalHitCheck(this._nodes[n], x, y, info, rowMode))
                {
                    return info;
                }
            }

            return info;
        }

        /// <summary>
        /// Sets the node's state, pushes the same state to every descendant and recomputes each
        /// ancestor from its children. It then repaints when refresh is true and raises
        /// NodeAfterCheckChanged.
        /// </summary>
        public void SetNodeCheckState(TNode node, CheckState state, bool recursive = false, bool refresh = true)
        {
            this.ProcessNodeCheck(node, state, refresh);
        }

        /// <summary>
        /// Sets each listed node, pushes Checked down from each checked node, then recomputes every
        /// node that has children from those children, bottom up. Because of that last step, a
        /// parent ends up following its children rather than the value passed for it. No repaint is
        /// requested and no event is raised.
        /// </summary>
        public void SetNodesCheckState(List<TNode> nodes, CheckState state)
        {
            foreach (TNode node in nodes)
            {
                node.CheckState = state;
            }

            foreach (var node in nodes)
            {
                ProcessDown(node);
            }

            foreach (var node in this._nodes)
            {
                ProcessUp(node);
            }
        }

        /// <summary>
        /// Stops descending at the first checked node, since ProcessUncheckDown already covers that
        /// node's whole subtree.
        /// </summary>
        private void ProcessDown(TNode node)
        {
            if (node.HasChildNodes)
            {
                if (node.CheckState == CheckState.Checked)
                {
                    ProcessUncheckDown(node, node.CheckState);
                    return;
                }

                foreach (TreeNode child in node.Nodes)
                {
                    ProcessDown(child as TNode);
                }
            }
        }

        /// <summary>
        /// Works in post-order, so children are final before their parent is recomputed.
        /// </summary>
        private void ProcessUp(TNode node)
        {
            if (node.HasChildNodes)
            {
                foreach (TreeNode child in node.Nodes)
                {
                    ProcessUp(child as TNode);
                }

                if (node.HasChildNodes)
                {
                    //Check nodes
                    UpdateParentsNodeCheck(node);
                }
            }
        }

        /// <summary>
        /// A node becomes Checked only when every child is Checked, and Unchecked only when every
        /// child is Unchecked; anything else gives Indeterminate. For example, a mix of Checked and
        /// Unchecked children gives Indeterminate, as does any Indeterminate child. Nodes without
        /// children are left as they are.
        /// </summary>
        static void UpdateParentsNodeCheck(TNode node)
        {
            if (node == null || !node.HasChildNodes)
            {
                return;
            }

            bool checkedOne = false;
            bool uncheckedOne = false;
            bool indeterim = false;
            for (int n = 0; n < node.Nodes.Count; n++)
            {
                if (node.Nodes[n].CheckState == CheckState.Checked)
                {
                    checkedOne = true;
                }

                if (node.Nodes[n].CheckState == CheckState.Unchecked)
                {
                    uncheckedOne = true;
                }

                if (node.Nodes[n].CheckState == CheckState.Indeterminate)
                {
                    indeterim = true;
                }
            }

            if (checkedOne && !uncheckedOne && !indeterim)
            {
                node.CheckState = CheckState.Checked;
                return;
            }
            else if (uncheckedOne && !checkedOne && !indeterim)
            {
                node.CheckState = CheckState.Unchecked;
                return;
            }
            else
            {
                node.CheckState = CheckState.Indeterminate;
            }
        }

        /// <summary>
        /// Recursive mode applies the state to the whole subtree without per-node repaints, then
        /// forces a rebuild. NodeAfterCollapseChanged is still raised for every node, so ExpandAll
        /// and CollapseAll raise it once per node in the tree.
        /// </summary>
        public void SetNodeCollapseState(TNode node, bool collapse, bool recursive = false, bool refresh = true)
        {
            if (recursive)
            {
                this.ProcessNodeCollapse(node, collapse, false);

                for (int n = 0; n < node.Nodes.Count; n++)
                {
                    this.SetNodeCollapseState((TNode)node.Nodes[n], collapse, recursive, false);
                }

                this.ForceApplyFilter = true;
                this.bg.IsDirty = true;
                return;
            }

            this.ProcessNodeCollapse(node, collapse, refresh);
        }


        /// <summary>
        /// Searches depth-first for the node whose direct children contain the target. Roots, nodes
        /// outside the tree and any exception give null. When no list is passed, each call starts
        /// at the roots, so walking up the ancestors repeats a full search at every step.
        /// </summary>
        public TNode FindParentNode(TNode node, List<TreeNode> searchInNodes = null)
        {
            if (searchInNodes == null)
            {
                searchInNodes = this._nodes.ConvertAll(n => (TreeNode)n);
            }

            try
            {
                for (int i = 0; i < searchInNodes.Count; i++)
                {
                    if (searchInNodes[i].Nodes.Count == 0)
                    {
                        continue;
                    }

                    if (searchInNodes[i].Nodes.Contains(node))
                    {
                        return searchInNodes[i] as TNode;
                    }

                    if (searchInNodes[i].Nodes.Count > 0)
                    {
                        var foundNode = this.FindParentNode(node, searchInNodes[i].Nodes);
                        if (foundNode != null)
                        {
                            return foundNode;
                        }
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Searches node's descendants in pre-order, excluding node itself, for an exact,
        /// case-sensitive text match. Below a match that the predicate rejects, the search still
        /// continues.
        /// </summary>
        public TreeNode FindNodeByText(TreeNode node, string str, Predicate<TreeNode> predicate = null)
        {
            foreach (TreeNode cnode in node.Nodes)
            {
                if (cnode.Text == str)
                {
                    if (predicate == null || predicate(cnode))
                    {
                        return cnode;
                    }
                }

                TreeNode retNode = this.FindNodeByText(cnode, str, predicate);
                if (retNode != null)
                {
                    return retNode;
                }
            }

            return null;
        }

        /// <summary>
        /// Ensures that any callers will see collection where needed node is visible
        /// </summary>
        public void EnsureDisplayed(TNode node)
        {
            // Before the first rebuild, or when the node is not yet a plain row, the request is
            // stored for DrawTree to retry once.
            if (this.plainArray.Count == 0 && this._nodes.Count > 0)
            {
                this.EnsureVisibleNode = node;
                return;
            }

            var index = this.plainArray.IndexOf(node);
            if (index == -1)
            {
                this.EnsureVisibleNode = node;
                return;
            }

            if (index >= this.verticalScrollValue && index < this.verticalScrollValue + this.lastVisibleNodeIndex)
            {
                return;
            }

            // A row above the view becomes the top row, and a row below it becomes the bottom row.
            // With 12 rows per page, scroll position 10 and index 30, the new start is 30 - 11 =
            // 19, showing rows 19 to 30.
            int newIndex = index < this.verticalScrollValue ? index : index - (this.lastVisibleNodeIndex - 1);

            if (this.CheckUpdateScroll(ref newIndex))
            {
                this.verticalScrollValue = newIndex;
                this.bg.IsDirty = true;
            }
        }


        /// <summary>
        /// Drops the selection (raising SelectionChanged) and the rows, so that no removed node is
        /// still drawn, hit or selected. The rebuild waits for the next draw.
        /// </summary>
        private void AfterNodesCollectionCleared()
        {
            if (this.selectedNodes.Count > 0)
            {
                this.MarkSelectedNode(null, false, true, true, true);
            }

            this.plainArray.Clear();
            this.ForceApplyFilter = true;
        }

        /// <summary>
        /// In row mode the node's rectangle is widened to the full width, so a click anywhere on
        /// the row hits it. Within the rectangle, the collapser takes priority over the check box,
        /// which takes priority over the text. Descendants are searched even under collapsed nodes,
        /// but their rectangles are empty and match nothing.
        /// </summary>
        private bool InternalHitCheck(TNode node, int x, int y, AbstractTree<TNode>.TreeHitTestInfo info, bool rowMode = false)
        {
            Rectangle rect = node.DataRectangle;
            if (rowMode)
            {
                rect.X = 0;
                rect.Width = this.width;
            }

            if (rect.Contains(x, y))
            {
                if (node.CollapserRectangle.Contains(x, y))
                {
                    info.ClickType = TreeHitTestInfoType.Collapser;
                }
                else if (node.CheckBoxRectangle.Contains(x, y))
                {
                    info.ClickType = TreeHitTestInfoType.CheckBox;
                }
                else
                {
                    info.ClickType = TreeHitTestInfoType.Text;
                }

                info.Node = node;
                return true;
            }

            for (int n = 0; n < node.Nodes.Count; n++)
            {
                if (this.InternalHitCheck((TNode)node.Nodes[n], x, y, info, rowMode))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true and marks the key handled for the keys it owns, even when nothing is
        /// selected; each key acts on the last selected node. Left or minus collapses an expanded
        /// parent, or else moves to the parent. Right or plus expands a collapsed node, or else
        /// moves to its first child.
        /// </summary>
        public bool ProcessKeyDown(NativeKeyEventArgs keyData)
        {
            if (!this.IsDisableNavigationKey())
            {
                // expand/collapse
                if (keyData.Key == NativeKey.Left || keyData.Key == NativeKey.Subtract)
                {
                    if (this.selectedNodes.Count > 0)
                    {
                        if (this.selectedNodes[this.selectedNodes.Count - 1].HasChildNodes && !this.selectedNodes[this.selectedNodes.Count - 1].Collapsed)
                        {
                            this.ProcessNodeCollapse(this.selectedNodes[this.selectedNodes.Count - 1], true, true);
                        }
                        else
                        {
                            // find parent
                            var parented = this.FindParentNode(this.selectedNodes[this.selectedNodes.Count - 1]);
                            if (parented != null)
                            {
                                this.SelectedNode = parented;
                            }
                        }
                    }

                    keyData.Handled = true;
                    return true;
                }
                else if (keyData.Key == NativeKey.Right || keyData.Key == NativeKey.Add)
                {
                    if (this.selectedNodes.Count > 0)
                    {
                        var node = this.selectedNodes[this.selectedNodes.Count - 1];

                        if (node.Collapsed)
                        {
                            this.ProcessNodeCollapse(node, false, true);
                        }
                        else if (node.HasChildNodes)
                        {
                            var child = node.Nodes[0];
                            if (child != null)
                            {
                                this.SelectedNode = child as TNode;
                            }
                        }
                    }

                    keyData.Handled = true;
                    return true;
                }

                //up and down
                else if (keyData.Key == NativeKey.Up)
                {
                    this.MoveSelection(true);

                    keyData.Handled = true;
                    return true;
                }
                else if (keyData.Key == NativeKey.Down)
                {
                    this.MoveSelection(false);
                    keyData.Handled = true;
                    return true;
                }

                // selecting node
                else if (keyData.Key == NativeKey.Space)
                {
                    // Toggles each selected node that has a visible check box, based on its own
                    // state. Each toggle cascades to children and parents, so later nodes may see
                    // states already changed by earlier toggles.
                    foreach (TNode n in this.selectedNodes)
                    {
                        if (n != null && n.CheckBoxVisible)
                        {
                            this.SetNodeCheckState(n, n.CheckState == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked);
                        }
                    }

                    keyData.Handled = true;
                    return true;
                }

                // select all
                else if (((IModifierKeys)this.NativeControl).ModifierKeys.HasFlag(NativeModifierKeys.Control) && keyData.Key == NativeKey.A && this.SelectionType == TreeSelectionMode.Multi)
                {
                    // Ctrl+A is tested with HasFlag, so it also works with other modifiers held,
                    // unlike the exact Ctrl match used for clicks.
                    this.SelectAll();
                    keyData.Handled = true;
                    return true;
                }
            }

            return false;
        }

        protected virtual bool IsDisableNavigationKey()
        {
            return false;
        }

        /// <summary>
        /// Records the change in NodeCollapsedState according to NodeState. With fireCollapseChange
        /// set, it also rebuilds rows and re-clamps the scroll on the next draw. The event fires in
        /// both cases.
        /// </summary>
        private void ProcessNodeCollapse(TNode node, bool collapse, bool fireCollapseChange = true)
        {
            node.Collapsed = collapse;

            this.SetNodeStateManipulate(node, collapse);
            if (fireCollapseChange)
            {
                this.callAfterDraw = this.AutoCheckScrollBar;
                this.ForceApplyFilter = true;
                this.bg.IsDirty = true;
            }

            this.NodeAfterCollapseChanged?.Invoke(this, new TreeNodeMouseEventArgs(node as TreeNode));
        }

        /// <summary>
        /// The order matters: descendants are set before ancestors are recomputed, because
        /// ancestors are derived from their children.
        /// </summary>
        private void ProcessNodeCheck(TNode node, CheckState state, bool refresh = true)
        {
            node.CheckState = state;
            ProcessUncheckDown(node, state);
            ProcessChecked(node);
            if (refresh)
            {
                this.bg.IsDirty = true;
            }
            this.NodeAfterCheckChanged?.Invoke(this, new TreeNodeMouseEventArgs(node as TreeNode));
        }

        /// <summary>
        /// Despite the name, this writes whatever state it is given to the node and to all of its
        /// descendants.
        /// </summary>
        private void ProcessUncheckDown(TNode node, CheckState specState)
        {
            if (node.CheckState != specState)
            {
                node.CheckState = specState;
            }

            for (int i = 0; i < node.Nodes.Count; i++)
            {
                this.ProcessUncheckDown((TNode)node.Nodes[i], specState);
            }
        }

        /// <summary>
        /// Walks up to the root, recomputing each ancestor from its children. FindParentNode
        /// searches from the roots at each level.
        /// </summary>
        private void ProcessChecked(TNode node)
        {
            TNode parentNode = this.FindParentNode(node, null);

            if (parentNode != null)
            {
                UpdateParentsNodeCheck(parentNode);

                this.ProcessChecked(parentNode);
            }
        }

        /// <summary>
        /// resetMulti clears every Selected flag and empties the list first; passing null with
        /// resetMulti is how this class clears the selection. doRefresh and needFire control the
        /// repaint and SelectionChanged, which bulk callers turn off until they finish.
        /// </summary>
        private void MarkSelectedNode(TreeNode tn, bool state, bool resetMulti, bool doRefresh = true, bool needFire = true)
        {
            if (resetMulti)
            {
                for (int i = 0; i < this.selectedNodes.Count; i++)
                {
                    this.selectedNodes[i].Selected = false;
                }

                this.selectedNodes.Clear();
            }

            this.MarkSelectedNode(tn, state);

            if (doRefresh)
            {
                this.bg.IsDirty = true;
            }

            if (needFire)
            {
                this.SelectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Collection of selected nodes without duplicates(because of multiselection strategy of current tree design)
        /// </summary>
        public List<TNode> UniqueSelectedItems
        {
            // Keeps the order in which nodes were first seen. Duplicates arise because
            // MarkSelectedNode adds entries without checking for existing ones.
            get
            {
                var result = new List<TNode>();
                var resultHash = new HashSet<TNode>();
                foreach (var node in this.SelectedNodes)
                {
                    if (!resultHash.Contains(node))
                    {
                        result.Add(node);
                    }

                    resultHash.Add(node);
                }

                return result;
            }
        }

        /// <summary>
        /// Adds without checking for duplicates and removes only the first occurrence. With
        /// RecursiveSelect, the state also goes to every descendant, including those hidden by
        /// collapse.
        /// </summary>
        private void MarkSelectedNode(TreeNode tn, bool state)
        {
            if (tn == null)
            {
                return;
            }

            tn.Selected = state;
            if (state)
            {
                this.selectedNodes.Add(tn as TNode);
            }
            else
            {
                this.selectedNodes.Remove(tn as TNode);
            }

            if (this.RecursiveSelect && tn.HasChildNodes)
            {
                foreach (TreeNode cnode in tn.Nodes)
                {
                    this.MarkSelectedNode(cnode, state);
                }
            }
        }

        /// <summary>
        /// The buffer is resized only for positive sizes, so a zero-size layout keeps the old
        /// buffer. Exceptions are swallowed.
        /// </summary>
        public override void OnResize()
        {
            try
            {
                this.width = this.Bounds.Width;
                this.height = this.Bounds.Height;

                if (this.width > 0 && this.height > 0)
                {
                    this.bg.Resize(this.width, this.height);
                    this.bg.IsDirty = true;
                }
                base.OnResize();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Clamps against the row count and page size from the last DrawVScroll, and returns true
        /// only when the result differs from the current row. With 50 rows and 12 per page, 40
        /// becomes 38 and -3 becomes 0. With 5 rows and 12 per page, every value becomes 0.
        /// </summary>
        private bool CheckUpdateScroll(ref int newValue)
        {
            if (newValue + this.lastVerticalVisibleNodes >= this.lastPlainArrayCount)
            {
                newValue = this.lastPlainArrayCount - this.lastVerticalVisibleNodes;
            }

            if (newValue < 0)
            {
                newValue = 0;
            }

            if (this.verticalScrollValue != newValue)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Re-clamps the scroll row after the row count has changed. CheckCurrentScrollBar does the
        /// same and also forces a rebuild when the row moved.
        /// </summary>
        public void AutoCheckScrollBar()
        {
            int dummy = this.verticalScrollValue;
            if (this.CheckUpdateScroll(ref dummy))
            {
                this.verticalScrollValue = dummy;
                this.bg.IsDirty = true;
            }
        }

        public void CheckCurrentScrollBar()
        {
            int dummy = this.verticalScrollValue;
            if (this.CheckUpdateScroll(ref dummy))
            {
                this.verticalScrollValue = dummy;
                this.ForceApplyFilter = true;
                this.bg.IsDirty = true; // scrollbars waiting to redraw
            }
        }

        /// <summary>
        /// Only flags a rebuild. It takes effect on the next draw, since the buffer is not marked
        /// dirty here.
        /// </summary>
        public void RecreatePlainUpdate()
        {
            this.ForceApplyFilter = true;
            this.Refresher();
        }

        /// <summary>
        /// The flags are set after the loop because the recursive calls pass refresh as false.
        /// </summary>
        public void ExpandAll()
        {
            for (int i = 0; i < this._nodes.Count; i++)
            {
                this.SetNodeCollapseState(this._nodes[i], false, true, false);
            }

            this.ForceApplyFilter = true;
            this.bg.IsDirty = true;
        }

        public void CollapseAll()
        {
            for (int i = 0; i < this._nodes.Count; i++)
            {
                this.SetNodeCollapseState(this._nodes[i], true, true, false);
            }

            this.ForceApplyFilter = true;
            this.bg.IsDirty = true;
        }

        /// <summary>
        /// A node that is not in plainArray has index -1, so the first row is selected instead. At
        /// the last row this returns false and leaves the selection unchanged.
        /// </summary>
        public bool SelectNextNode(TNode node)
        {
            var currentNodeIndex = this.plainArray.IndexOf(node);
            if (currentNodeIndex < this.plainArray.Count - 1)
            {
                var nextNode = this.plainArray[++currentNodeIndex];
                this.MarkSelectedNode(nextNode, true, true, true);

                this.EnsureDisplayed(nextNode);
                this.bg.IsDirty = true;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns false for the first row, and for a node that is not a plain row.
        /// </summary>
        public bool SelectPrevNode(TNode node)
        {
            var currentNodeIndex = this.plainArray.IndexOf(node);
            if (currentNodeIndex > 0)
            {
                var prevNode = this.plainArray[--currentNodeIndex];
                this.MarkSelectedNode(prevNode, true, true, true);

                this.EnsureDisplayed(prevNode);
                this.bg.IsDirty = true;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Selects only the rows in plainArray, so children of collapsed nodes stay unselected.
        /// SelectionChanged is raised twice: once by the clearing call and once at the end.
        /// </summary>
        public void SelectAll()
        {
            try
            {
                this.MarkSelectedNode(null, false, true, true, true);

                for (int index = 0; index < this.plainArray.Count; index++)
                {
                    if (this.plainArray[index].Visible)
                    {
                        this.MarkSelectedNode(this.plainArray[index], true, false, false, false);
                    }
                }

                this.bg.IsDirty = true;
                this.SelectionChanged?.Invoke(this, EventArgs.Empty);
            }
            catch
            {
            }
        }

        /// <summary>
        /// The first selected node is the anchor and the last one is the cursor. With Shift, moving
        /// back toward the anchor deselects the cursor row instead of moving; for example, anchor
        /// 3, cursor 6 and Up deselects row 6. Otherwise the next visible row in that direction is
        /// selected, replacing the selection unless Shift is held, and past either end nothing
        /// changes. SelectionChanged is not raised, and exceptions are swallowed.
        /// </summary>
        public void SelectUpDown(bool up)
        {
            try
            {
                if (this.selectedNodes.Count > 0)
                {
                    int currentlySelectedIndex = this.plainArray.IndexOf(this.selectedNodes[0]);
                    int newIndex = this.plainArray.IndexOf(this.selectedNodes[this.selectedNodes.Count - 1]);
                    bool deselected = false;

                    if (((IModifierKeys)this.NativeControl).ModifierKeys == NativeModifierKeys.Shift)
                    {
                        if ((up && currentlySelectedIndex < newIndex) || (!up && currentlySelectedIndex > newIndex))
                        {
                            if (this.selectedNodes.Contains(this.plainArray[newIndex]))
                            {
                                this.MarkSelectedNode(this.plainArray[newIndex], false, false, false, false);
                                deselected = true;
                            }
                        }
                    }

                    if (!deselected)
                    {
                        newIndex += up ? -1 : +1;
                        while ((up && newIndex >= 0) || (!up && newIndex < this.plainArray.Count))
                        {
                            if (this.plainArray[newIndex] != null && this.plainArray[newIndex].Visible)
                            {
                                this.MarkSelectedNode(this.plainArray[newIndex], true, ((IModifierKeys)this.NativeControl).ModifierKeys != NativeModifierKeys.Shift, false, false);
                                break;
                            }

                            newIndex += up ? -1 : +1;
                        }
                    }

                    // Scrolls to the new cursor only when the step stayed inside the rows.
                    if (newIndex >= 0 && newIndex < this.plainArray.Count)
                    {
                        this.EnsureDisplayed(this.selectedNodes[this.selectedNodes.Count - 1]);
                    }

                    this.bg.IsDirty = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Needs an existing selection to move from.
        /// </summary>
        public void MoveSelection(bool up)
        {
            if (this.SelectedNode != null)
            {
                this.SelectUpDown(up);
            }
        }

        /// <summary>
        /// Stops timer-driven scrolling before the buffer is released.
        /// </summary>
        public override void Dispose()
        {
            Application.Instance.AnimationTimerTick -= this.OnAnimationTimerTick;
            this.bg?.Dispose();

            base.Dispose();
        }

        /// <summary>
        /// Runs the callback on the node and its whole subtree, refreshing CheckNodesHasVisibles
        /// along the way, so collapsed or hidden branches keep correct collapser decisions.
        /// </summary>
        private void ProceedHiddenNodes(TNode node, TreeNodeHandler callback)
        {
            callback(node);

            node.CheckNodesHasVisibles = false;
            var n = node.Nodes.Count;
            for (int i = 0; i < n; i++)
            {
                this.ProceedHiddenNodes((TNode)node.Nodes[i], callback);

                if (node.Nodes[i].Visible)
                {
                    node.CheckNodesHasVisibles = true;
                }
            }
        }

        /// <summary>
        /// Nodes without a NodeId are not tracked. All stores every change. Collapsed keeps an
        /// entry only for collapsed nodes and removes it on expand. Expanded adds an entry with
        /// value true on expand and removes it on collapse.
        /// </summary>
        private void SetNodeStateManipulate(TreeNode node, bool collapsed)
        {
            if (node.NodeId == null)
            {
                return;
            }

            switch (this.NodeState)
            {
                case NodeStateEnum.None:
                    break;
                case NodeStateEnum.All:
                    if (this.NodeCollapsedState.ContainsKey(node.NodeId))
                    {
                        this.NodeCollapsedState[node.NodeId] = collapsed;
                    }
                    else
                    {
                        this.NodeCollapsedState.Add(node.NodeId, collapsed);
                    }
                    break;
                case NodeStateEnum.Collapsed:
                    if (collapsed)
                    {
                        if (this.NodeCollapsedState.ContainsKey(node.NodeId))
                        {
                            this.NodeCollapsedState[node.NodeId] = true;
                        }
                        else
                        {
                            this.NodeCollapsedState.Add(node.NodeId, true);
                        }
                    }
                    else
                    {
                        if (this.NodeCollapsedState.ContainsKey(node.NodeId))
                        {
                            this.NodeCollapsedState.Remove(node.NodeId);
                        }
                    }
                    break;

                case NodeStateEnum.Expanded:
                    if (!collapsed)
                    {
                        if (this.NodeCollapsedState.ContainsKey(node.NodeId))
                        {
                            this.NodeCollapsedState[node.NodeId] = true;
                        }
                        else
                        {
                            this.NodeCollapsedState.Add(node.NodeId, true);
                        }
                    }
                    else
                    {
                        if (this.NodeCollapsedState.ContainsKey(node.NodeId))
                        {
                            this.NodeCollapsedState.Remove(node.NodeId);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Replays the stored state, children first, collapsing every node whose NodeId maps to
        /// true, with a repaint request per node. It never expands a node.
        /// </summary>
        public void UpdateCollapsedNodes(TreeNode node)
        {
            for (int i = 0; i < node.Nodes.Count; i++)
            {
                this.UpdateCollapsedNodes(node.Nodes[i]);
            }

            if (node.NodeId != null && this.NodeCollapsedState.ContainsKey(node.NodeId) && this.NodeCollapsedState[node.NodeId] == true)
            {
                this.ProcessNodeCollapse(node as TNode, this.NodeCollapsedState[node.NodeId], true);
            }
        }

        /// <summary>
        /// Auto-scrolls one row per tick once a direction is set and ScrollingTicksCount has
        /// reached SCROLLING_TICKS_LIMIT. The result is clamped like every other scroll.
        /// </summary>
        private void OnAnimationTimerTick()
        {
            if (this.ScrollDirection == ScrollingType.None)
            {
                return;
            }

            if (this.ScrollingTicksCount < SCROLLING_TICKS_LIMIT)
            {
                return;
            }

            int newValue = this.verticalScrollValue;

            if (this.ScrollDirection == ScrollingType.VerticalScrollUp)
            {
                newValue--;
            }

            if (this.ScrollDirection == ScrollingType.VerticalScrollDown)
            {
                newValue++;
            }

            if (this.CheckUpdateScroll(ref newValue))
            {
                this.verticalScrollValue = newValue;
                this.bg.IsDirty = true;
            }
        }

        #region INativeEvents

        /// <summary>
        /// Attached from the constructor. Entering the control shows the thumb at half opacity
        /// (128), and leaving fades it out completely.
        /// </summary>
        private void RegisterNativeControl(IRenderingNativeControl nativeControl)
        {
            nativeControl.MouseDownNative += this.NativeControl_OnMouseDown;
            nativeControl.MouseMoveNative += this.NativeControl_OnMouseMove;
            nativeControl.MouseUpNative += this.NativeControl_OnMouseUp;
            nativeControl.MouseWheelNative += this.NativeControl_OnMouseWheel;
            nativeControl.MouseEnterNative += this.NativeControl_OnMouseEnter;
            nativeControl.MouseLeaveNative += this.NativeControl_OnMouseLeave;
        }

        private void NativeControl_OnMouseLeave(NativeMouseEventArgs obj)
        {
            this.ScrollAnimationRenderer.AnimateScrollHide(0);
        }

        private void NativeControl_OnMouseEnter(NativeMouseEventArgs obj)
        {
            this.ScrollAnimationRenderer.AnimateScrollShow(128);
        }

        private void NativeControl_OnMouseWheel(NativeMouseEventArgs obj)
        {
            this.OnMouseWheel(obj);
        }

        private void NativeControl_OnMouseUp(NativeMouseEventArgs obj)
        {
            this.OnMouseUp(obj);
        }

        private void NativeControl_OnMouseMove(NativeMouseEventArgs obj)
        {
            this.OnMouseMove(obj);
        }

        /// <summary>
        /// A second click runs the double-click handling first and then the normal press handling,
        /// so both behaviours apply.
        /// </summary>
        private void NativeControl_OnMouseDown(NativeMouseEventArgs obj)
        {
            if (obj.Clicks == 2)
            {
                this.OnMouseDoubleClick(obj);
            }

            this.OnMouseDown(obj);
        }

        #endregion

        /// <summary>
        /// Returns the buffer's current image handle; the drawing itself happens in DrawTree.
        /// </summary>
        public override nint Render()
        {
            return this.bg.CurrentImage;
        }

        /// <summary>
        /// Rebuilds the brushes from the selected theme and requests a repaint. The constructor
        /// also calls this, so the brushes exist before the first draw.
        /// </summary>
        public override void OnThemeChanged()
        {
            base.OnThemeChanged();

            this.BackColor = Application.Instance.Themes.SelectedTheme.SecondaryBackColor;
            this.selectedNodeBackgroundBrush = new SolidBrush(Application.Instance.Themes.SelectedTheme.MiddleBackColor);
            this.nodeDefaultTextBrush = new SolidBrush(Application.Instance.Themes.SelectedTheme.PrimaryTextColor);
            this.nodeSelectedTextBrush = new SolidBrush(Application.Instance.Themes.SelectedTheme.AccentTextColor);
            this.nodeInstrumentDescriptionTextBrush = new SolidBrush(Application.Instance.Themes.SelectedTheme.SecondaryTextColor);

            this.RedrawBuffer();
        }

        /// <summary>
        /// Each fade frame needs a repaint because DrawVScroll reads the current thumb
        /// transparency.
        /// </summary>
        private void ScrollAnimationTick()
        {
            this.bg.IsDirty = true;
        }

    }
}
