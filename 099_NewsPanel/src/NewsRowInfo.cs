/*
 * Adapts one news article to a table row. All rows share a fixed set of five columns, and
 * GetCellValue returns, for each column, a raw value for sorting alongside display text. While
 * symbols are still pending for the article, the row shows a load prompt until LoadSymbols fetches
 * them once and refreshes the row.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace NewsPanel;

internal sealed class NewsRowInfo : TableItem
{
    private readonly TradingPlatform.BusinessLayer.NewsArticle _model;
    private bool _loadSymbol;

    /// <summary>
    /// Static, so every row shares one list; the numbers are column widths and the comparing type
    /// sets how each column sorts, such as Time by date.
    /// </summary>
    private static readonly List<TableColumnDefinition> _columnDefinition = new List<TableColumnDefinition>()
        {
            new TableColumnDefinition(loc.key(Strings.Time), TableComparingType.Date, 25),
            new TableColumnDefinition(loc.key(Strings.Feed), TableComparingType.String, 17),
            new TableColumnDefinition(loc.key(Strings.Category), TableComparingType.String, 17),
            new TableColumnDefinition(loc.key(Strings.Symbols), TableComparingType.String, 17),
            new TableColumnDefinition(loc.key(Strings.Headline), TableComparingType.String, 50)
        };

    public override List<TableColumnDefinition> ColumnsDefinition => _columnDefinition;

    public override Symbol CurrentSymbol
    {
        get
        {
            // The first of the article's symbols, or null when it has none; assignments are
            // ignored.
            return _model.Symbols?.FirstOrDefault();
        }

        set
        {

        }
    }
        


    public string ConnectionId => _model.ConnectionId;

    /// <summary>
    /// Leaves _model null; LoadSymbols returns at once for such a row.
    /// </summary>
    public NewsRowInfo()
    {

    }

    public NewsRowInfo(TradingPlatform.BusinessLayer.NewsArticle data)
    {
        _model = data;
        DataObject = _model;
        // Captured once from the article; true when some of its symbol ids were not found among
        // the loaded symbols.
        _loadSymbol = _model.NeedToLoadSymbols;
    }

    public override (object, string) GetCellValue(int columnIndex, bool RequireFormattedValue = true)
    {
        string text = null;
        object plainVlaue = null;

        switch (columnIndex)
        {
            // Time
            case 0:
                // The raw UTC date is kept for sorting, while the text shows it converted to the
                // selected time zone.
                plainVlaue = _model.CreationDate;
                text = Core.Instance.TimeUtils.GetFormatedDateTime(Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(_model.CreationDate));
                break;

            // Feed
            case 1:
                plainVlaue = _model.Connection.Name;
                text = _model.Connection.Name;
                break;

            // Category
            case 2:
                plainVlaue = _model.Category;
                text = _model.Category;
                break;

            // Symbol
            case 3:
                // Example: with symbols A and B and nothing pending, the text is A and B joined by
                // Strings.Semicolon. While loading is pending, the text is Strings.Load whether or
                // not some symbols are already known.
                if (_model.Symbols != null && _model.Symbols.Any())
                {
                    plainVlaue = _model.Symbols;
                    text = _loadSymbol ? Strings.Load : string.Join(Strings.Semicolon, _model.Symbols.Select(x => x.Name));
                }
                else if (_loadSymbol)
                {
                    text = Strings.Load;
                }
                break;

            // Headline
            case 4:
                plainVlaue = _model.Title;
                text = _model.Title;
                break;

        }

        // A column left with only a raw value gets that value's ToString as text; an index outside
        // 0 to 4 returns two nulls.
        if (RequireFormattedValue && text == null && plainVlaue != null)
            text = plainVlaue.ToString();

        return (plainVlaue, text);
    }

    internal void LoadSymbols()
    {
        if (_model == null)
            return;

        if (!_loadSymbol)
            return;

        try
        {
            _model.LoadSymbols();
        }
        catch (Exception e)
        {
            Core.Instance.Loggers.Log(e);
        }
        finally
        {
            // Cleared even when loading fails, so a row tries at most once.
            _loadSymbol = false;
        }

        // Runs after each load attempt on a row with pending symbols, so the symbol column redraws
        // without the load prompt.
        OnUpdate();
    }
}
