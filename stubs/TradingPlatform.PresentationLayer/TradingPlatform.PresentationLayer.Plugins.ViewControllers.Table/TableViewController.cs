// Stand-in for the trading platform's API: an html table of a plug-in's view. Its rows are its headers, then its child
// items; its columns the rows' titles (AddColumn), then its items. Each cell shows what the cell data provider gives
// for its row and column: a text, or a view controller made for the cell and bound to the cell's context. The cells
// are made again when the items or child items change.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.Table.Abstractions;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.Table.Models;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers.Table
{
    public partial class TableViewController : ViewController
    {
        private readonly ITableCellDataProvider cellDataProvider;
        private readonly List<ITableDataObject> headers = new List<ITableDataObject>();
        private readonly Dictionary<(ITableDataObject, ITableDataObject), object> cells = new Dictionary<(ITableDataObject, ITableDataObject), object>();
        private ObservableCollection<ITableDataObject> items;
        private ObservableCollection<ITableDataObject> childItems;
        private bool hasTitleColumn;

        public TableViewController(IHtmlBindable bindedObject, string elementId, ITableCellDataProvider cellDataProvider)
            : base(bindedObject, elementId)
        {
            this.cellDataProvider = cellDataProvider;
        }

        public ObservableCollection<ITableDataObject> Items
        {
            get => this.items;
            set => this.SetItems(ref this.items, value);
        }

        public ObservableCollection<ITableDataObject> ChildItems
        {
            get => this.childItems;
            set => this.SetItems(ref this.childItems, value);
        }

        public IEnumerable<ITableDataObject> Rows => this.headers.Concat(this.childItems ?? Enumerable.Empty<ITableDataObject>());

        public IEnumerable<ITableDataObject> Columns => (this.hasTitleColumn ? new ITableDataObject[] { null } : Enumerable.Empty<ITableDataObject>()).Concat(this.items ?? Enumerable.Empty<ITableDataObject>());

        /// <summary>Adds the column of the rows' titles.</summary>
        public void AddColumn()
        {
            this.hasTitleColumn = true;
            this.Refresh();
        }

        public void AddHeader(ITableDataObject header)
        {
            this.headers.Add(header);
            this.Refresh();
        }

        /// <summary>What the cell of the row and the column shows: its text or its view controller.</summary>
        public object GetCell(ITableDataObject row, ITableDataObject column) => this.cells.TryGetValue((row, column), out object cell) ? cell : null;

        private void SetItems(ref ObservableCollection<ITableDataObject> field, ObservableCollection<ITableDataObject> value)
        {
            if (field != null)
                field.CollectionChanged -= this.OnItemsChanged;
            field = value;
            if (field != null)
                field.CollectionChanged += this.OnItemsChanged;
            this.Refresh();
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => this.Refresh();

        private void Refresh()
        {
            this.ClearCells();
            var rows = this.Rows.ToList();
            var columns = this.Columns.ToList();
            for (int r = 0; r < rows.Count; r++)
            {
                for (int c = 0; c < columns.Count; c++)
                {
                    string id = $"{this.ElementId}_{r}_{c}";
                    object data = this.cellDataProvider?.GetCellData(rows[r], columns[c]);
                    if (data is ViewControllerTableCellData cellData)
                    {
                        var controller = cellData.CreateViewControllerFunc(this.BindedObject, id);
                        controller.Initialize();
                        controller.Populate();
                        controller.BindingContext = cellData.BindingContext;
                        data = controller;
                    }
                    else
                        this.BindedObject.UpdateHtml(id, HtmlAction.SetInnerHtml, data?.ToString());
                    if (data != null)
                        this.cells[(rows[r], columns[c])] = data;
                }
            }
        }

        private void ClearCells()
        {
            foreach (var controller in this.cells.Values.OfType<ViewController>())
                controller.Dispose();
            this.cells.Clear();
        }

        public override void Dispose()
        {
            this.ClearCells();
            base.Dispose();
        }
    }
}
