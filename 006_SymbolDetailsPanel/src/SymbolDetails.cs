/*
 * Shows the details of one chosen symbol as a grouped, two-column vertical table, with a symbol
 * picker in a toolbar above it. Initialize sets up the table, a copy submenu and the toolbar, and
 * it hooks up the handlers. When the picked symbol changes, OnSymbolChanged clears the table and
 * rebuilds its rows from a shared SymbolDetailsItemProvider. A timer refreshes the shown values.
 * Edits in the value column are written back through each row's editing info, and the copy actions
 * build clipboard text from the selected rows.
 */
namespace SymbolDetailsPanel
{
	using ResourceStrings;
	using TradingPlatform.BusinessLayer;
	using TradingPlatform.PresentationLayer.Plugins;
	using TradingPlatform.PresentationLayer.Plugins.VerticalTable;
	using TradingPlatform.PresentationLayer.Renderers.Table;
	using TradingPlatform.PresentationLayer.Renderers.Toolbar;
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Linq;
	using System.Text;

	public abstract class SymbolDetails : TablePlugin
	{
		protected ToolBarRenderer toolBarRenderer;
		/// <summary>
		/// Created in Initialize and given a new symbol on each OnSymbolChanged. Every row gets
		/// this same provider, so all rows read from one shared instance.
		/// </summary>
		private SymbolDetailsItemProvider detailsProvider;
		NativeMenuItem copyMenuItem;

		NativeMenuItem copyAllMenuItem;

		NativeMenuItem copyNameMenuItem;

		NativeMenuItem copyValueMenuItem;

		ToolBarRendererSymbolItem symbolItem;

		protected override ToolBarRenderer TopToolBar
		{
			get { return this.toolBarRenderer; }
		}

		public override Size DefaultSize
		{
			// The width stays at one unit and the height is two units, so a 100x50 unit gives a
			// 100x100 panel.
			get { return new Size(this.UnitSize.Width, this.UnitSize.Height * 2); }
		}

		protected override TableItem AssociatedTableItem
		{
			get
			{
				return new VerticalTableItem();
			}
		}

		public override void Initialize()
		{
			base.Initialize();
			this.detailsProvider = new SymbolDetailsItemProvider();

			this.table.HeaderVisible = false;

			// Rows are grouped by column index 2, and sort index 3 is set. Sorting is switched
			// off, so users can't reorder rows.
			this.table.GroupIndex = 2;
			this.table.SortIndex = 3;
			this.table.AllowSorting = false;
			this.table.DefaultExpandGroupRow = true;
			this.table.AllowFilter = false;
			this.table.resizeColumnType = TableResizeColumnType.ResizeAllVisibleColumns;
			this.table.AllowHeaderContextMenu = false;
			this.table.DefaultGroupRowsVisibility = true;
			this.table.DrawGroupRowBorder = true;
			this.table.ShowGrid = TableGridType.Horizontal | TableGridType.GroupRow;
			this.table.FormatGroup += this.FormatGroup;
			this.table.AfterEditItem += this.OnAfterEditItem;

			// Localize and ShowContextMenu use these menu items without null checks, so they
			// depend on Initialize having run first.
			this.copyMenuItem = new NativeMenuItem() { Text = loc._(StringTable.쒵(), null, StringTable.쓢()) };

			this.copyMenuItem.Items = new List<NativeMenuItem>
			{
				(this.copyNameMenuItem = new NativeMenuItem() { Text = loc._(StringTable.쓀(), null, StringTable.쓢()), Action = this.CopyName }),
				(this.copyValueMenuItem = new NativeMenuItem() { Text = loc._(StringTable.쓴(), null, StringTable.쓢()), Action = this.CopyValue }),
				new NativeMenuSeparator(),
				(this.copyAllMenuItem = new NativeMenuItem() { Text = loc._(StringTable.쒇(), null, StringTable.쓢()), Action = this.CopyAll }),
			};

			this.table.ContextMenuItems.Add(this.copyMenuItem);

			// The toolbar is created after the table. OnLayoutUpdated checks both for null because
			// layout may run before this point.
			this.toolBarRenderer = new(this.Window.CreateRenderingControl(StringTable.쑻()));

			this.toolBarRenderer.Initialize();
			this.toolBarRenderer.Padding = new(5, 5, 0, 0);

			this.toolBarRenderer.AddItem(this.symbolItem = new()
			{
				AddHistoricaSymbols = true,
			});

			this.symbolItem.ValueChanged += this.OnSymbolChanged;
			this.symbolItem.OnDoDragDrop += this.SymbolController_OnDoDragDrop;

			this.CustomPluginTitle = new SymbolInPluginTitle(this);

			// Called once here so the column colors are set from the start. OnThemeChanged expects
			// the table to have at least two columns.
			OnThemeChanged();
		}

