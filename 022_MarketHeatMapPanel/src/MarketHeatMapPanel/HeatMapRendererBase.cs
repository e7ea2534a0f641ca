/*
 * Draws a heat map of grid cells, one per symbol, on a toolbar renderer, and handles their
 * colours, selection and context menu. Subclasses register cells through AddHeatMapItem, and the
 * itemsByContainer map then drives click forwarding, selection and font colour updates. A left
 * press without Ctrl starts a rubber-band drag: mouse move rebuilds the rectangle and reselects
 * cells, and mouse up clears the drag state. Right press adjusts the selection and raises a
 * context menu that can open other plugins for the hovered cell's symbol. Theme changes reset
 * every colour, and the Settings property reads and writes the four user colours.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using TradingPlatform.BusinessLayer.Native;
using Native = TradingPlatform.BusinessLayer.Native;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;

namespace MarketHeatMapPanel
{
    internal abstract class HeatMapRendererBase : ToolBarRenderer, ICustomizable
    {
        /// <summary>
        /// Holds one cell per symbol. AddHeatMapItem and RemoveContainer keep it in step with the
        /// base renderer's item list, so selection and font colour loops only reach cells that are
        /// registered here.
        /// </summary>
        protected Dictionary<RSymbol, GridItem> itemsByContainer;
        /// <summary>
        /// The anchor point of the current drag, taken from the left or right mouse press.
        /// </summary>
        protected Point selectionStart;
        /// <summary>
        /// The normalised drag rectangle, with its location at the top-left corner and a
        /// non-negative size. It is empty outside a drag.
        /// </summary>
        protected Rectangle selectionRect;
        /// <summary>
        /// Set to true only by a plain left press, and set back to false by any mouse up.
        /// </summary>
        protected bool isSelecting;

        private NativeThickness cellMargin;
        private bool allowRedraw;
        private Color enableFontItemsColor;
        private Color positive3;
        private Color positive2;
        private Color positive1;
        private Color neutral0;
        private Color negative1;
        private Color negative2;
        private Color negative3;
        protected Color selectAreaColor;
        protected Pen selectAreaPen;
        protected Brush selectAreaBrush;
        private bool allowSortCells;

        public NativeThickness CellMargin
        {
            get => cellMargin;
            set => cellMargin = value;
        }
        public bool AllowRedraw
        {
            get => allowRedraw; set => allowRedraw = value;
        }

        /// <summary>
        /// Existing cells get the new colour here, and cells added later get it in AddHeatMapItem.
        /// </summary>
        public Color EnableFontItemsColor
        {
            get => enableFontItemsColor;
            set
            {
                enableFontItemsColor = value;

                if (itemsByContainer != null)
                {
                    foreach (var item in itemsByContainer.Values)
                        item.EnableFontColor = value;
                }
            }
        }
        /// <summary>
        /// The setter derives the two weaker shades with the same RGB at 60% and 30% alpha,
        /// truncated: alpha 255 gives 153 and 76. Setting Positive3 is the only way to change
        /// Positive2 and Positive1.
        /// </summary>
        public Color Positive3
        {
            get => positive3;
            set
            {
                positive3 = value;
                Positive2 = Color.FromArgb((int)(value.A * 0.6), value);
                Positive1 = Color.FromArgb((int)(value.A * 0.3), value);
            }
        }
        private Color Positive2
        {
            get => positive2; set => positive2 = value;
        }
        private Color Positive1
        {
            get => positive1; set => positive1 = value;
        }
        public Color Neutral0
        {
            get => neutral0; set => neutral0 = value;
        }
        private Color Negative1
        {
            get => negative1; set => negative1 = value;
        }
        private Color Negative2
        {
            get => negative2; set => negative2 = value;
        }
        /// <summary>
        /// Works like Positive3: alpha 255 gives Negative2 at 153 and Negative1 at 76.
        /// </summary>
        public Color Negative3
        {
            get => negative3;
            set
            {
                negative3 = value;
                Negative2 = Color.FromArgb((int)(value.A * 0.6), value);
                Negative1 = Color.FromArgb((int)(value.A * 0.3), value);
            }
        }

        /// <summary>
        /// Each set builds a fresh pen and a brush at alpha 76 for the fill. DrawSelectionArea uses
        /// both, so they must exist before the first drag; OnThemeChanged sets them.
        /// </summary>
        public Color SelectAreaColor
        {
            get => selectAreaColor;
            set
            {
                selectAreaColor = value;
                selectAreaPen = new Pen(value);
                selectAreaBrush = new SolidBrush(Color.FromArgb(76, value));
            }
        }

        public bool AllowSortCells
        {
            get => allowSortCells;
            set => allowSortCells = value;
        }

        /// <summary>
        /// Includes only items that are GridItem cells with IsSelected set; other toolbar items are
        /// skipped. A new list is built on each read.
        /// </summary>
        public IList<ToolBarRendererBaseItem> SelectedItems => items.Where(e => e is GridItem ee && ee.IsSelected).Select(e => e).ToList();

        public virtual event Action<HeatMapRendererBase, RSymbol> ItemClicked;
        public virtual event Action<HeatMapRendererBase> SettingsMenuClicked;

        /// <summary>
        /// The getter returns four colour settings in one separator group, and the setter reads
        /// them back under the same names. Any entry that is missing or is not a SettingItemColor
        /// leaves its colour unchanged.
        /// </summary>
        public virtual IList<SettingItem> Settings
        {
            get
            {
                List<SettingItem> list = new List<SettingItem>();

                List<SettingItem> fonts = new List<SettingItem>()
                {
                    new SettingItemColor(a.o.쒫(),EnableFontItemsColor,0) {Text = loc._(a.o.쓳(),groupName:a.o.쓪())},
                    new SettingItemColor(a.o.쓌(),Positive3,0){Text = loc._(a.o.쒐(),groupName:a.o.쓪())},
                    new SettingItemColor(a.o.쓷(),Neutral0,0){Text = loc._(a.o.쓵(),groupName:a.o.쓪())},
                    new SettingItemColor(a.o.쒢(),Negative3,0){Text = loc._(a.o.쓡(),groupName:a.o.쓪())},
                };

                // Each item gets its own separator group object with the same name and order, so
                // all four appear together.
                foreach (var item in fonts)
                    item.SeparatorGroup = new SettingItemSeparatorGroup(a.o.쑾(), 10);

                list.AddRange(fonts);

                return list;
            }
            set
            {
                if (value.GetItemByName(a.o.쒫()) is SettingItemColor enableFont)
                    EnableFontItemsColor = (Color)enableFont;

                if (value.GetItemByName(a.o.쓌()) is SettingItemColor posFont)
                    Positive3 = (Color)posFont;

                if (value.GetItemByName(a.o.쓷()) is SettingItemColor neutFont)
                    Neutral0 = (Color)neutFont;

                if (value.GetItemByName(a.o.쒢()) is SettingItemColor negFont)
                    Negative3 = (Color)negFont;

                // Repaints once after all the colours are applied.
                BGisDirty();
            }
        }

        /// <summary>
        /// The map starts empty; cells only arrive through AddHeatMapItem.
        /// </summary>
        public HeatMapRendererBase(IRenderingNativeControl nativeControl) : base(nativeControl)
        {
            itemsByContainer = new Dictionary<RSymbol, GridItem>();
        }

        /// <summary>
        /// Only the selection overlay is drawn in this method, and only while a drag is in
        /// progress.
        /// </summary>
        protected override void Draw(Graphics gr)
        {
            if (isSelecting)
                DrawSelectionArea(gr);
        }

        /// <summary>
        /// Overwrites every colour with theme values, including colours the user set through
        /// Settings. The base handler runs first.
        /// </summary>
        public override void OnThemeChanged()
        {
            base.OnThemeChanged();

            // Because this goes through the property setter, existing cells pick up white as well.
            EnableFontItemsColor = Color.White;
            SelectAreaColor = Application.Instance.Themes.SelectedTheme.AccentColor;
            Positive3 = Application.Instance.Themes.SelectedTheme.SuccessColor;
            Neutral0 = Application.Instance.Themes.SelectedTheme.PrimaryBackColor;
            Negative3 = Application.Instance.Themes.SelectedTheme.DangerColor;
        }

        /// <summary>
        /// An empty hook that subclasses override to build a cell for the symbol.
        /// </summary>
        internal virtual void AddContainer(RSymbol _)
        {

        }
        /// <summary>
        /// Duplicate containers are ignored, so a cell is never subscribed to OnMouseClick twice.
        /// The font colour is set after item.OnThemeChanged so the theme call does not override it.
        /// </summary>
        protected void AddHeatMapItem(GridItem item)
        {
            if (!itemsByContainer.ContainsKey(item.DataContainer))
            {
                itemsByContainer[item.DataContainer] = item;
                item.OnMouseClick += OnItemMouseClick;
                item.OnThemeChanged();
                item.EnableFontColor = EnableFontItemsColor;
                // Added last: the renderer may draw the cell at once, and it needs its fonts and colours by then.
                AddItem(item);
            }
        }

        /// <summary>
        /// Items that are not grid cells are ignored, so ItemClicked always carries a cell's
        /// symbol.
        /// </summary>
        private void OnItemMouseClick(ToolBarRendererBaseItem clickedItem)
        {
            if (!(clickedItem is GridItem item))
                return;

            ItemClicked?.Invoke(this, item.DataContainer);
        }

        /// <summary>
        /// A symbol that is not registered is a no-op and causes no redraw. The click handler is
        /// unhooked before the cell leaves the renderer.
        /// </summary>
        internal virtual void RemoveContainer(RSymbol container)
        {
            if (itemsByContainer.ContainsKey(container))
            {
                itemsByContainer[container].OnMouseClick -= OnItemMouseClick;
                RemoveItem(itemsByContainer[container]);
                itemsByContainer.Remove(container);

                Redraw();
            }
        }

        protected virtual Color GetCellColor(double value, double max, double min)
        {
            var positive = max / 3;
            var negative = min / 3;

            if (value > 0)
            {
                var pers = Math.Round(value / negative);

                if (pers >= 3)
                    return Positive3;
                if (pers >= 2)
                    return Positive2;
                if (pers >= 1)
                    return Positive1;

                return Neutral0;
            }
            else
            {
                var pers = Math.Round(value / positive);

                if (pers >= 3)
                    return Negative3;
                if (pers >= 2)
                    return Negative2;
                if (pers >= 1)
                    return Negative1;

                return Neutral0;
            }
        }

        /// <summary>
        /// Fills the rectangle first and then outlines it, so the border stays visible over the
        /// translucent fill.
        /// </summary>
        protected virtual void DrawSelectionArea(Graphics g)
        {
            g.FillRectangle(selectAreaBrush, selectionRect);
            g.DrawRectangle(selectAreaPen, selectionRect);
        }

        /// <summary>
        /// Selects every registered cell, including hidden ones, unlike UpdateSelection, which
        /// skips cells that are not visible.
        /// </summary>
        internal void SelectAll()
        {
            foreach (var item in itemsByContainer.Values)
                item.IsSelected = true;

            BGisDirty();
        }

        /// <summary>
        /// contol is null when the right press was not on a cell. The open-plugin submenu is then
        /// disabled, and its items get a null symbol through the null-conditional access.
        /// </summary>
        protected virtual NativeContextMenu CreateContextMenu(GridItem contol)
        {
            return new NativeContextMenu
            {
                Items = new List<NativeMenuItem>
                {
                    new NativeMenuSeparator(),
                    new NativeMenuItem
                    {
                        Text = loc._(a.o.쓘(), groupName:a.o.쓪()),
                        Items = new List<NativeMenuItem>()
                        {
                            CreateOpenPluginMenuItem(a.o.쓜(), a.o.쒻(), contol?.DataContainer?.Symbol),
                            CreateOpenPluginMenuItem(a.o.쒗(), a.o.쒳(), contol?.DataContainer?.Symbol),
                            CreateOpenPluginMenuItem(a.o.쒴(), a.o.쒸(), contol?.DataContainer?.Symbol),
                            CreateOpenPluginMenuItem(a.o.쒋(), a.o.쒆(), contol?.DataContainer?.Symbol),
                            CreateOpenPluginMenuItem(a.o.쒱(), a.o.쓩(), contol?.DataContainer?.Symbol),
                        },
                        Enabled = contol != null,
                    },
                    new NativeMenuItem
                    {
                        Text = loc._( a.o.쒅(), groupName:a.o.쓪()),
                        Action = OnSettingsMenuItemClick,
                    }
                }
            };
        }
        /// <summary>
        /// The symbol is captured when the menu is built, not when the item is clicked. The
        /// callback applies it only if the opened plugin implements ICurrentSymbol.
        /// </summary>
        private NativeMenuItem CreateOpenPluginMenuItem(string text, string source, Symbol symbol)
        {
            return new NativeMenuItem
            {
                Text = loc._(text, source, a.o.쓪()),
                Action = item =>
                {
                    Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
                    {
                        Name = source,
                        CommandCallback = plugin =>
                        {
                            if (plugin is ICurrentSymbol sp)
                                sp.CurrentSymbol = symbol;
                        }
                    });
                }
            };
        }
        /// <summary>
        /// A zero-size rectangle, as from a press without a drag, counts as no intersection.
        /// UpdateSelection then falls back to the cell that contains selectionStart.
        /// </summary>
        protected bool IntersectsSelection(Rectangle status)
        {
            return selectionRect.Size != default &&
                    selectionRect.IntersectsWith(status);
        }

        /// <summary>
        /// Captures the mouse so moves outside the control keep updating the drag. The corners are
        /// normalised: from a start of (100,50) with the cursor at (40,80), p1 becomes (40,50) and
        /// p2 becomes (100,80), which gives a 60x30 rectangle at (40,50).
        /// </summary>
        protected override void ProcessMouseMove(Native.NativeMouseEventArgs e)
        {
            base.ProcessMouseMove(e);

            if (isSelecting)
            {
                NativeControl.CaptureMouse();

                Point p1 = selectionStart;
                Point p2 = e.Location;

                if (p1.X > e.X)
                {
                    p1.X = e.X;
                    p2.X = selectionStart.X;
                }

                if (p1.Y > e.Y)
                {
                    p1.Y = e.Y;
                    p2.Y = selectionStart.Y;
                }

                selectionRect.Location = p1;
                selectionRect.Height = Math.Abs(p2.Y - p1.Y);
                selectionRect.Width = Math.Abs(p2.X - p1.X);

                UpdateSelection();

                BGisDirty();
            }
        }
        /// <summary>
        /// Ctrl with left on a cell toggles that cell alone and starts no drag. A plain left press
        /// clears the selection, starts a drag and selects the cell under the press. The base
        /// handler runs in both cases.
        /// </summary>
        protected override void ProcessMouseDown(Native.NativeMouseEventArgs e)
        {
            switch (e.Button)
            {
                case Native.NativeMouseButtons.Left:
                    {
                        if (NativeControl.ModifierKeys.HasFlag(NativeModifierKeys.Ctrl) && HoverItem is GridItem hover)
                            hover.IsSelected = !hover.IsSelected;
                        else
                        {
                            ClearSelection();
                            isSelecting = true;
                            selectionStart = new Point(e.X, e.Y);

                            UpdateSelection();
                        }

                        base.ProcessMouseDown(e);
                    }
                    break;
                case Native.NativeMouseButtons.Right:
                    {
                        if (HoverItem is GridItem hover)
                        {
                            // A right press on a cell that belongs to a selection of two or more
                            // cells keeps that selection, so the menu acts on the group. Otherwise
                            // the selection narrows to the pressed cell.
                            if (!hover.IsSelected || SelectedItems.Count <= 1)
                            {
                                ClearSelection();

                                HoverItem.ProcessMouseDown(e);

                                // isSelecting stays false here, so mouse moves do not extend this
                                // selection. With the rectangle empty after the last mouse up,
                                // UpdateSelection selects only the cell under the point.
                                selectionStart = new Point(e.X, e.Y);
                                UpdateSelection();
                            }
                        }
                        else
                        {
                            ClearSelection();
                        }

                        // The menu is built for the hovered cell, or for null over empty space.
                        CallContextMenuReady(CreateContextMenu(HoverItem as GridItem));
                        Redraw();
                    }
                    break;
                // Other buttons return without calling the base handler.
                default: return;
            }
        }

        /// <summary>
        /// Cells that are not visible keep whatever selection state they already had.
        /// </summary>
        protected virtual void UpdateSelection()
        {
            foreach (var item in itemsByContainer.Values)
            {
                if (!item.IsUserVisible)
                    continue;

                item.IsSelected = IntersectsSelection(item.ClientRectangle) || item.ClientRectangle.Contains(selectionStart);
            }
        }
        /// <summary>
        /// SelectedItems returns a new list, so clearing flags during the loop does not change the
        /// collection being walked.
        /// </summary>
        protected virtual void ClearSelection()
        {
            foreach (GridItem item in SelectedItems)
                item.IsSelected = false;
        }

        /// <summary>
        /// Any button release ends the drag and releases the capture taken in ProcessMouseMove.
        /// </summary>
        protected override void ProcessMouseUp(Native.NativeMouseEventArgs e)
        {
            base.ProcessMouseUp(e);
            NativeControl.ReleaseMouseCapture();

            isSelecting = false;
            selectionStart = Point.Empty;
            selectionRect = Rectangle.Empty;
        }

        /// <summary>
        /// Sets the AllowRedraw flag before marking the background dirty.
        /// </summary>
        public virtual void Redraw()
        {
            AllowRedraw = true;
            BGisDirty();
        }

        private void OnSettingsMenuItemClick(NativeMenuItem _)
        {
            SettingsMenuClicked?.Invoke(this);
        }
    }
}
