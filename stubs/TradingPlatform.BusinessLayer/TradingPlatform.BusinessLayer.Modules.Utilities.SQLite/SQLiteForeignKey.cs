// Stand-in for the trading platform's API: a foreign key clause of a table that a local storage creates.
namespace TradingPlatform.BusinessLayer.Modules.Utilities.SQLite
{
    public partial class SQLiteForeignKey
    {
        public SQLiteForeignKey(string column, string referencedTable, string referencedColumn, string onUpdate, string onDelete)
        {
            this.Column = column;
            this.ReferencedTable = referencedTable;
            this.ReferencedColumn = referencedColumn;
            this.OnUpdate = onUpdate;
            this.OnDelete = onDelete;
        }

        public string Column { get; }
        public string ReferencedTable { get; }
        public string ReferencedColumn { get; }
        public string OnUpdate { get; }
        public string OnDelete { get; }

        public override string ToString() =>
            $"FOREIGN KEY (\"{this.Column}\") REFERENCES \"{this.ReferencedTable}\" (\"{this.ReferencedColumn}\") ON UPDATE {this.OnUpdate} ON DELETE {this.OnDelete}";
    }
}