		protected override void OnLayoutUpdated()
		{
			base.OnLayoutUpdated();

			if (this.table != null)
				this.table.Layout.Margin = NonClientMargin.AddTop(ShowToolBar ? 30 : 0);

			if (this.toolBarRenderer != null)
			{
				this.toolBarRenderer.Layout.Margin = NonClientMargin;
				this.toolBarRenderer.Layout.VerticalAlignment = NativeVerticalAlignment.Top;
				this.toolBarRenderer.Layout.Height = 30;
			}
		}

		public override void OnThemeChanged()
		{
			base.OnThemeChanged();

			this.table.columns[0].ForeColor = TradingPlatform.PresentationLayer.Plugins.Application.Instance.Themes.SelectedTheme.SecondaryTextColor;
			this.table.columns[1].ForeColor = TradingPlatform.PresentationLayer.Plugins.Application.Instance.Themes.SelectedTheme.PrimaryTextColor;
		}

		public override void OnAsyncTimer()
		{
			// On each tick, every row is redrawn with the provider's current values. The null
			// check covers ticks that arrive before the table exists.
			this.table?.UpdateAllItems();

			base.OnAsyncTimer();
		}

		public override void Dispose()
		{
			if (this.toolBarRenderer != null)
			{
				this.toolBarRenderer.Dispose();
				this.toolBarRenderer = null;
			}

			base.Dispose();
		}

		public override void Localize()
		{
			base.Localize();
			this.copyMenuItem.Text = loc._(StringTable.쒵(), null, StringTable.쓢());
			this.copyNameMenuItem.Text = loc._(StringTable.쓀(), null, StringTable.쓢());
			this.copyValueMenuItem.Text = loc._(StringTable.쓴(), null, StringTable.쓢());
			this.copyAllMenuItem.Text = loc._(StringTable.쒇(), null, StringTable.쓢());
		}

		public override Symbol CurrentSymbol
		{
			get
			{
				// Returns null until Initialize has created symbolItem. The setter has no such
				// guard.
				return this.symbolItem?.CurrentSymbol;
			}
			set
			{
				this.symbolItem.CurrentSymbol = value;
			}
		}

		protected override void ShowContextMenu(NativeContextMenu contextMenu)
		{
			// Whether the submenu shows depends on a global setting cast to bool. It is enabled
			// only when at least one row is selected.
			this.copyMenuItem.Visible = (bool)TradingPlatform.PresentationLayer.Plugins.Application.Instance.Settings.GetSettingValue(StringTable.쒁());
			this.copyMenuItem.Enabled = this.table.SelectedItems.Count > 0;

			base.ShowContextMenu(contextMenu);
		}

		private string FormatGroup(string groupName)
		{
			string text = string.Empty;
			// Two fixed group names map to localized keys. A name with the prefix loses everything
			// up to and including the first marker; for example, a marker at index 4 drops the
			// first five characters. If the marker is missing, the text stays empty. Any other
			// name is used unchanged.
			if (groupName == StringTable.쓺())
				text = loc.key(StringTable.쒤());
			else if (groupName == StringTable.쓠())
				text = loc.key(StringTable.쓖());
			else
			{
				if (groupName.StartsWith(StringTable.쓯()))
				{
					int num = groupName.IndexOf(StringTable.쒉());
					if (num != -1)
						text = groupName.Remove(0, num + 1);
				}
				else
					text = groupName;
			}

			return loc._(text, null, StringTable.쓢());
		}

		private void OnAfterEditItem(object sender, TableItem item, int columnIndex, object value, int rowIndex)
		{
			// Only items whose data is a VerticalTableInfoItem with both a setting item and a
			// ValueChanged callback are handled.
			if (item.DataObject is not VerticalTableInfoItem verticalTableInfoItem || verticalTableInfoItem.EditingInfo?.SettingItem == null || verticalTableInfoItem.EditingInfo?.ValueChanged == null)
				return;
			// Only edits in column 1, the value column, are applied. The new value is stored on
			// the setting item, and then the callback gets the result of GetCopy.
			if (columnIndex == 1)
			{
				verticalTableInfoItem.EditingInfo.SettingItem.Value = value;
				verticalTableInfoItem.EditingInfo.ValueChanged(verticalTableInfoItem.EditingInfo.SettingItem.GetCopy());
			}
		}

