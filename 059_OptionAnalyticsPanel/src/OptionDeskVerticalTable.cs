/*
 * Drives an option chain grid where each row is one strike. Call columns sit at indexes below the
 * strike column and put columns above it, and each put column is at index 62 minus its call
 * partner (8 and 54, 15 and 47). Initialize sets up colouring, strike styling and a copy menu. The
 * display mode then orders the put side, and column moves, resizes and header-menu clicks are
 * repeated on the mirrored partner. Each tick recomputes implied volatility on the row items, and
 * menu actions turn selected rows into RTD formula text that is handed to RTDFormulaCreated
 * subscribers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Options;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Table;
using global::OptionAnalyticsPanel.Items;

namespace OptionAnalyticsPanel
{
    #region /// TABLES ///
    public partial class OptionDeskVerticalTable : Table, ICustomizable
    {
        #region /// CONSTANTS ///
        /// <summary>
        /// Public column indexes. Call columns lie below STRIKE_PRICE_COLUMN, and each put partner
        /// is at 62 minus the call index, so 8 pairs with 54, 15 with 47 and 27 with 35.
        /// </summary>
        public const int CALL_PAPER_COLUMN = 8;
        public const int CALL_VOLUME_COLUMN = 15;
        public const int CALL_OI_COLUMN = 27;
        public const int STRIKE_PRICE_COLUMN = 31;
        public const int PUT_OI_COLUMN = 35;
        public const int PUT_VOLUME_COLUMN = 47;
        public const int PUT_PAPER_COLUMN = 54;
        public const int GROUP_COLUMN = 63;

        /// <summary>
        /// Indexes of the columns IsExceptMirror excludes from mirroring. They follow the same
        /// 62-minus rule: CALL_LAST_COLUMN 3 pairs with PUT_LAST_COLUMN 59.
        /// </summary>
        private const int CALL_LAST_SIZE_COLUMN = 1;
        private const int CALL_BID_SIZE_COLUMN = 2;
        private const int CALL_LAST_COLUMN = 3;
        private const int CALL_BID_COLUMN = 4;
        private const int PUT_LAST_SIZE_COLUMN = 61;
        private const int PUT_BID_SIZE_COLUMN = 60;
        private const int PUT_LAST_COLUMN = 59;
        private const int PUT_BID_COLUMN = 58;
        #endregion

        #region /// FIELDS ///
        /// <summary>
        /// Call-side column indexes listed in the copy submenu and filtered against hidden columns
        /// in CopyTableRowToClipboard. Each one has a case in FrequentRtdCellPart.
        /// </summary>
        int[] selectedColumnsForExport;
        /// <summary>
        /// Holds the same set as the call array mirrored (62 minus each entry) but in a different
        /// order, so the put submenu lists its columns in a different sequence.
        /// </summary>
        int[] selectedColumnsForExportRtd;
        /// <summary>
        /// Pricing inputs passed to every row's IVUpdate on each tick. This class does not validate
        /// them.
        /// </summary>
        PriceModel _pricingModel;
        OptionPriceType _ivCalculationPrice;
        double _interestRatePercent;
        #endregion

        #region /// PROPERTIES ///
        /// <summary>
        /// Backing field, also read directly by SwitchDisplayIndex. Only assignment through the
        /// property reorders columns.
        /// </summary>
        OptionDeskVerticalTableDisplayMode displayMode;
        public OptionDeskVerticalTableDisplayMode DisplayMode
        {
            get { return displayMode; }
            set
            {
                // Reordering runs only on an actual change, so assigning the same mode again keeps
                // any manual column moves.
                if (displayMode != value)
                {
                    displayMode = value;
                    updateColumnsDisplayOrder();
                }
            }
        }

        /// <summary>
        /// Plain pass-throughs, picked up by OnTickAsync on the next tick.
        /// </summary>
        public PriceModel PricingModel { get => _pricingModel; set => _pricingModel = value; }
        public OptionPriceType IVCalculationPrice { get => _ivCalculationPrice; set => _ivCalculationPrice = value; }
        public double InterestRatePercent { get => _interestRatePercent; set => _interestRatePercent = value; }

        /// <summary>
        /// Each brush is rebuilt whenever its colour is set. Table_PaintRow fills with these
        /// brushes, which stay null until a colour is assigned, as OnThemeChanged does.
        /// </summary>
        private System.Drawing.Brush _inTheMoneyColorBrush;
        private Color _inTheMoneyColor;
        public Color InTheMoneyColor
        {
            get => _inTheMoneyColor;
            set { _inTheMoneyColor = value; _inTheMoneyColorBrush = new SolidBrush(value); }
        }
        private System.Drawing.Brush _outOfMoneyColorBrush;
        private Color _outOfMoneyColor;
        public Color OutOfMoneyColor
        {
            get => _outOfMoneyColor;
            set { _outOfMoneyColor = value; _outOfMoneyColorBrush = new SolidBrush(value); }
        }

        #region ICustomizable

        public IList<SettingItem> Settings
        {
            get
            {
                // Starts from the base table's settings and appends one selector for the display
                // mode.
                var settings = base.Settings;
                var selectItemsList = new List<SelectItem>();
                // Builds one option per enum value, keyed by its integer value and labelled with
                // its localized description.
                foreach (OptionDeskVerticalTableDisplayMode x in Enum.GetValues(typeof(OptionDeskVerticalTableDisplayMode)))
                    selectItemsList.Add(new SelectItem(x.GetDescription(), (int)x) { Text = loc._(x.GetDescription()) });

                // The current mode is preselected by matching its integer value among the options.
                settings.Add(new SettingItemSelectorLocalized(HELP_DISPLAYMODE, selectItemsList.GetItemByValue((int)this.DisplayMode), selectItemsList) { Text = loc._(HELP_DISPLAYLEVEL) });

                return settings;
            }
            set
            {
                // A null assignment is ignored, leaving both the base settings and the mode
                // unchanged.
                if (value == null)
                    return;

                base.Settings = value;

                var settings = new SettingsHolder(value);
                // If the key is absent, the mode stays as is. Otherwise the stored integer is cast
                // back to the enum and goes through the property, which reorders columns only when
                // the mode differs.
                if (settings.TryGetValue(HELP_DISPLAYMODE, out var setting))
                    this.DisplayMode = (OptionDeskVerticalTableDisplayMode)(int)((SelectItem)setting.Value).Value;
            }
        }

        #endregion
        #endregion

        #region /// EVENTS ///
        /// <summary>
        /// Receives the formula text built by CopyTableRowToClipboard. If nothing is subscribed,
        /// the text is dropped.
        /// </summary>
        public Action<string> RTDFormulaCreated;
        #endregion

        #region /// CONSTRUCTORS ///
        /// <summary>
        /// Nothing is set up here; columns, colours and menus come from Initialize.
        /// </summary>
        public OptionDeskVerticalTable(IRenderingNativeControl native, ClipboardManager clipboardManager) : base(native, clipboardManager)
        {

        }
        #endregion

        #region /// METHODS ///
        /// <summary>
        /// Everything below indexes into the columns that base.Initialize creates from the item
        /// prototype. Menu texts are copied from the HeaderText current at this point, so later
        /// Localize calls don't rename those items.
        /// </summary>
        public void Initialize()
        {
            base.Initialize(new OptionDeskVerticalItem());

            // Filtering, grouping and user sorting are off, and rows stay fixed-sorted by strike
            // in ascending order.
            this.AllowFilter = false;
            this.AllowGrouping = false;
            this.AllowSorting = false;

            this.SortIndex = STRIKE_PRICE_COLUMN;
            this.Asc = true;
            this.GroupRowTextAlignment = NativeHorizontalAlignment.Center;

            this.ShowGrid = TableGridType.Horizontal;

            // Most data columns get plain colouring; only 20, 21, 39 and 40 use HeatMap.
            this.columns[1].ColouringMode = ColouringModes.Plain;
            this.columns[2].ColouringMode = ColouringModes.Plain;
            this.columns[3].ColouringMode = ColouringModes.Plain;
            this.columns[4].ColouringMode = ColouringModes.Plain;
            this.columns[5].ColouringMode = ColouringModes.Plain;
            this.columns[6].ColouringMode = ColouringModes.Plain;

            this.columns[9].ColouringMode = ColouringModes.Plain;
            this.columns[10].ColouringMode = ColouringModes.Plain;
            this.columns[11].ColouringMode = ColouringModes.Plain;
            this.columns[12].ColouringMode = ColouringModes.Plain;
            this.columns[13].ColouringMode = ColouringModes.Plain;
            this.columns[14].ColouringMode = ColouringModes.Plain;

            this.columns[17].ColouringMode = ColouringModes.Plain;
            this.columns[18].ColouringMode = ColouringModes.Plain;
            this.columns[19].ColouringMode = ColouringModes.Plain;
            this.columns[20].ColouringMode = ColouringModes.HeatMap;
            this.columns[21].ColouringMode = ColouringModes.HeatMap;
            this.columns[22].ColouringMode = ColouringModes.Plain;
            this.columns[23].ColouringMode = ColouringModes.Plain;
            this.columns[24].ColouringMode = ColouringModes.Plain;

            this.columns[59].ColouringMode = ColouringModes.Plain;
            this.columns[58].ColouringMode = ColouringModes.Plain;
            this.columns[57].ColouringMode = ColouringModes.Plain;
            this.columns[56].ColouringMode = ColouringModes.Plain;
            this.columns[55].ColouringMode = ColouringModes.Plain;

            this.columns[54].ColouringMode = ColouringModes.Plain;
            this.columns[51].ColouringMode = ColouringModes.Plain;
            this.columns[50].ColouringMode = ColouringModes.Plain;
            this.columns[49].ColouringMode = ColouringModes.Plain;
            this.columns[48].ColouringMode = ColouringModes.Plain;
            this.columns[47].ColouringMode = ColouringModes.Plain;

            this.columns[46].ColouringMode = ColouringModes.Plain;
            this.columns[43].ColouringMode = ColouringModes.Plain;
            this.columns[42].ColouringMode = ColouringModes.Plain;
            this.columns[41].ColouringMode = ColouringModes.Plain;
            this.columns[40].ColouringMode = ColouringModes.HeatMap;
            this.columns[39].ColouringMode = ColouringModes.HeatMap;
            this.columns[38].ColouringMode = ColouringModes.Plain;
            this.columns[37].ColouringMode = ColouringModes.Plain;
            this.columns[36].ColouringMode = ColouringModes.Plain;

            // Both arrays must be filled before the menu loops below read them.
            selectedColumnsForExport = new int[] { 10, 11, 12, 13, 14, 1, 2, 3, 4, 5, 6, 9, 15, 20, 22, 23, 24, 25, 27 };
            selectedColumnsForExportRtd = new int[] { 48, 49, 50, 51, 52, 53, 59, 58, 61, 60, 57, 56, 47, 42, 40, 39, 38, 37, 35 };

            // The strike column gets theme colours, centred text and a locked width of 100, the
            // same width CorrectColumnsWidth later resets it to.
            this.columns[STRIKE_PRICE_COLUMN].BackColor = Application.Instance.Themes.SelectedTheme.AccentColor;
            this.columns[STRIKE_PRICE_COLUMN].ContentAlignment = DataGridViewContentAlignment.MiddleCenter;
            this.columns[STRIKE_PRICE_COLUMN].FixedWidth = true;
            this.columns[STRIKE_PRICE_COLUMN].Width = 100d;
            this.columns[STRIKE_PRICE_COLUMN].ForeColor = Application.Instance.Themes.SelectedTheme.ActiveTextColor;
            // Because the handler is subscribed here, money shading only starts after Initialize.
            PaintRow += Table_PaintRow;

            NativeMenuItem parent = new NativeMenuItem { Text = loc._(LOC_CopyStrikeRowToClipboard) };
            // The whole copy submenu is hidden unless the application setting is true. The
            // unboxing cast throws if the setting is missing or isn't a bool.
            parent.Visible = (bool)Application.Instance.Settings.GetSettingValue(LOC_EnableToClipboardBuySell);
            parent.Items = new List<NativeMenuItem>();
            NativeMenuItem child1 = new NativeMenuItem { Text = loc._(CBBUY) };
            child1.Items = new List<NativeMenuItem>();

            foreach (int key in selectedColumnsForExport)
            {
                // Each foreach iteration captures its own key, so every item copies just its own
                // column, using call symbols, for the selected rows.
                child1.Items.Add(new NativeMenuItem { Text = this.columns[key].HeaderText, Action = (r) => { CopyTableRowToClipboard(OptionType.Call, key); }, Tag = key });
            }
            child1.Items.Add(new NativeMenuSeparator());
            // Both bulk items act on the selected rows; the second one also writes a header line
            // of column names.
            child1.Items.Add(new NativeMenuItem { Text = loc._(HELP_ALLFORCBBUY), Action = CopyAllCallToClipboard });
            child1.Items.Add(new NativeMenuItem { Text = loc._(HELP_SelectedForCBBUY), Action = CopySelectedCallsToClipboard });
            parent.Items.Add(child1);
            NativeMenuItem child2 = new NativeMenuItem { Text = loc._(CBSELL) };
            child2.Items = new List<NativeMenuItem>();
            foreach (int key in selectedColumnsForExportRtd)
            {
                child2.Items.Add(new NativeMenuItem { Text = this.columns[key].HeaderText, Action = (r) => { CopyTableRowToClipboard(OptionType.Put, key); }, Tag = key });
            }
            child2.Items.Add(new NativeMenuSeparator());
            // The put bulk actions reuse the call labels but pass OptionType.Put.
            child2.Items.Add(new NativeMenuItem { Text = loc._(HELP_ALLFORCBBUY), Action = CopyAllPutToClipboard });
            child2.Items.Add(new NativeMenuItem { Text = loc._(HELP_SelectedForCBBUY), Action = CopySelectedPutsToClipboard });
            parent.Items.Add(child2);
            this.ContextMenuItems.Add(parent);

            // Applies the current display mode once now, because the property setter only reorders
            // on a change.
            updateColumnsDisplayOrder();
        }

        /// <inheritdoc/>
        public override void OnThemeChanged()
        {
            base.OnThemeChanged();

            // In-the-money shading is the accent colour at alpha 120 of 255, a partly transparent
            // fill. Out-of-money shading uses the secondary background.
            this.InTheMoneyColor = Color.FromArgb(120, Application.Instance.Themes.SelectedTheme.AccentColor);
            this.OutOfMoneyColor = Application.Instance.Themes.SelectedTheme.SecondaryBackColor;

            // Skips strike styling when fewer than 32 columns exist, where indexing the strike
            // column would throw.
            if (this.columns.Count > STRIKE_PRICE_COLUMN)
            {
                this.columns[STRIKE_PRICE_COLUMN].BackColor = Application.Instance.Themes.SelectedTheme.AccentColor;
                this.columns[STRIKE_PRICE_COLUMN].ForeColor = Application.Instance.Themes.SelectedTheme.ActiveTextColor;
            }
        }

        void Table_PaintRow(Graphics graphics, TableRow row, bool editing)
        {
            // Shading is skipped while the row is being edited.
            if (editing)
                return;

            try
            {
                if (row.item is OptionDeskVerticalItem item)
                {
                    var rectCall = row.DisplayRectangle;
                    // The call area runs from the row's left edge to the strike cell's left edge,
                    // and the put area starts at the strike cell's right edge.
                    rectCall.Width = row.cells[STRIKE_PRICE_COLUMN].DisplayRectangle.X - rectCall.X;

                    var rectPut = row.DisplayRectangle;
                    rectPut.X = row.cells[STRIKE_PRICE_COLUMN].DisplayRectangle.Right;
                    rectPut.Width = (rectPut.Right - row.cells[STRIKE_PRICE_COLUMN].DisplayRectangle.Right);

                    // The call side is shaded in-the-money only for CallStrikeLessATM rows, and
                    // the put side only for PutStrikeMoreATM rows; any other type gets the
                    // out-of-money brush. Drawing exceptions are swallowed and never reach the
                    // caller.
                    graphics.FillRectangle(item.ItemType == OptionDeskVerticalItemType.CallStrikeLessATM ? _inTheMoneyColorBrush : _outOfMoneyColorBrush, rectCall);
                    graphics.FillRectangle(item.ItemType == OptionDeskVerticalItemType.PutStrikeMoreATM ? _inTheMoneyColorBrush : _outOfMoneyColorBrush, rectPut);
                }
            }
            catch
            { }
        }

        public override System.Threading.Tasks.Task OnTickAsync()
        {
            // The base call's task is not awaited. The IV loop then runs synchronously and a
            // completed task is returned.
            base.OnTickAsync();

            // Each row item recalculates implied volatility from the current model, price type and
            // rate. Rows holding other item types are skipped.
            for (int i = 0; i < RowsArray.Count; i++)
            {
                if (RowsArray[i].item is OptionDeskVerticalItem x)
                    x.IVUpdate(this.PricingModel, this.IVCalculationPrice, this.InterestRatePercent);
            }

            return System.Threading.Tasks.Task.CompletedTask;
        }

        public override void UpdateHeaderContextMenu()
        {
            base.UpdateHeaderContextMenu();

            try
            {
                // Menu entries from position 31 on are hidden, so only earlier entries can be
                // clicked, and HeaderContextMenu_ItemClicked applies each click to the mirror as
                // well. Errors are logged, not rethrown.
                for (int i = STRIKE_PRICE_COLUMN; i < this.HeaderContextMenu.Items.Count; i++)
                {
                    this.HeaderContextMenu.Items[i].Visible = false;
                }
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
        }

        protected override void HeaderContextMenu_ItemClicked(NativeMenuItem item)
        {
            // The click is applied once to the chosen item and once to its mirror. The mirror sits
            // at Count - 2 - index; with 64 items, item 3 pairs with item 59.
            base.HeaderContextMenu_ItemClicked(item);

            try
            {
                // If the item isn't in the list, IndexOf returns -1 and the mirror becomes the
                // last entry, Count - 1.
                int itemIndex = this.HeaderContextMenu.Items.IndexOf(item);
                int itemAnalogIndex = (this.HeaderContextMenu.Items.Count - 2) - itemIndex;
                base.HeaderContextMenu_ItemClicked(this.HeaderContextMenu.Items[itemAnalogIndex]);
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
        }

        protected override void SwitchDisplayIndex(TableColumn column1, TableColumn column2, bool prev)
        {
            try
            {
                // Partner indexes come from column indexes taken before any switch. With 64
                // columns, 5 maps to 57 and 9 maps to 53.
                int index1A = this.columns.Count - 2 - column1.Index;
                int index2A = this.columns.Count - 2 - column2.Index;

                base.SwitchDisplayIndex(column1, column2, prev);

                // Mirror mode repeats the move on the partners in the opposite direction (!prev),
                // because the put side's display order runs the other way. Standard mode moves
                // only the chosen pair.
                if (this.displayMode == OptionDeskVerticalTableDisplayMode.Mirror)
                {
                    base.SwitchDisplayIndex(this.columns[index1A], this.columns[index2A], !prev);
                }

                // MirrorExcept does the same, unless either column is an excepted bid or last
                // column; those move only on their own side.
                if (this.displayMode == OptionDeskVerticalTableDisplayMode.MirrorExcept)
                {
                    // skip if not allowed indexes
                    if (IsExceptMirror(column1.Index) || IsExceptMirror(column2.Index))
                        return;

                    base.SwitchDisplayIndex(this.columns[index1A], this.columns[index2A], !prev);
                }
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
        }

        protected override bool IsSwitchingColumnsValid(int index1, int index2)
        {
            try
            {
                // Base rules apply first. Then any pair with one index at or below 31 and the
                // other at or above it is refused, so no column crosses the strike and the strike
                // never moves. For example, 30 and 32 fail, while 10 and 20 pass.
                bool result = base.IsSwitchingColumnsValid(index1, index2);
                if (result)
                {
                    if (index1 <= STRIKE_PRICE_COLUMN && index2 >= STRIKE_PRICE_COLUMN)
                        result = false;
                    if (index1 >= STRIKE_PRICE_COLUMN && index2 <= STRIKE_PRICE_COLUMN)
                        result = false;
                }

                return result;
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
                // When an exception occurs, the switch is allowed.
                return true;
            }
        }

        protected override bool IsResizingColumnAllowed(int columnIndex)
        {
            // count of visible call columns from active to strike
            int visibleCallCount = -1;
            // Starting at -1 cancels out the column itself, so 0 means no other visible column
            // sits between it and the strike in display order. For example, a visible column at
            // sorted position 29 with position 30 hidden gives -1 + 1 = 0 and is blocked. Put
            // columns keep -1 and fall through to the base check.
            if (columnIndex < STRIKE_PRICE_COLUMN) // first count
            {
                var count = this.sortedColumns.IndexOf(this.columns[columnIndex]);
                for (int i = count; i < STRIKE_PRICE_COLUMN; i++)
                {
                    if (this.sortedColumns[i].visible)
                        visibleCallCount++;
                }
            }

            if (columnIndex == STRIKE_PRICE_COLUMN || // block if strike
                visibleCallCount == 0) // disallow if all those columns are hidden
                return false;

            return base.IsResizingColumnAllowed(columnIndex);
        }

        protected override void ApplyNewColumnWidth(int ActiveColumnIndex, double newW, double change)
        {
            // The partner at Count - 2 - index gets the same width before the call columns after
            // the active one absorb the change.
            this.columns[ActiveColumnIndex].Width = newW;
            this.columns[this.columns.Count - 2 - ActiveColumnIndex].Width = newW;
            // CorrectColumnsWidth locates the active column through the base ActiveColumnIndex
            // property, not this parameter.
            CorrectColumnsWidth(change * 1);
            BGIsDirty();
        }

        // when user changes a column width the following call columns absorb the change and put columns mirror call widths
        protected override void CorrectColumnsWidth(double change)
        {
            try
            {
                int visibleCount = 0; // count of columns for widht correction
                // Positions are in display order (sortedColumns). The absorbing columns are the
                // visible, non-hidden ones shown right of the active column, up to the strike.
                var activeIndex = this.sortedColumns.IndexOf(this.columns[ActiveColumnIndex]);
                for (int i = activeIndex + 1; i < STRIKE_PRICE_COLUMN; i++)
                {
                    if (this.sortedColumns[i].visible && !this.sortedColumns[i].Hidden)
                        visibleCount++;
                }

                // distribute the change among them
                if (visibleCount > 0)
                {
                    // The change is split evenly and subtracted, with a floor of 7. A change of 30
                    // over 3 columns removes 10 from each, so a 12-wide column would reach 2 and
                    // is held at 7 instead, which means the total can shift by less than the
                    // change.
                    var changePartial = change / visibleCount;

                    for (int i = activeIndex + 1; i < STRIKE_PRICE_COLUMN; i++)
                    {
                        if (this.sortedColumns[i].visible && !this.sortedColumns[i].Hidden)
                        {
                            this.sortedColumns[i].Width -= changePartial;
                            if (this.sortedColumns[i].Width < 7)
                                this.sortedColumns[i].Width = 7;
                        }
                    }
                }

                // The strike at display position 31 is reset to 100. Each put position i then
                // copies the width at position Count - 2 - i, so put widths always follow call
                // widths. The last display position is left untouched.
                this.sortedColumns[STRIKE_PRICE_COLUMN].Width = 100; // set strike column width
                for (int i = STRIKE_PRICE_COLUMN + 1; i < sortedColumns.Count - 1; i++) // accommodate size from call part
                {
                    this.sortedColumns[i].Width = this.sortedColumns[this.sortedColumns.Count - 2 - i].Width;
                }
            }
            catch
            { }
        }

        /// <inheritdoc/>
        public override void Localize(string pluginFolderName = null)
        {
            // Custom columns keep their header text.
            for (int i = 0; i < this.columns.Count; i++)
            {
                if (!this.columns[i].IsCustom)
                {
                    string colKey = AssociatedItem.GetColumnDefinition(i).HeaderKey;
                    // Stripping the put or call prefix lets both sides share one localized header,
                    // so partner columns show the same title.
                    if (colKey.StartsWith(PutPrefix))
                        colKey = colKey.Substring(PutPrefix.Length);
                    else if (colKey.StartsWith(CallPrefix))
                        colKey = colKey.Substring(CallPrefix.Length);
                    this.columns[i].HeaderText = loc._(colKey, pluginFolderName);
                    if (AssociatedItem.GetColumnDefinition(i).HeaderToolTip != null)
                        this.columns[i].ToolTipHeaderText = loc._(AssociatedItem.GetColumnDefinition(i).HeaderToolTip, pluginFolderName);
                }
            }

            // Rebuilds the header menu after renaming, which also reapplies the hiding done in
            // UpdateHeaderContextMenu.
            UpdateHeaderContextMenu();
            BGIsDirty();
        }

        /// <summary>
        /// Only put columns 32 to 62 get new display indexes; call columns and the strike keep
        /// theirs. UpdateSortedColumns then rebuilds the display-order list that the width and
        /// resize code reads.
        /// </summary>
        void updateColumnsDisplayOrder()
        {
            switch (this.DisplayMode)
            {
                case OptionDeskVerticalTableDisplayMode.Standard:
                    // Standard gives column i the display index 94 - i, laying the put columns out
                    // in reverse index order. Column 61, partner of call column 1, shows at 33,
                    // and column 32 shows at 62.
                    for (int i = STRIKE_PRICE_COLUMN + 1, j = GROUP_COLUMN - 1; i <= GROUP_COLUMN - 1; i++, j--)
                        this.columns[i].DisplayIndex = j;
                    break;
                case OptionDeskVerticalTableDisplayMode.Mirror:
                    // Mirror keeps each put column at its own index, so partners sit symmetrically
                    // about the strike, with 30 on one side of it and 32 on the other.
                    for (int i = STRIKE_PRICE_COLUMN + 1; i <= GROUP_COLUMN - 1; i++)
                        this.columns[i].DisplayIndex = i;
                    break;

                // MirrorExcept starts from the Standard layout. It then walks i up from 32 and j
                // down from 62, swapping the display indexes of non-excepted pairs while i < j.
                // Excepted columns are stepped over and keep their Standard place.
                case OptionDeskVerticalTableDisplayMode.MirrorExcept:
                    // first pass of standard 
                    for (int i = STRIKE_PRICE_COLUMN + 1, j = GROUP_COLUMN - 1; i <= GROUP_COLUMN - 1; i++, j--)
                        this.columns[i].DisplayIndex = j;

                    // second pass put pairs to own places
                    for (int i = STRIKE_PRICE_COLUMN + 1, j = GROUP_COLUMN - 1; i < j;)
                    {
                        // Trace: 32 and 62 swap back to 32 and 62. Next, j steps over 61 down to
                        // 58, so 33 pairs with 57, taking 37 while 57 takes 61.
                        if (IsExceptMirror(i))
                        {
                            i++;
                            continue;
                        }
                        else if (IsExceptMirror(j))
                        {
                            j--;
                            continue;
                        }

                        int displayIndex = this.columns[i].DisplayIndex;
                        this.columns[i].DisplayIndex = this.columns[j].DisplayIndex;
                        this.columns[j].DisplayIndex = displayIndex;
                        i++;
                        j--;
                    }
                    break;
            }

            UpdateSortedColumns();
        }

        /// <summary>
        /// Returns true for call columns 1 to 4 and their put partners 58 to 61.
        /// </summary>
        bool IsExceptMirror(int columnIndex)
        {
            // excepted columns
            if (columnIndex == PUT_BID_COLUMN || columnIndex == PUT_LAST_COLUMN || columnIndex == PUT_BID_SIZE_COLUMN
                || columnIndex == PUT_LAST_SIZE_COLUMN || columnIndex == CALL_BID_COLUMN
                || columnIndex == CALL_LAST_COLUMN || columnIndex == CALL_BID_SIZE_COLUMN
                || columnIndex == CALL_LAST_SIZE_COLUMN)
                return true;
            return false;
        }

        void CopyTableRowToClipboard(OptionType type, int index = -1, bool includeHeader = false)
        {
            // With no selection, nothing is built and the event isn't raised.
            if (this.SelectedItems.Count == 0)
                return;

            var Signature = new StringBuilder();
            try
            {
                // The column-list and separator formats come from application settings. A
                // non-string value throws, and the catch below handles it.
                string cols = (string)Application.Instance.Settings.GetSettingValue(CBQuotesColumnsSetting);
                string separator = (string)Application.Instance.Settings.GetSettingValue(SEPARATORSetting);
                List<int> colsForExport;
                // A single menu column is used as given. Otherwise, the side's non-hidden export
                // columns are taken in display order, so the output follows the on-screen layout.
                if (index != -1)
                    colsForExport = new List<int> { index };
                else if (type == OptionType.Call)
                    colsForExport = this.columns.FindAll(column => !column.Hidden && selectedColumnsForExport.Contains(column.Index)).OrderBy(r => r.DisplayIndex).Select(r => r.Index).ToList();
                else
                    colsForExport = this.columns.FindAll(column => !column.Hidden && selectedColumnsForExportRtd.Contains(column.Index)).OrderBy(r => r.DisplayIndex).Select(r => r.Index).ToList();

                // The optional header line joins header texts with RTDseparator.
                if (includeHeader)
                {
                    bool isPrefix = true;
                    for (int i = 0; i < colsForExport.Count; i++)
                    {
                        int colIndex = colsForExport[i];

                        if (!isPrefix)
                            Signature.Append(RTDseparator);
                        Signature.Append(this.columns[colIndex].HeaderText);
                        isPrefix = false;
                    }
                    Signature.Append("\n");
                }
                for (int i = 0; i < this.SelectedItems.Count; i++)
                {
                    OptionDeskVerticalItem item = this.SelectedItems[i] as OptionDeskVerticalItem;
                    if (item is object)
                    {
                        // Each selected row becomes one line built from its call or put symbol.
                        // Columns without a formula are skipped without leaving an empty
                        // separator.
                        var symbol = type == OptionType.Call ? item.CallSymbol : item.PutSymbol;
                        bool isPrefix = true;
                        for (int j = 0; j < colsForExport.Count; j++)
                        {
                            int colIndex = colsForExport[j];
                            string columnRtdData = FrequentRtdCellPart(colIndex, symbol, cols, separator);
                            if (!string.IsNullOrEmpty(columnRtdData))
                            {
                                if (!isPrefix)
                                    Signature.Append(RTDseparator);
                                else
                                    isPrefix = false;
                                Signature.Append(columnRtdData);
                            }
                        }
                        Signature.Append("\n");
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged, and the text built so far is still passed on.
                Core.Instance.Loggers.Log(ex, RTDFormulaStart);
            }
            // Subscribers get the text even when it is empty, for example when no selected item is
            // an OptionDeskVerticalItem.
            RTDFormulaCreated?.Invoke(Signature.ToString());
        }

        /// <summary>
        /// Maps a column index to a statistic key. Each case pairs a call column with its put
        /// partner (3 with 59, 10 with 52, each pair summing to 62), so both sides request the same
        /// statistic for their own symbol.
        /// </summary>
        string FrequentRtdCellPart(int colIndex, Symbol symbol, string cols, string separator)
        {
            string parameter = null;
            string colSetting = null;
            switch (colIndex)
            {
                case 3:
                case 59:
                    parameter = RTDStatistics;
                    colSetting = LastValueStatPar;
                    break;
                case 4:
                case 58:
                    parameter = RTDStatistics;
                    colSetting = LastBidValueStatPar;
                    break;
                case 1:
                case 61:
                    parameter = RTDStatistics;
                    colSetting = LastSizeStatPar;
                    break;
                case 2:
                case 60:
                    parameter = RTDStatistics;
                    colSetting = DailyBidSizeStatPar;
                    break;
                case 5:
                case 57:
                    parameter = RTDStatistics;
                    colSetting = LastAskValueStatPar;
                    break;
                case 6:
                case 56:
                    parameter = RTDStatistics;
                    colSetting = DailyAskSizeStatPar;
                    break;
                case 9:
                case 53:
                    parameter = RTDStatistics;
                    colSetting = ChangeStatPar;
                    break;
                case 15:
                case 47:
                    parameter = RTDStatistics;
                    colSetting = VolumeStatPar;
                    break;
                case 20:
                case 42:
                    parameter = RTDStatistics;
                    colSetting = ImpliedVolatilityStatPar;
                    break;
                case 22:
                case 40:
                    parameter = RTDStatistics;
                    colSetting = DeltaStatPar;
                    break;
                case 23:
                case 39:
                    parameter = RTDStatistics;
                    colSetting = GammaStatPar;
                    break;
                case 24:
                case 38:
                    parameter = RTDStatistics;
                    colSetting = VegaStatPar;
                    break;
                case 25:
                case 37:
                    parameter = RTDStatistics;
                    colSetting = ThetaStatPar;
                    break;
                case 27:
                case 35:
                    parameter = RTDStatistics;
                    colSetting = OpenInterestStatPar;
                    break;
                case 10:
                case 52:
                    parameter = RTDStatistics;
                    colSetting = Level2DataTypeAggregatedBidStat;
                    break;
                case 11:
                case 51:
                    parameter = RTDStatistics;
                    colSetting = Level2DataTypeAggregatedAskStat;
                    break;
                case 12:
                case 50:
                    parameter = RTDStatistics;
                    colSetting = Level2DataTypeLowestAskStat;
                    break;
                case 13:
                case 49:
                    parameter = RTDStatistics;
                    colSetting = Level2DataTypeHighestBidStat;
                    break;
                case 14:
                case 48:
                    parameter = RTDStatistics;
                    colSetting = Level2DataTypeLowestBidLevelsCountStat;
                    break;

            }
            if (!string.IsNullOrEmpty(parameter) && !string.IsNullOrEmpty(colSetting))
            {
                // Every part except the first two is wrapped in QUOTE. A missing connection gives
                // an empty quoted name rather than an exception.
                string[] formulaParts = new string[] { RTDStart, ParByTickerParserPrefix, QUOTE + parameter + QUOTE, QUOTE + symbol.Id + QUOTE, QUOTE + colSetting + QUOTE, QUOTE + (symbol.Connection?.Name ?? string.Empty) + QUOTE };
                // The result is an opening parenthesis, the column-list setting,
                // FormulaPartsSeparator, the parts joined with the separator setting, and a
                // closing parenthesis.
                return "(" + $"{cols}{FormulaPartsSeparator}{string.Join(separator, formulaParts)}" + ")";
            }
            // Unmapped columns return null, and the caller skips them.
            return null;
        }

        /// <summary>
        /// Copies the call side of the selected rows without a header; the next handler adds one.
        /// </summary>
        void CopyAllCallToClipboard(NativeMenuItem item)
        {
            CopyTableRowToClipboard(OptionType.Call);
        }
        void CopySelectedCallsToClipboard(NativeMenuItem item)
        {
            CopyTableRowToClipboard(OptionType.Call, -1, true);
        }
        void CopyAllPutToClipboard(NativeMenuItem item)
        {
            // The put equivalents mirror the two call handlers above.
            CopyTableRowToClipboard(OptionType.Put);
        }
        void CopySelectedPutsToClipboard(NativeMenuItem item)
        {
            CopyTableRowToClipboard(OptionType.Put, -1, true);
        }
        #endregion
    }
    #endregion
}
