/*
 * Lays out SimpleCell items in a grid and colors each cell by its value. Draw paints the
 * background, optionally sorts a copy of the items, and places each visible cell with
 * GetCellLocation, which also returns where the next cell starts. Each cell is shifted up by
 * scrollOffset, and only cells that intersect the rendering zone are colored and drawn.
 * contentHeight, which ScrollableRenderer's Draw uses for its scroll limit, is set before
 * base.Draw so the limit matches this frame. AddContainer wraps each RSymbol in a SimpleCell.
 */
using System.Drawing;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;
using System.Linq;
using System;

namespace MarketHeatMapPanel
{
    class SimpleCellsRenderer : CellsRendererBase
    {
        public SimpleCellsRenderer(IRenderingNativeControl renderingNativeControl) : base(renderingNativeControl)
        { }

        internal override void AddContainer(RSymbol container) =>
            AddHeatMapItem(new SimpleCell(container));

        protected override void Draw(Graphics gr)
        {
            var grInnerZone = new Rectangle(0, 0, Bounds.Width, Bounds.Height);
            DrawBackGround(gr, grInnerZone);

            var renderingZone = new Rectangle(
                (int)Padding.Left,
                (int)Padding.Top,
                Bounds.Width - (int)(Padding.Right + Padding.Left),
                Bounds.Height - (int)(Padding.Bottom + Padding.Top));

            var currentCellCenter = renderingZone.Location;

            if (Items.Any())
            {
                var activePositionItems = Items.ToList();
                // With AllowSortCells the items are ordered by GetValue from largest to smallest,
                // so Last() holds the smallest value and First() the largest. Without it, these
                // are whatever items sit at the ends of Items.
                if (AllowSortCells)
                    activePositionItems.Sort((x, y) => ((GridItem)y).GetValue().CompareTo(((GridItem)x).GetValue()));

                var deltaMax = ((GridItem)activePositionItems.Last()).GetValue();
                var deltaMin = ((GridItem)activePositionItems.First()).GetValue();

                for (var i = 0; i < activePositionItems.Count; i++)
                {
                    var toolbarItem = activePositionItems[i] as GridItem;
                    if (toolbarItem == null || !activePositionItems[i].Visible)
                        continue;

                    // Every visible item is positioned, even off-screen ones, because each call's
                    // out point seeds the next cell's position.
                    var cellPoint = GetCellLocation(currentCellCenter, renderingZone, out Point nextCellCenter);
                    // Cells are laid out in content coordinates and then shifted up, so a cell at
                    // Y 300 with scrollOffset 120 is arranged at Y 180.
                    toolbarItem.Arrange(cellPoint.X, cellPoint.Y - scrollOffset, CellWidth, CellHeight, gr);

                    // Cells outside the zone are arranged but not drawn, and their Background is
                    // not recomputed.
                    toolbarItem.IsUserVisible = renderingZone.IntersectsWith(toolbarItem.ClientRectangle);

                    if (toolbarItem.IsUserVisible)
                    {
                        toolbarItem.Background = GetCellColor(toolbarItem.GetValue(), deltaMax, deltaMin);
                        toolbarItem.Draw(gr);
                    }

                    currentCellCenter = nextCellCenter;
                }
                // Both rectangles are already shifted by scrollOffset. With the first cell at Y
                // -110 and the last ending at 780, contentHeight is 110 + 780 = 890.
                contentHeight = System.Math.Abs(activePositionItems.First().ClientRectangle.Y) + activePositionItems.Last().ClientRectangle.Bottom;
            }

            base.Draw(gr);
        }

        /// <summary>
        /// Returns the top-left corner of the current cell and, through the out parameter, the
        /// start point for the following cell. controlRectangle is the point carried from the
        /// previous call; it begins at the rendering zone's location. Horizontal placement fills
        /// rows left to right and wraps to the next row, while vertical placement fills columns top
        /// to bottom and moves right.
        /// </summary>
        protected Point GetCellLocation(Point controlRectangle, Rectangle renderingContainer, out Point nextRectanglePonit)
        {
            nextRectanglePonit = Point.Empty;
            var renderingPoint = new Point();

            var nextCellPointOnX = CellMargin.Left + controlRectangle.X + CellWidth + CellMargin.Right;
            var nextcellPointOnY = CellMargin.Top + controlRectangle.Y + CellHeight + CellMargin.Bottom;

            if (PlacingType == ToolBarRendererPlacingType.Horisontal)
            {
                // When the zone is no wider than one cell plus its margins, each cell starts at
                // the left and the next one goes directly below, giving a single column.
                if (renderingContainer.Width - renderingContainer.X <= nextCellPointOnX - controlRectangle.X)
                {
                    renderingPoint.X = renderingContainer.X;
                    renderingPoint.Y = controlRectangle.Y;

                    renderingPoint.X += (int)CellMargin.Left;
                    nextRectanglePonit.X = renderingPoint.X;
                    nextRectanglePonit.Y = renderingPoint.Y + CellHeight + (int)CellMargin.Bottom;
                }
                else
                {
                    // The cell wraps to the zone's left edge one row lower when it would end past
                    // the right edge. With zone X 0, width 300, 100 px cells and 5 px margins, the
                    // carried X after two cells is 220; since 5 + 220 + 100 + 5 = 330 exceeds 300,
                    // the third cell wraps.
                    if (nextCellPointOnX > renderingContainer.Width + renderingContainer.X)
                    {
                        renderingPoint.X = renderingContainer.X;
                        renderingPoint.Y = (int)nextcellPointOnY;
                    }
                    else
                    {
                        renderingPoint = controlRectangle;
                    }
                    renderingPoint.X += (int)CellMargin.Left;
                    nextRectanglePonit.X = renderingPoint.X + CellWidth + (int)CellMargin.Right;
                    nextRectanglePonit.Y = renderingPoint.Y;
                }
            }
            else if (PlacingType == ToolBarRendererPlacingType.Vertical)
            {
                // In vertical placement, a cell that would end below the zone height starts a new
                // column at the zone top, one cell width plus margins to the right.
                if (nextcellPointOnY > renderingContainer.Height)
                {
                    renderingPoint.Y = renderingContainer.Y;
                    renderingPoint.X = (int)nextCellPointOnX;
                }
                else
                {
                    renderingPoint = controlRectangle;
                }

                renderingPoint.Y += (int)CellMargin.Top;
                nextRectanglePonit.X = renderingPoint.X;
                nextRectanglePonit.Y = renderingPoint.Y + CellHeight + (int)CellMargin.Bottom;
            }

            return renderingPoint;
        }
    }
}