		private protected virtual void OnSymbolChanged()
		{
			// Group state is saved before clearing, and drawing stays off while rows are removed
			// and added again. Regroup runs before drawing resumes, and Resort runs after.
			this.table.SaveGroupsState();
			this.table.SuspendDrawing = true;
			this.table.ClearAll();
			this.detailsProvider.SetSymbol(this.symbolItem.CurrentSymbol);

			foreach (VerticalTableInfoItem symbolDetail in this.detailsProvider.SymbolDetails)
			{
				TableRow tableRow = this.table.AddItem(new VerticalTableItem(symbolDetail, this.detailsProvider));

				// AddItem can return null. Such details get no tooltip and no editor.
				if (tableRow == null)
					continue;

				tableRow.cells[0].ToolTip =
					tableRow.cells[1].ToolTip = loc._(symbolDetail.ToolTip, null, StringTable.쓢());

				// A link takes priority over editing info. A detail that is both gets only the
				// URL-link control.
				if (symbolDetail.IsLink)
				{
					tableRow.cells[1].ReadOnly = false;
					tableRow.cells[1].QuickTableEditingInfo = new TableEditingInfo() { ControlType = ControlType.UrlLink };
				}
				else if (symbolDetail.EditingInfo != null)
				{
					tableRow.cells[1].ReadOnly = false;
					tableRow.cells[1].QuickTableEditingInfo = new TableEditingInfo()
					{
						ControlType = ControlType.TextBox,
						SettingItemFunc = () => symbolDetail.EditingInfo.SettingItem
					};
				}
			}

			this.table.Regroup();
			this.table.SuspendDrawing = false;
			this.table.Resort();
			base.UpdateTitle();
		}

		/// <summary>
		/// A columnIndex of -1 copies all visible, non-hidden columns, ordered by DisplayIndex and
		/// then by Index. Any other value copies only that column. Each cell is followed by one
		/// separator and each row by a terminator.
		/// </summary>
		private void CopyToClipboard(int columnIndex = -1)
		{
			if (this.table.SelectedItems.Count == 0)
				return;

			var content = new StringBuilder();
			// If an exception is thrown, it is logged, and whatever text was built up to that
			// point is still copied to the clipboard.
			try
			{
				var prefix = (string)TradingPlatform.PresentationLayer.Plugins.Application.Instance.Settings.GetSettingValue(StringTable.쒊());
				var delimiter = (string)TradingPlatform.PresentationLayer.Plugins.Application.Instance.Settings.GetSettingValue(StringTable.쓏());

				var columnIndexes = new List<int>();

				if (columnIndex != -1)
					columnIndexes.Add(columnIndex);
				else
					columnIndexes.AddRange(this.table.columns.FindAll(column => column.Visible && !column.Hidden).OrderBy(column => column.DisplayIndex).ThenBy(column => column.Index).Select(column => column.Index).ToList());

				for (var i = 0; i < this.table.SelectedItems.Count; i++)
				{
					// Selected items that aren't VerticalTableItem are skipped, and nothing is
					// appended for them.
					if (this.table.SelectedItems[i] is not VerticalTableItem item)
						continue;

					for (var j = 0; j < columnIndexes.Count; j++)
					{
						// Column 0 copies the displayed name text. Any other column copies a
						// reference made of fixed parts plus the symbol Id, the row's InfoKey and
						// the connection name (empty when there is no connection). These parts are
						// joined with the delimiter setting and wrapped with the prefix setting.
						if (columnIndexes[j] == 0)
							content.Append(item.GetCellValue(0, true).Item2);
						else
						{
							var tradingObjectData = Enumerable.Empty<string>()
								.Append(StringTable.쒹())
								.Append(StringTable.쒜())
								.Append(StringTable.쒌())
								.Append($"{StringTable.쒿()}{this.CurrentSymbol.Id}{StringTable.쒿()}")
								.Append($"{StringTable.쒿()}{item.InfoKey}{StringTable.쒿()}")
								.Append($"{StringTable.쒿()}{this.CurrentSymbol.Connection?.Name ?? string.Empty}{StringTable.쒿()}");

							content.Append($"{StringTable.쓮()}{prefix}{StringTable.쑾()}{string.Join(delimiter, tradingObjectData)}{StringTable.쓎()}");
						}

						content.Append(StringTable.쓤());
					}

					content.Append(StringTable.쒮());
				}
			}
			catch (Exception e)
			{
				Core.Instance.Loggers.Log(e, StringTable.쒏(), LoggingLevel.Error);
			}

			this.Window.ClipboardManager.SetTextToClipboard(content.ToString());
		}

		protected virtual void SymbolController_OnDoDragDrop(object[] obj)
		{
			this.DoDragDrop(obj);
		}

		protected override List<Type> DragDropSupportedTypes
		{
			get
			{
				var types = base.DragDropSupportedTypes;
				// Adds ICurrentSymbol to the list that the base getter returns.
				types.Add(typeof(ICurrentSymbol));
				return types;
			}
		}

		/// <summary>
		/// The name action copies column 0, the value action copies column 1, and copy all passes
		/// -1 for every visible column.
		/// </summary>
		private void CopyName(NativeMenuItem menuItem) => this.CopyToClipboard(0);
		private void CopyValue(NativeMenuItem menuItem) => this.CopyToClipboard(1);
		private void CopyAll(NativeMenuItem menuItem) => this.CopyToClipboard(-1);
	}
}
