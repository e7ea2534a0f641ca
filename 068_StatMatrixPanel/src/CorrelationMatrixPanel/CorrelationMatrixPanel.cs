/*
 * Builds a correlation matrix panel that lets the user pick symbols, loads their history through
 * MainWindow.Loader and draws the computed matrix in the panel's browser page. The loader reports
 * progress to OnLoaderAction and hands each HistoricalData to OnLoaderResponce, which records the
 * symbol and feeds the history to MainWindow.Matrix. RecalculateMatrix then runs the calculation
 * and sends the table view's rows to the page as JSON script calls. Toolbar handlers, context menu
 * items and the Settings setter all change the same shared state: the Symbols list, the loader,
 * the matrix and the IsSettingUpMain flag, which pauses the timer refresh that otherwise runs
 * every 20 ticks. Initialize must run first, because it creates MainWindow and the controls that
 * every other member uses.
 */
namespace CorrelationMatrixPanel
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Dynamic;
	using System.Linq;
	using System.Threading.Tasks;
	using Newtonsoft.Json;
	using StatMatrixPanel.Core.Algorithm;
	using TradingPlatform.BusinessLayer;
	using TradingPlatform.PresentationLayer.Exporting;
	using TradingPlatform.PresentationLayer.Plugins;
	using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
	using TradingPlatform.PresentationLayer.Renderers.Toolbar;

	// The panel's names for the folder's classes of the same design (README).
	using Colors = global::StatMatrixPanel.ThemeManager;
	using CellColor = global::StatMatrixPanel.ColorPair;
	using NotificatorMessageEvent = global::StatMatrixPanel.ThemeChangedEventArgs;
	using HeaderStyle = global::CorrelationMatrixPanel.CellStyleData;
	using MainWindow = global::CorrelationMatrixPanel.CorrelationManager;
	using ListAvailableItems = global::CorrelationMatrixPanel.CorrelationParamsViewModel;
	using MatrixColumn = global::CorrelationMatrixPanel.CorrelationMatrixPanelItem;
	using MatrixTableView = global::StatMatrixPanel.MatrixPanelExporterProvider;
	using MatrixData = global::StatMatrixPanel.ExportColumn;
	using MatrixCell = global::StatMatrixPanel.ExportRow;
	using MatrixRow = global::StatMatrixPanel.ExportCell;

	/// <summary>
	/// Panel that shows the correlation matrix of the selected symbols.
	/// </summary>
	public sealed class CorrelationMatrixPanel : Plugin
	{
		/// <summary>
		/// Flag that defines if the toolbar is shown.
		/// </summary>
		private bool isToolbarShown = true;

		/// <summary>
		/// Shows or hides the toolbar by adding or removing the "toolbar" class on the page element
		/// "mainContainer". The Settings getter reads it, and both the Settings setter and the
		/// context menu toggle write it.
		/// </summary>
		private bool IsToolbarShown
		{
			get { return isToolbarShown; }
			set
			{
				// Setting the current value again returns here, so the page only receives a class
				// change when the state really flips.
				if (isToolbarShown == value)
				{
					return;
				}

				isToolbarShown = value;
				if (value)
				{
					Window.Browser.UpdateHtml("mainContainer", HtmlAction.AddClass, @"toolbar");
				}
				else
				{
					Window.Browser.UpdateHtml("mainContainer", HtmlAction.RemoveClass, @"toolbar");
				}
			}
		}

		/// <summary>
		/// Static block with information about the plugin.
		/// </summary>
		public static PluginInfo GetInfo()
		{
			// AllowSettings lets the platform open the panel settings built by the Settings
			// property; the window parameters hide the full screen button.
			return new PluginInfo
			{
				Name = "CorrelationMatrixPanel",
				Title = loc.key("Correlation matrix"),
				Group = PluginGroup.ThirdParty,
				ShortName = "Corr",
				SortIndex = 10,
				AllowSettings = true,
				WindowParameters = new NativeWindowParameters(NativeWindowParameters.Panel) { AllowFullScreenButton = false },
				CustomProperties = new Dictionary<string, object> { { "CustomProperty", true } },
			};
		}

		/// <summary>
		/// Colors and fonts of the matrix.
		/// </summary>
		private Colors Colors;

		/// <summary>
		/// Holder of the loader, the matrix and the table view.
		/// </summary>
		private MainWindow MainWindow;

		/// <summary>
		/// Available time frames, ranges and algorithms.
		/// </summary>
		private ListAvailableItems availableItems;

		/// <summary>
		/// Button that opens the symbol lookup.
		/// </summary>
		private ButtonViewController addSymbolsButton;

		/// <summary>
		/// Button that changes the order of the symbols.
		/// </summary>
		private ButtonViewController orderButton;

		/// <summary>
		/// Button that removes all symbols.
		/// </summary>
		private ButtonViewController clearButton;

		/// <summary>
		/// Button that reloads the matrix.
		/// </summary>
		private ButtonViewController refreshButton;

		/// <summary>
		/// Drop-down list of the range.
		/// </summary>
		private DropDownViewController rangeDropDown;

		/// <summary>
		/// Drop-down list of the time frame.
		/// </summary>
		private DropDownViewController timeFrameDropDown;

		/// <summary>
		/// Symbols shown in the matrix.
		/// </summary>
		private List<Symbol> Symbols;

		/// <summary>
		/// Flag that suspends the periodic refresh of the matrix.
		/// </summary>
		private bool IsSettingUpMain;

		/// <summary>
		/// Counter of the timer ticks until the next refresh.
		/// </summary>
		private int TimerStart;

		/// <summary>
		/// Drop-down list of the algorithm.
		/// </summary>
		private DropDownViewController algorithmDropDown;

		/// <summary>
		/// Button that shows the symbol lists.
		/// </summary>
		private ButtonViewController symbolListButton;

		/// <summary>
		/// Context menu of the symbol lists.
		/// </summary>
		private SymbolListContextMenuManager SymbolListContextMenu;

		/// <summary>
		/// Flag that turns the close confirmation on.
		/// </summary>
		private static bool ShowConfirmationOnClosePanel { get; set; } = false;

		/// <summary>
		/// Panel to confirm closure - uses a global variable between all instances of this component.
		/// </summary>
		public override bool UseCloseConfirmation
		{
			// The value lives in a static property, so reading it on any panel gives the last
			// value written by any instance.
			get
			{
				return ShowConfirmationOnClosePanel;
			}
			// The Settings setter writes here only when the change reason is Manually.
			set
			{
				ShowConfirmationOnClosePanel = value;
			}
		}

		/// <summary>
		/// The size is counted in platform units: three units wide and two high, so a 100 x 100
		/// unit gives a 300 x 200 panel.
		/// </summary>
		public override Size DefaultSize
		{
			get
			{
				return new Size(UnitSize.Width * 3, UnitSize.Height * 2);
			}
		}

		/// <summary>
		/// The method is called during initializing, it creates the controls and subscribes to their events.
		/// </summary>
		public override void Initialize()
		{
			// The base runs first; the controls created below all bind to Window.Browser.
			base.Initialize();

			AllowDataExport = true;

			// availableItems supplies the time frames, ranges and algorithms that Populate and
			// TimeFrameValueChanged put into the drop-downs.
			availableItems = new ListAvailableItems();
			// Symbols starts empty; the Settings setter may replace it and Populate hands it to
			// the loader.
			Symbols = new List<Symbol>();
			// The symbol list menu reports its append and replace choices through these two
			// events, which Dispose unsubscribes.
			SymbolListContextMenu = new SymbolListContextMenuManager();
			SymbolListContextMenu.OnAppendToWatchlistClick += OnAppendToWatchlistClick;
			SymbolListContextMenu.OnReplaceToWatchlistClick += OnReplaceToWatchlistClick;

			// The same Colors object is passed to MainWindow and kept here, so the Settings setter
			// writes the colors the manager uses.
			Colors = new Colors();
			MainWindow = new MainWindow(Colors);
			MainWindow.Initialize();
			// OnLoaderAction receives progress as symbol, loaded count and total, and
			// OnLoaderResponce receives each loaded history.
			MainWindow.Loader.OnLoaderAction(new LoaderAction(OnLoaderAction));
			MainWindow.Loader.OnLoaderResponce(new LoaderResponce(OnLoaderResponce));
			// The table view reports a selected cell through OnSendMessage and color or view
			// changes through NotificatorMessageReceived, which tells the two senders apart by
			// type.
			MainWindow.TableView.OnSendMessage(OnSendMessage);
			MainWindow.TableView.OnColorChanged(NotificatorMessageReceived);
			// A "removeSymbol" event raised inside "matrixTable" goes to OnRemoveSymbolClick.
			Window.Browser.AddEventHandler("matrixTable", "removeSymbol", OnRemoveSymbolClick, false, "body");
			// The page's applyResize script runs once at start.
			Window.Browser.UpdateHtml("applyEvent", HtmlAction.ExecuteScript, @"applyResize();");
			// A right click on "matrixContainer" opens the panel context menu built in
			// OnContextMenu.
			Window.Browser.AddEventHandler("matrixContainer", "contextmenu", OnContextMenu, true, "body");
			// Each button and drop-down is bound by its page element id, initialized and then
			// given its handler; the ids must match the page.
			addSymbolsButton = new ButtonViewController(this.Window.Browser, "addSymbolsButton");
			addSymbolsButton.Initialize();
			addSymbolsButton.Click += AddSymbolsButtonClick;
			symbolListButton = new ButtonViewController(this.Window.Browser, "symbolListButton");
			symbolListButton.Initialize();
			symbolListButton.Click += SymbolListButtonClick;
			refreshButton = new ButtonViewController(this.Window.Browser, "refreshButton");
			refreshButton.Initialize();
			refreshButton.Click += RefreshButtonClick;
			clearButton = new ButtonViewController(this.Window.Browser, "clearButton");
			clearButton.Initialize();
			clearButton.Click += ClearButtonClick;
			orderButton = new ButtonViewController(this.Window.Browser, "orderButton");
			orderButton.Initialize();
			orderButton.Click += OrderButtonClick;
			rangeDropDown = new DropDownViewController(this.Window.Browser, "rangeDropDown");
			rangeDropDown.Initialize();
			rangeDropDown.ValueChanged += RangeValueChanged;
			algorithmDropDown = new DropDownViewController(this.Window.Browser, "algorithmDropDown");
			algorithmDropDown.Initialize();
			algorithmDropDown.ValueChanged += AlgorithmValueChanged;
			timeFrameDropDown = new DropDownViewController(this.Window.Browser, "timeFrameDropDown");
			timeFrameDropDown.Initialize();
			timeFrameDropDown.ValueChanged += TimeFrameValueChanged;
		}

		/// <summary>
		/// Handler of the refresh button: stops the loading and rebuilds the matrix.
		/// </summary>
		private void RefreshButtonClick(object sender, EventArgs e)
		{
			// Running loads and calculations are stopped first, and symbols still waiting to load
			// are dropped.
			MainWindow.Loader.Stop();
			MainWindow.Matrix.Stop();
			this.MainWindow.Loader.NonLoadedSymbols.Clear();
			// With columns present the matrix is recalculated from the history it already holds;
			// with none the start screen is shown.
			if (MainWindow.Matrix.Columns.Any())
			{
				RefreshMatrix();
			}
			else
			{
				ShowStart();
			}
		}

		/// <summary>
		/// Sends the selected cell to the page.
		/// </summary>
		private void OnSendMessage(MatrixData matrixData, MatrixCell cell, string windowId)
		{
			// Both objects go to JSON and are inlined as arguments of the page's SelectedChanged
			// call; windowId is wrapped in single quotes so it reaches the script as a string.
			var matrixDataJson = JsonConvert.SerializeObject(matrixData);
			var matrixCellJson = JsonConvert.SerializeObject(cell);
			this.Window.Browser.UpdateHtml("applyEvent", HtmlAction.ExecuteScript, $@"SelectedChanged({matrixDataJson}, {matrixCellJson}, '{windowId}');");
			// The matrix title is set again after each selection.
			UpdateHeaderTitle();
		}

		/// <summary>
		/// Handles changes of the colors and of the table view.
		/// </summary>
		private void NotificatorMessageReceived(object notificator, EventArgs e)
		{
			// The sender's type picks the branch: a Colors sender applies only the flagged
			// changes, a table view sender rebuilds the whole matrix, and any other sender is
			// ignored.
			var colors = notificator as Colors;
			if (colors != null)
			{
				var args = e as NotificatorMessageEvent;
				// A Colors sender whose arguments are not NotificatorMessageEvent changes nothing.
				if (args == null)
				{
					return;
				}

				// The flags are checked one by one, so a single event with IsHeatmapChanged and
				// IsHeaderChanged both set recalculates the matrix and restyles the header.
				if (args.IsHeatmapChanged)
				{
					RefreshMatrix();
				}

				if (args.IsHeaderChanged)
				{
					ApplyHeaderStyle(colors.GetHeaderStyle());
				}

				if (args.IsActiveCellColor)
				{
					// Text and back colors are turned into web color strings and passed quoted to
					// the page script.
					this.Window.Browser.UpdateHtml("applyEvent", HtmlAction.ExecuteScript, $@"setActiveCellColor('{Colors.GetWebColor(colors.ActiveCellColor.TextColor)}', '{Colors.GetWebColor(colors.ActiveCellColor.BackColor)}');");
				}

				if (args.IsDeleteCellColor)
				{
					this.Window.Browser.UpdateHtml("applyEvent", HtmlAction.ExecuteScript, $@"setDeletedCellColor('{Colors.GetWebColor(colors.DeleteCellColor.TextColor)}', '{Colors.GetWebColor(colors.DeleteCellColor.BackColor)}');");
				}

				return;
			}

			var tableView = notificator as MatrixTableView;
			if (tableView != null)
			{
				// Refresh is suspended while the page is cleared and the table view reset;
				// RefreshMatrix lowers the flag again.
				SuspendRefresh();
				this.Window.Browser.UpdateHtml("applyEvent", HtmlAction.ExecuteScript, @"clearMatrix();");
				tableView.Reset();
				RefreshMatrix();
				return;
			}
		}

		/// <summary>
		/// Generates the menu items of a drop-down list.
		/// </summary>
		private IEnumerable<NativeMenuItem> ShowDropDownMenu(DropDownViewController dropDownViewController)
		{
			// One checkable item is made per combo item, and an item is checked only when both its
			// title and its value equal the selected item's.
			var items = new List<NativeMenuItem>();
			foreach (ComboItem comboItem in dropDownViewController.Items)
			{
				items.Add(new NativeMenuItem
				{
					IsCheckable = true,
					Tag = comboItem,
					Text = comboItem.Title,
					Checked = comboItem.Title.Equals(dropDownViewController.SelectedItem.Title) && comboItem.Value.CompareTo(dropDownViewController.SelectedItem.Value) == 0,
					Action = delegate (NativeMenuItem _)
					{
						// The Tag keeps the combo item, so choosing the menu item sets the same
						// SelectedItem that the toolbar drop-down uses.
						dropDownViewController.SelectedItem = _.Tag as ComboItem;
					}
				});
			}

			return items;
		}

		/// <summary>
		/// Shows the context menu of the panel.
		/// </summary>
		private void OnContextMenu(string name, object param)
		{
			// The menu is built anew on each right click, so enabled states and check marks follow
			// the current controls; Clear all follows clearButton and Algorithm follows
			// algorithmDropDown, both disabled while loading.
			NativeContextMenu contextMenu = new NativeContextMenu(Array.Empty<NativeMenuItem>())
			{
				Items = new List<NativeMenuItem>
				{
					new NativeMenuItem
					{
						// This item acts on mouse down, the others on their default click type.
						Text = loc._("Add symbols", null, "CorrelationMatrix"),
						Action = AddSymbolsMenuItemClick,
						ClickType = NativeMenuClickType.MouseDown
					},
					new NativeMenuItem
					{
						Text = loc._("Clear all", null, "CorrelationMatrix"),
						Enabled = clearButton.Enabled,
						Action = ClearMenuItemClick
					},
					new NativeMenuSeparator(),
					new NativeMenuItem
					{
						Text = loc._("Time frame", null, "CorrelationMatrix"),
						Items = ShowDropDownMenu(timeFrameDropDown).ToList()
					},
					new NativeMenuItem
					{
						Text = loc._("Range", null, "CorrelationMatrix"),
						Items = ShowDropDownMenu(rangeDropDown).ToList()
					},
					new NativeMenuItem
					{
						Text = loc._("Algorithm", null, "CorrelationMatrix"),
						Enabled = algorithmDropDown.Enabled,
						Items = ShowDropDownMenu(algorithmDropDown).ToList()
					},
					new NativeMenuSeparator(),
					new NativeMenuItem
					{
						Text = loc._("Show toolbar", null, "CorrelationMatrix"),
						Action = ToggleToolbarMenuItemClick
					},
					new NativeMenuItem
					{
						Text = loc._("Settings", null, "CorrelationMatrix"),
						Action = SettingsMenuItemClick
					}
				}
			};
			ShowContextMenu(contextMenu);
		}

		/// <summary>
		/// Asks whether a symbol must be removed from the matrix and removes it.
		/// </summary>
		private void OnRemoveSymbolClick(string name, object param)
		{
			// The page sends an object with info and btn fields; anything else is ignored.
			ExpandoObject jsMessage = param as ExpandoObject;
			if (jsMessage == null)
			{
				return;
			}
			dynamic data = jsMessage;
			string item = data.info;
			string itemBtn = data.btn;
			// Removal is asked for only when info and btn match; other events from the table
			// return here.
			if (item != itemBtn)
			{
				return;
			}

			Application.Instance.Notifications.ShowConfirmation(string.Concat("Do you want to remove ", item, "?"), new MessageBoxCallback(delegate (MessageBoxResult result)
			{
				if (result != MessageBoxResult.Yes)
				{
					return;
				}

				// The column index is found before the symbol is removed from the matrix, while
				// the column still exists.
				int activeIndex = MainWindow.Matrix.Columns.FindIndex(delegate (MatrixColumn matrixColumn)
				{
					return matrixColumn.Symbol.Name == item;
				});
				MainWindow.Loader.Remove(item);
				MainWindow.Matrix.Remove(item);
				if (activeIndex >= 0)
				{
					// Page rows and columns are numbered from one, so index 2 clears the selection
					// of tr data-row 3, td data-column 3, the diagonal cell.
					this.Window.Browser.UpdateHtml("applyEvent", HtmlAction.ExecuteScript, $@"matrixTable.querySelector('tr[data-row=""{activeIndex + 1}""] td[data-column=""{activeIndex + 1}""]').classList.remove('selected');");
				}

				// Symbols is kept in step with the matrix, so saved settings and the symbol list
				// menu no longer carry the removed symbol.
				Symbols.RemoveAll(delegate (Symbol symbolEntity)
				{
					return symbolEntity.Name == item;
				});
				// If other symbols remain loaded, the matrix is recalculated; otherwise control
				// passes to ClearButtonClick, which opens the remove-all confirmation.
				if (MainWindow.Loader.LoadedSymbols.Any())
				{
					RefreshMatrix();
					return;
				}

				ClearButtonClick(null, null);
			}), null);
		}

		/// <summary>
		/// Asks whether all symbols must be removed.
		/// </summary>
		private void ClearButtonClick(object sender, EventArgs e)
		{
			AskToRemoveAllSymbols(Confirmation);
		}

		/// <summary>
		/// Asks whether all symbols must be removed; the answer goes to the callback.
		/// </summary>
		private void AskToRemoveAllSymbols(MessageBoxCallback callback)
		{
			// The callback receives the user's answer; Confirmation acts only on Yes.
			Application.Instance.Notifications.ShowConfirmation(loc._("Do you want to remove all symbols?", null, "CorrelationMatrix"), callback, null);
		}

		/// <summary>
		/// Opens the dialog that changes the order of the symbols.
		/// </summary>
		private void OrderButtonClick(object sender, EventArgs e)
		{
			// The editor passes the reordered items back through this callback; null leaves the
			// matrix as it is.
			Action<IEnumerable<IVisualPriority>> callback = delegate (IEnumerable<IVisualPriority> items)
			{
				if (items == null)
				{
					return;
				}

				// The cast holds because the items sent to the editor below are MatrixColumn
				// objects.
				List<MatrixColumn> orderedColumns = items.Cast<MatrixColumn>().ToList();
				SuspendRefresh();
				List<string> ids = new List<string>();
				orderedColumns.ForEach(delegate (MatrixColumn column)
				{
					ids.Add(column.Id);
				});
				// The loader is reordered by column id first, then the page is cleared, the
				// columns replaced and the table view reset before the recalculation.
				MainWindow.Loader.Reorder(ids);
				this.Window.Browser.UpdateHtml("applyEvent", HtmlAction.ExecuteScript, @"clearMatrix();");
				MainWindow.Matrix.SetColumns(orderedColumns);
				MainWindow.TableView.Reset();
				RefreshMatrix();
			};
			// The editor gets new columns built from each symbol rather than the matrix's own
			// column objects.
			List<MatrixColumn> columns = new List<MatrixColumn>();
			MainWindow.Matrix.Columns.ForEach(delegate (MatrixColumn column)
			{
				columns.Add(new MatrixColumn(column.Symbol));
			});
			PluginParameters parameters = new PluginParameters().Add("Callback", callback).Add("Items", columns).Add("Mode", 1);
			Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
			{
				Name = "VisualPriorityEditor",
				Marker = this.ID,
				Parameters = parameters
			});
		}

		/// <summary>
		/// Adds the loaded history to the matrix.
		/// </summary>
		private void OnLoaderResponce(HistoricalData historicalData)
		{
			// A symbol is added only when no symbol already in the list compares equal to it, so
			// reloading the same symbol does not duplicate it.
			if (!Symbols.Exists(delegate (Symbol symbol)
			{
				return symbol.CompareTo(historicalData.Symbol) == 0;
			}))
			{
				Symbols.Add(historicalData.Symbol);
			}

			// Every response reaches the matrix, whether or not the symbol was new.
			MainWindow.Matrix.AddHistory(historicalData);
		}

		/// <summary>
		/// Disables the controls and shows the loading progress.
		/// </summary>
		private void OnLoaderAction(string symbol, int loaded, int total)
		{
			// Controls that change the symbol set, the order or the algorithm are disabled during
			// loading; RecalculateMatrix enables them again after a calculation. Refresh, range
			// and time frame stay enabled.
			addSymbolsButton.Enabled = false;
			clearButton.Enabled = false;
			orderButton.Enabled = false;
			algorithmDropDown.Enabled = false;
			ShowLoadingProgress(symbol, loaded, total);
		}

		/// <summary>
		/// Recalculates the matrix.
		/// </summary>
		private void RefreshMatrix()
		{
			// RecalculateMatrix is async void and returns to this method at its first await, so
			// the flag is lowered once the calculation has started, not when it ends.
			IsSettingUpMain = true;
			RecalculateMatrix();
			IsSettingUpMain = false;
		}

		/// <summary>
		/// Suspends the periodic refresh of the matrix.
		/// </summary>
		private void SuspendRefresh()
		{
			// Only raises the flag; RefreshMatrix is what lowers it, so a path that returns before
			// calling RefreshMatrix leaves the timer refresh paused.
			IsSettingUpMain = true;
		}

		/// <summary>
		/// Handler of changed time frame: updates the ranges and reloads the history.
		/// </summary>
		private async void TimeFrameValueChanged(ViewController viewController)
		{
			// Refresh is paused and any calculation stopped before the new time frame is applied.
			SuspendRefresh();
			MainWindow.Matrix.Stop();
			var dropDown = viewController as DropDownViewController;
			// Replacing the items can raise this handler with no selection; it then returns with
			// refresh still paused.
			if (dropDown.SelectedItem == null)
			{
				return;
			}

			var period = (Period)dropDown.SelectedItem.Value;
			MainWindow.SetTimeFrame(period);
			// The range list is rebuilt from the ranges offered for the chosen time frame.
			var timeFrameItem = availableItems.GetAvailableTFByPeriod(period);
			var ranges = availableItems.GetAvailableRanges(timeFrameItem);
			rangeDropDown.Items = GetComboItems(ranges).ToList();
			// The first offered range is the default; the current range is kept only if an offered
			// range has the same Name and Value.
			var selectedRange = ranges.FirstOrDefault();
			if (MainWindow.CorrelationParams.Range != default(Period))
			{
				var currentRange = availableItems.GetAvailableRangeByPeriod(MainWindow.CorrelationParams.Range);
				if (ranges.Any(delegate (RangeItem range)
				{
					return range.Name == currentRange.Name && range.Value == currentRange.Value;
				}))
				{
					selectedRange = currentRange;
				}
			}

			rangeDropDown.SelectedItem = new ComboItem(selectedRange.Name, (IComparable)selectedRange.Value);
			rangeDropDown.Localize(PluginInfo.FolderName);
			// With no loaded symbols only the controls change and nothing is reloaded.
			if (!MainWindow.Loader.LoadedSymbols.Any())
			{
				return;
			}

			// Otherwise the start screen is shown, the matrix cleared, all history reloaded for
			// the new time frame and the matrix recalculated once the reload finishes.
			ShowStart();
			MainWindow.Matrix.Clear();
			await MainWindow.Loader.ReloadAsync();
			RefreshMatrix();
		}

		/// <summary>
		/// Handler of changed algorithm.
		/// </summary>
		private void AlgorithmValueChanged(ViewController viewController)
		{
			SuspendRefresh();
			MainWindow.Matrix.Stop();
			// When the items are replaced, the handler may be called with no item selected.
			// Nothing is recalculated then.
			var dropDown = viewController as DropDownViewController;
			if (dropDown.SelectedItem == null)
			{
				return;
			}

			// Changing the algorithm needs no reload; the held history is only recalculated, and
			// only when columns exist.
			AlgorithmType type = (AlgorithmType)dropDown.SelectedItem.Value;
			MainWindow.SetCorrelationType(type);
			if (MainWindow.Matrix.Columns.Any())
			{
				RefreshMatrix();
			}
		}

		/// <summary>
		/// Handler of changed range: reloads the history.
		/// </summary>
		private async void RangeValueChanged(ViewController viewController)
		{
			SuspendRefresh();
			MainWindow.Matrix.Stop();
			var dropDown = viewController as DropDownViewController;
			if (dropDown.SelectedItem == null)
			{
				return;
			}

			// The new range goes to MainWindow; with loaded symbols, all history is cleared,
			// reloaded for that range and recalculated.
			var period = (Period)dropDown.SelectedItem.Value;
			MainWindow.SetRange(period);
			if (!MainWindow.Loader.LoadedSymbols.Any())
			{
				return;
			}

			MainWindow.Matrix.Clear();
			ShowStart();
			await MainWindow.Loader.ReloadAsync();
			RefreshMatrix();
		}

		/// <summary>
		/// Opens the symbol lookup.
		/// </summary>
		private void AddSymbolsButtonClick(object sender, EventArgs e)
		{
			// The lookup is opened through Window.InvokeAsync; OpenSymbolsLookup returns the bool
			// that call expects.
			Window.InvokeAsync<bool>(OpenSymbolsLookup);
		}

		/// <summary>
		/// Loads the given symbols into the matrix.
		/// </summary>
		private async Task LoadSymbols(IEnumerable<Symbol> symbols)
		{
			// A null symbol collection does nothing.
			if (symbols != null)
			{
				await Task.Factory.StartNew<Task>(async delegate
				{
					var symbolList = new List<Symbol>();
					foreach (var symbol in symbols)
					{
						// Each symbol is fetched again from Core by Id and ConnectionId; null
						// entries and symbols Core does not return are dropped.
						if (symbol != null)
						{
							var updatedSymbol = Core.Instance.GetSymbol(new GetSymbolRequestParameters { SymbolId = symbol.Id }, symbol.ConnectionId);
							if (updatedSymbol != null)
							{
								symbolList.Add(updatedSymbol);
							}
						}
					}

					// After Add, loading and recalculation run only when the loader reports
					// symbols that are not yet loaded.
					MainWindow.Loader.Add(symbolList);
					if (MainWindow.Loader.NonLoadedSymbols.Any())
					{
						SuspendRefresh();
						await MainWindow.Loader.LoadAsync();
						RefreshMatrix();
					}
				});
			}
		}

		/// <summary>
		/// Shows the context menu of the symbol lists.
		/// </summary>
		private void SymbolListButtonClick(object sender, EventArgs e)
		{
			// The menu gets a copy of Symbols and the default point (0, 0).
			SymbolListContextMenu.ShowContextMenu(Symbols.ToList<Symbol>(), default(Point));
		}

		/// <summary>
		/// Replaces the symbols of the matrix by a symbol list.
		/// </summary>
		private async void OnReplaceToWatchlistClick(SymbolList symbolList)
		{
			// The confirmation dialog does not block, so its answer is awaited before the new
			// list is loaded.
			var answer = new TaskCompletionSource<MessageBoxResult>();
			AskToRemoveAllSymbols(answer.SetResult);
			// Confirmation clears the matrix only on Yes; the list's symbols are then passed to
			// LoadSymbols.
			Confirmation(await answer.Task);
			await LoadSymbols(symbolList.Symbols.ToArray<Symbol>());
		}

		/// <summary>
		/// Appends a symbol list to the matrix.
		/// </summary>
		private async void OnAppendToWatchlistClick(SymbolList symbolList)
		{
			// No confirmation is asked; the list's symbols go to LoadSymbols next to the ones
			// already shown.
			await LoadSymbols(symbolList.Symbols.ToArray<Symbol>());
		}

		/// <summary>
		/// Restores the controls and reloads the saved symbols.
		/// </summary>
		public override async void Populate(PluginParameters args = null)
		{
			// Refresh is paused and the loader and matrix are stopped and cleared before the
			// restored Symbols are handed to the loader.
			base.Populate(args);
			SuspendRefresh();
			ShowStart();
			MainWindow.Loader.Stop();
			MainWindow.Matrix.Stop();
			MainWindow.Loader.Clear();
			MainWindow.Matrix.Clear();
			MainWindow.Loader.Add(Symbols);
			// The first time frame is the default unless a saved TimeFrame differs from the
			// default Period value.
			var availableTFsFirst = availableItems.AvailableTFs.FirstOrDefault();
			if (MainWindow.CorrelationParams.TimeFrame != default(Period))
			{
				availableTFsFirst = availableItems.GetAvailableTFByPeriod(MainWindow.CorrelationParams.TimeFrame);
			}

			// Items are set before SelectedItem so the selection refers to the new list.
			this.timeFrameDropDown.Items = GetComboItems(availableItems.AvailableTFs).ToList();
			this.timeFrameDropDown.SelectedItem = new ComboItem(availableTFsFirst.Name, (IComparable)availableTFsFirst.Value);
			this.algorithmDropDown.Items = GetComboItems(availableItems.AvailableAlgorithms).ToList();
			// The algorithm item's title is the enum name.
			this.algorithmDropDown.SelectedItem = new ComboItem(MainWindow.CorrelationParams.Algorithm.ToString(), (IComparable)MainWindow.CorrelationParams.Algorithm);
			// With no pending symbols the start screen stays and nothing is loaded.
			if (!MainWindow.Loader.NonLoadedSymbols.Any())
			{
				return;
			}

			await MainWindow.Loader.LoadAsync();
			RefreshMatrix();
		}

		/// <summary>
		/// Settings of the panel: symbols, periods, algorithm, view options, colors and fonts.
		/// </summary>
		public override IList<SettingItem> Settings
		{
			get
			{
				// Base settings come first and the panel's items are appended to that list.
				IList<SettingItem> settings = base.Settings;
				List<SettingItem> symbolItems = new List<SettingItem>();
				// One symbol item per matrix column in column order, so the saved order follows
				// the Order dialog.
				foreach (MatrixColumn matrixColumn in MainWindow.Matrix.Columns)
				{
					symbolItems.Add(new SettingItemSymbol(matrixColumn.Symbol.Name, matrixColumn.Symbol));
				}

				// Symbols, range, time frame and algorithm are saved as hidden items that the user
				// does not edit.
				settings.Add(new SettingItemGroup("SymbolsSetting", symbolItems)
				{
					VisibilityMode = VisibilityMode.Hidden
				});
				settings.Add(new SettingItemPeriod("Range", MainWindow.CorrelationParams.Range)
				{
					VisibilityMode = VisibilityMode.Hidden
				});
				settings.Add(new SettingItemPeriod("TimeFrame", MainWindow.CorrelationParams.TimeFrame)
				{
					VisibilityMode = VisibilityMode.Hidden
				});
				// The algorithm is saved as its enum name and parsed back by the setter.
				settings.Add(new SettingItemString("Algorithm", MainWindow.CorrelationParams.Algorithm.ToString())
				{
					VisibilityMode = VisibilityMode.Hidden
				});
				settings.Add(new SettingItemSelector("ValuesPosition", MainWindow.TableView.MatrixValuesPosition, MatrixTableView.AvailablePositions)
				{
					Text = loc._("Values position", null, "CorrelationMatrix")
				});
				settings.Add(new SettingItemBoolean("ShowToolbar", IsToolbarShown)
				{
					Text = loc._("Show toolbar", null, "CorrelationMatrix")
				});
				// Each color pair stores the text color first and the back color second; the
				// setter reads them back in that order.
				settings.Add(new SettingItemPairColor("ActiveCellColorSetting", new PairColor(Colors.ActiveCellColor.TextColor, Colors.ActiveCellColor.BackColor, loc._("Text", null, "CorrelationMatrix"), loc._("Background", null, "CorrelationMatrix")))
				{
					Text = loc._("Active cell color", null, "CorrelationMatrix")
				});
				settings.Add(new SettingItemPairColor("DeleteCellColorSetting", new PairColor(Colors.DeleteCellColor.TextColor, Colors.DeleteCellColor.BackColor, loc._("Text", null, "CorrelationMatrix"), loc._("Background", null, "CorrelationMatrix")))
				{
					Text = loc._("Deleted cell color", null, "CorrelationMatrix")
				});
				settings.Add(new SettingItemBoolean("ShowCloseConfirmation", UseCloseConfirmation, 100)
				{
					Text = loc._("Show close confirmation", null, "CorrelationMatrix")
				});
				// Header font and color share one separator group; the heatmap font and the five
				// level colors share another.
				SettingItemSeparatorGroup headerSettingItemGroup = new SettingItemSeparatorGroup("Header", 10);
				settings.Add(new SettingItemFont("HeaderFontSetting", Colors.HeaderFont)
				{
					Text = loc._("Header font", null, "CorrelationMatrix"),
					SeparatorGroup = headerSettingItemGroup
				});
				settings.Add(new SettingItemPairColor("HeaderColorSetting", new PairColor(Colors.HeaderCellColor.TextColor, Colors.HeaderCellColor.BackColor, loc._("Text", null, "CorrelationMatrix"), loc._("Background", null, "CorrelationMatrix")))
				{
					Text = loc._("Header color", null, "CorrelationMatrix"),
					SeparatorGroup = headerSettingItemGroup
				});
				SettingItemSeparatorGroup heatmapSettingItemSeparatorGroup = new SettingItemSeparatorGroup("Heatmap", 50);
				settings.Add(new SettingItemFont("HeatmapFontSetting", Colors.HeatmapFont)
				{
					Text = loc._("Heatmap font", null, "CorrelationMatrix"),
					SeparatorGroup = heatmapSettingItemSeparatorGroup
				});
				settings.Add(new SettingItemPairColor("FirstLevelColorSetting", new PairColor(Colors.Level1_CellColor.TextColor, Colors.Level1_CellColor.BackColor, loc._("Text", null, "CorrelationMatrix"), loc._("Background", null, "CorrelationMatrix")))
				{
					Text = loc._("First level color", null, "CorrelationMatrix"),
					SeparatorGroup = heatmapSettingItemSeparatorGroup
				});
				settings.Add(new SettingItemPairColor("SecondLevelColorSetting", new PairColor(Colors.Level2_CellColor.TextColor, Colors.Level2_CellColor.BackColor, loc._("Text", null, "CorrelationMatrix"), loc._("Background", null, "CorrelationMatrix")))
				{
					Text = loc._("Second level color", null, "CorrelationMatrix"),
					SeparatorGroup = heatmapSettingItemSeparatorGroup
				});
				settings.Add(new SettingItemPairColor("ThirdLevelColorSetting", new PairColor(Colors.Level3_CellColor.TextColor, Colors.Level3_CellColor.BackColor, loc._("Text", null, "CorrelationMatrix"), loc._("Background", null, "CorrelationMatrix")))
				{
					Text = loc._("Third, Color", null, "CorrelationMatrix"),
					SeparatorGroup = heatmapSettingItemSeparatorGroup
				});
				settings.Add(new SettingItemPairColor("FourthLevelColorSetting", new PairColor(Colors.Level4_CellColor.TextColor, Colors.Level4_CellColor.BackColor, loc._("Text", null, "CorrelationMatrix"), loc._("Background", null, "CorrelationMatrix")))
				{
					Text = loc._("Fourth level color", null, "CorrelationMatrix"),
					SeparatorGroup = heatmapSettingItemSeparatorGroup
				});
				settings.Add(new SettingItemPairColor("FifthLevelColorSetting", new PairColor(Colors.Level5_CellColor.TextColor, Colors.Level5_CellColor.BackColor, loc._("Text", null, "CorrelationMatrix"), loc._("Background", null, "CorrelationMatrix")))
				{
					Text = loc._("Fifth level color", null, "CorrelationMatrix"),
					SeparatorGroup = heatmapSettingItemSeparatorGroup
				});
				return settings;
			}

			set
			{
				// Base settings are applied first, then the panel's named items are looked up one
				// by one.
				base.Settings = value;
				SettingItem getSettingFieldPrev = value.FirstOrDefault(delegate (SettingItem item)
				{
					return item.Name == "SymbolsSetting";
				});
				if (getSettingFieldPrev != null)
				{
					// Only values of type Symbol in the symbols group are kept in the new Symbols
					// list.
					var settings = getSettingFieldPrev.Value as IList<SettingItem>;
					Symbols = settings?.Select(delegate (SettingItem setting)
					{
						return setting.Value;
					}).OfType<Symbol>().ToList<Symbol>();
				}

				SettingItem timeFrameSetting = value.FirstOrDefault(delegate (SettingItem item)
				{
					return item.Name == "TimeFrame";
				});
				SettingItem rangeSetting = value.FirstOrDefault(delegate (SettingItem item)
				{
					return item.Name == "Range";
				});
				SettingItem algorithmSetting = value.FirstOrDefault(delegate (SettingItem item)
				{
					return item.Name == "Algorithm";
				});
				if (algorithmSetting != null)
				{
					// The saved enum name is parsed back into AlgorithmType, matching the ToString
					// used by the getter.
					MainWindow.SetCorrelationType((AlgorithmType)Enum.Parse(typeof(AlgorithmType), algorithmSetting.Value.ToString()));
				}

				if (timeFrameSetting != null)
				{
					MainWindow.SetTimeFrame((Period)timeFrameSetting.Value);
				}

				if (rangeSetting != null)
				{
					MainWindow.SetRange((Period)rangeSetting.Value);
				}

				// SettingsHolder gives lookup by setting name for the remaining items.
				Dictionary<string, SettingItem> dictionary = new SettingsHolder(value);
				SettingItem setting;
				if (dictionary.TryGetValue("ValuesPosition", out setting))
				{
					MainWindow.TableView.MatrixValuesPosition = setting.Value as string;
				}

				// The close confirmation flag is written only on a manual change; a value arriving
				// with any other reason leaves the shared flag as it is.
				if (dictionary.TryGetValue("ShowCloseConfirmation", out setting) && setting.ValueChangingReason == SettingItemValueChangingReason.Manually)
				{
					UseCloseConfirmation = (bool)setting.Value;
				}

				if (dictionary.TryGetValue("ShowToolbar", out setting))
				{
					IsToolbarShown = (bool)setting.Value;
				}

				if (dictionary.TryGetValue("HeaderFontSetting", out setting))
				{
					Colors.HeaderFont = setting.Value as Font;
				}

				// A color pair is applied only when the value is a PairColor; Color1 becomes the
				// text color and Color2 the back color, as the getter built them.
				if (dictionary.TryGetValue("HeaderColorSetting", out setting) && setting.Value is PairColor)
				{
					Colors.HeaderCellColor = new CellColor((setting.Value as PairColor).Color1, (setting.Value as PairColor).Color2);
				}

				if (dictionary.TryGetValue("ActiveCellColorSetting", out setting) && setting.Value is PairColor)
				{
					Colors.ActiveCellColor = new CellColor((setting.Value as PairColor).Color1, (setting.Value as PairColor).Color2);
				}

				if (dictionary.TryGetValue("DeleteCellColorSetting", out setting) && setting.Value is PairColor)
				{
					Colors.DeleteCellColor = new CellColor((setting.Value as PairColor).Color1, (setting.Value as PairColor).Color2);
				}

				if (dictionary.TryGetValue("HeatmapFontSetting", out setting))
				{
					Colors.HeatmapFont = setting.Value as Font;
				}

				if (dictionary.TryGetValue("FirstLevelColorSetting", out setting) && setting.Value is PairColor)
				{
					Colors.Level1_CellColor = new CellColor((setting.Value as PairColor).Color1, (setting.Value as PairColor).Color2);
				}

				if (dictionary.TryGetValue("SecondLevelColorSetting", out setting) && setting.Value is PairColor)
				{
					Colors.Level2_CellColor = new CellColor((setting.Value as PairColor).Color1, (setting.Value as PairColor).Color2);
				}

				if (dictionary.TryGetValue("ThirdLevelColorSetting", out setting) && setting.Value is PairColor)
				{
					Colors.Level3_CellColor = new CellColor((setting.Value as PairColor).Color1, (setting.Value as PairColor).Color2);
				}

				if (dictionary.TryGetValue("FourthLevelColorSetting", out setting) && setting.Value is PairColor)
				{
					Colors.Level4_CellColor = new CellColor((setting.Value as PairColor).Color1, (setting.Value as PairColor).Color2);
				}

				if (dictionary.TryGetValue("FifthLevelColorSetting", out setting) && setting.Value is PairColor)
				{
					Colors.Level5_CellColor = new CellColor((setting.Value as PairColor).Color1, (setting.Value as PairColor).Color2);
				}
			}
		}

		/// <summary>
		/// Settings shown in the settings window: all settings except the symbols.
		/// </summary>
		public override IList<SettingItem> SettingsToLayout
		{
			get
			{
				// The full Settings list is built and the symbols group dropped by name; the other
				// hidden items stay in the list.
				Dictionary<string, SettingItem> dictionary = new SettingsHolder(Settings);
				dictionary.Remove("SymbolsSetting");
				return dictionary.Values.ToList<SettingItem>();
			}
		}

		/// <summary>
		/// Refreshes the matrix every 20 ticks and updates the symbol list button.
		/// </summary>
		public override void OnAsyncTimer()
		{
			base.OnAsyncTimer();
			// MainWindow is null until Initialize has run, so early ticks do nothing.
			if (MainWindow == null)
			{
				return;
			}

			// The counter advances only while refresh is not paused; ticks 1 to 19 do nothing and
			// the 20th recalculates and resets it. While paused the count is kept and resumes
			// later.
			if (!IsSettingUpMain)
			{
				TimerStart++;
				if (TimerStart == 20)
				{
					RefreshMatrix();
					TimerStart = 0;
				}
			}

			if (symbolListButton != null)
			{
				// The symbol list button is enabled when the panel has symbols or the platform has
				// any symbol lists.
				symbolListButton.Enabled = Symbols.Count > 0 || Core.Instance.SymbolListManager.Count != 0;
			}
		}

		/// <summary>
		/// Returns the data of the table for the export.
		/// </summary>
		protected override ExporterData GetExportData()
		{
			// Refresh is paused while the table view's data is read and resumed by the
			// recalculation after it.
			SuspendRefresh();
			ExporterData exportData = MainWindow.TableView.GetExportData();
			exportData.PanelName = Name;
			RefreshMatrix();
			return exportData;
		}

		/// <summary>
		/// Calculates the matrix and shows it.
		/// </summary>
		private async void RecalculateMatrix()
		{
			// A calculation starts only when both the matrix and the loader are idle and columns
			// exist; otherwise the controls stay as OnLoaderAction or ShowStart left them.
			if (MainWindow.Matrix.Status != MatrixStatus.Idle || MainWindow.Loader.Status != LoaderStatus.Idle || !MainWindow.Matrix.Columns.Any())
			{
				return;
			}

			Task calculation = MainWindow.Matrix.CalculateAsync();
			await calculation;
			// The controls disabled during loading are enabled again once the calculation has been
			// awaited.
			addSymbolsButton.Enabled = true;
			clearButton.Enabled = true;
			orderButton.Enabled = true;
			algorithmDropDown.Enabled = true;
			if (calculation.IsCompleted)
			{
				// The rendered rows come from MainWindow.TableView.
				IEnumerable<MatrixRow> rows = MainWindow.TableView.GetRows();
				ShowMatrix(rows);
			}
		}

		/// <summary>
		/// Hides the start and loading screens and draws the rows of the matrix.
		/// </summary>
		private void ShowMatrix(IEnumerable<MatrixRow> rows)
		{
			// The rows are serialized once and passed as the argument of renderMatrix, after both
			// start and loading screens are hidden.
			string rowsJson = JsonConvert.SerializeObject(rows);
			this.Window.Browser.UpdateHtml("startScreen", HtmlAction.AddClass, "hidden");
			this.Window.Browser.UpdateHtml("loadingScreen", HtmlAction.AddClass, "hidden");
			this.Window.Browser.UpdateHtml("applyEvent", HtmlAction.ExecuteScript, "renderMatrix(" + rowsJson + ");");
		}

		/// <summary>
		/// Applies the style of the header.
		/// </summary>
		private void ApplyHeaderStyle(HeaderStyle headerStyle)
		{
			// The header style goes to JSON and is passed as the argument of applyHeaderStyle.
			this.Window.Browser.UpdateHtml("applyEvent", HtmlAction.ExecuteScript, "applyHeaderStyle(" + JsonConvert.SerializeObject(headerStyle) + ");");
		}

		/// <summary>
		/// Unsubscribes from the events and stops the loading and the calculation.
		/// </summary>
		public override void Dispose()
		{
			// After the base disposal the symbol list events are unsubscribed, refresh is paused
			// so later timer ticks do not recalculate, and the loader and matrix are stopped
			// before they are cleared.
			base.Dispose();
			if (SymbolListContextMenu != null)
			{
				SymbolListContextMenu.OnReplaceToWatchlistClick -= OnReplaceToWatchlistClick;
				SymbolListContextMenu.OnAppendToWatchlistClick -= OnAppendToWatchlistClick;
			}

			SuspendRefresh();
			MainWindow.Loader.Stop();
			MainWindow.Matrix.Stop();
			MainWindow.Loader.Clear();
			MainWindow.Matrix.Clear();
		}

		/// <summary>
		/// Converts time frames, ranges and algorithms into items of a drop-down list.
		/// </summary>
		private IEnumerable<ComboItem> GetComboItems(IEnumerable<object> items)
		{
			// Each item is tested as TimeFrameItem, then RangeItem, then AlgorithmItem; an item of
			// any other type gives no combo item.
			List<ComboItem> comboItemList = new List<ComboItem>();
			foreach (object item in items)
			{
				var timeFrameItem = item as TimeFrameItem;
				if (timeFrameItem != null)
				{
					comboItemList.Add(new ComboItem(timeFrameItem.Name, (IComparable)timeFrameItem.Value));
				}
				else
				{
					RangeItem rangeItem = item as RangeItem;
					if (rangeItem != null)
					{
						comboItemList.Add(new ComboItem(rangeItem.Name, (IComparable)rangeItem.Value));
					}
					else
					{
						AlgorithmItem algorithmItem = item as AlgorithmItem;
						if (algorithmItem != null)
						{
							comboItemList.Add(new ComboItem(algorithmItem.Name, (IComparable)algorithmItem.Value));
						}
					}
				}
			}

			return comboItemList;
		}

		/// <summary>
		/// Shows the loading screen with the progress.
		/// </summary>
		private void ShowLoadingProgress(string symbol, int loaded, int total)
		{
			this.Window.Browser.UpdateHtml("startScreen", HtmlAction.AddClass, "hidden");
			this.Window.Browser.UpdateHtml("loadingScreen", HtmlAction.RemoveClass, "hidden");
			// The text shows the symbol and progress, so symbol ABC with 3 of 10 loaded reads "ABC
			// (3/10)".
			this.Window.Browser.UpdateHtml("loadingText", HtmlAction.SetText, $"{symbol} ({loaded}/{total})");
		}

		/// <summary>
		/// Shows the start screen and resets the controls.
		/// </summary>
		private void ShowStart()
		{
			// Clear and order are disabled because no columns are shown, while add and algorithm
			// stay usable.
			this.clearButton.Enabled = false;
			this.orderButton.Enabled = false;
			this.addSymbolsButton.Enabled = true;
			this.algorithmDropDown.Enabled = true;
			// The page matrix is cleared, the start screen shown and the loading screen hidden.
			this.Window.Browser.UpdateHtml("applyEvent", HtmlAction.ExecuteScript, @"clearMatrix();");
			this.Window.Browser.UpdateHtml("startScreen", HtmlAction.RemoveClass, "hidden");
			this.Window.Browser.UpdateHtml("loadingScreen", HtmlAction.AddClass, "hidden");
		}

		/// <summary>
		/// Updates the texts of the controls when the localization changes.
		/// </summary>
		public override void Localize()
		{
			base.Localize();
			// The drop-downs are localized against the plugin's folder name.
			this.rangeDropDown.Localize(PluginInfo.FolderName);
			this.algorithmDropDown.Localize(PluginInfo.FolderName);
			this.timeFrameDropDown.Localize(PluginInfo.FolderName);
			this.refreshButton.Text = loc._("Refresh", null, "CorrelationMatrix");
			this.clearButton.Text = loc._("Clear", null, "CorrelationMatrix");
			this.orderButton.Text = loc._("Order", null, "CorrelationMatrix");
			addSymbolsButton.Tooltip = loc._("Add symbols to the matrix", null, "CorrelationMatrix");
			symbolListButton.Tooltip = loc._("Symbol lists", null, "CorrelationMatrix");
			refreshButton.Tooltip = loc._("Refresh", null, "CorrelationMatrix");
			clearButton.Tooltip = loc._("Remove all symbols", null, "CorrelationMatrix");
			rangeDropDown.Tooltip = loc._("Range of the calculation", null, "CorrelationMatrix");
			algorithmDropDown.Tooltip = loc._("Correlation algorithm", null, "CorrelationMatrix");
			timeFrameDropDown.Tooltip = loc._("Time frame of the bars", null, "CorrelationMatrix");
			Window.Browser.UpdateHtml("startMessage", HtmlAction.SetText, loc._("No symbols selected", null, "CorrelationMatrix"));
			Window.Browser.UpdateHtml("loadingMessage", HtmlAction.SetText, loc._("Loading data...", null, "CorrelationMatrix"));
			Window.Browser.UpdateHtml("addSymbolsHint", HtmlAction.SetText, loc._("Click to add symbols", null, "CorrelationMatrix"));
			// The calculating message uses the same text as the loading message.
			Window.Browser.UpdateHtml("calculatingMessage", HtmlAction.SetText, loc._("Loading data...", null, "CorrelationMatrix"));
			UpdateHeaderTitle();
			base.UpdateTitle();
		}

		/// <summary>
		/// Updates the title of the matrix.
		/// </summary>
		private void UpdateHeaderTitle()
		{
			// The localized title is inserted inside single quotes in the setMatrixTitle call.
			Window.Browser.UpdateHtml("applyEvent", HtmlAction.ExecuteScript, string.Format("setMatrixTitle('{0}');", loc._("Correlation", null, "CorrelationMatrix")));
		}

		/// <summary>
		/// Returns the connections the panel depends on.
		/// </summary>
		public override ConnectionDependency GetConnectionStateDependency()
		{
			// The connection ids of all shown symbols are gathered; symbols with no dependency are
			// skipped, and Distinct removes repeats, so two symbols on one connection give one id.
			List<string> dependentConnectionsIds = new List<string>();
			foreach (Symbol symbol in Symbols)
			{
				var connectionsIds = symbol.GetConnectionStateDependency()?.DependentConnectionsIds;
				if (connectionsIds != null)
				{
					dependentConnectionsIds.AddRange(connectionsIds);
				}
			}

			return new ConnectionDependency
			{
				Behavior = ConnectionDependencyBehavior.OneConnection,
				DependentConnectionsIds = dependentConnectionsIds.Distinct<string>().ToArray<string>()
			};
		}

		/// <summary>
		/// Context menu item that opens the symbol lookup.
		/// </summary>
		private void AddSymbolsMenuItemClick(NativeMenuItem menuItem)
		{
			// The menu item reuses the button handler with this panel as sender.
			AddSymbolsButtonClick(this, new EventArgs());
		}

		/// <summary>
		/// Context menu item that removes all symbols.
		/// </summary>
		private void ClearMenuItemClick(NativeMenuItem menuItem)
		{
			ClearButtonClick(this, new EventArgs());
		}

		/// <summary>
		/// Context menu item that shows or hides the toolbar.
		/// </summary>
		private void ToggleToolbarMenuItemClick(NativeMenuItem menuItem)
		{
			// Toggling goes through the property so the page class changes too.
			IsToolbarShown = !IsToolbarShown;
		}

		/// <summary>
		/// Context menu item that opens the settings of the panel.
		/// </summary>
		private void SettingsMenuItemClick(NativeMenuItem menuItem)
		{
			// Opens the panel settings at the "General" section.
			ShowPanelSettings("General", null);
		}

		/// <summary>
		/// Removes all symbols when the user confirmed it.
		/// </summary>
		private void Confirmation(MessageBoxResult result)
		{
			// Any answer but Yes leaves everything as it is.
			if (result == MessageBoxResult.Yes)
			{
				// Symbols is cleared and refresh paused; the loader and matrix are stopped before
				// they are cleared, then the start screen is shown.
				Symbols.Clear();
				SuspendRefresh();
				MainWindow.Loader.Stop();
				MainWindow.Matrix.Stop();
				MainWindow.Matrix.Clear();
				MainWindow.Loader.Clear();
				ShowStart();
			}
		}

		/// <summary>
		/// Opens the Symbols lookup next to the panel.
		/// </summary>
		private bool OpenSymbolsLookup()
		{
			// The lookup opens with multiple selection, empty search text and OnSymbolClick as
			// callback, placed 5 right and 55 down from the panel's top left, so bounds at (100,
			// 200) give (105, 255).
			Rectangle bounds = Window.Bounds;
			Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
			{
				Name = "Symbols",
				Parameters = new PluginParameters().Add("Callback", new Action<IList<Symbol>>(OnSymbolClick)).Add("type", NativeWindowDefaultPositionType.Center).Add("Location", new Point(bounds.Left + 5, bounds.Top + 55)).Add("SearchText", string.Empty).Add("SelectionMode", SelectionMode.Multiple)
			});
			return true;
		}

		/// <summary>
		/// Callback of the Symbols lookup: loads the selected symbols.
		/// </summary>
		private async void OnSymbolClick(IList<Symbol> list)
		{
			// The selected list goes to LoadSymbols, which does nothing when it is null.
			await LoadSymbols(list);
		}
	}
}
