using System.Collections.ObjectModel;
using System.Linq;
using LocalCopyTradingPanel.CopyTrading;

namespace LocalCopyTradingPanel;

/// <summary>
/// The copy bots of all panels. A bot starts (Initialize) when it is added and is disposed when it is removed or
/// replaced; Set puts an edited bot back in place of the one with its id, or adds it.
/// </summary>
internal class LocalCopyTradingBotRepository : ObservableCollection<LocalCopyTradingBot>
{
    public static LocalCopyTradingBotRepository Instance { get; } = new();

    public void Set(LocalCopyTradingBot bot)
    {
        if (this.Contains(bot))
            return;
        LocalCopyTradingBot current = this.FirstOrDefault(e => e.UniqueId == bot.UniqueId);
        if (current == null)
            this.Add(bot);
        else
            this[this.IndexOf(current)] = bot;
    }

    protected override void InsertItem(int index, LocalCopyTradingBot item)
    {
        item.Initialize();
        base.InsertItem(index, item);
    }

    protected override void SetItem(int index, LocalCopyTradingBot item)
    {
        LocalCopyTradingBot old = this[index];
        item.Initialize();
        base.SetItem(index, item);
        old.Dispose();
    }

    protected override void RemoveItem(int index)
    {
        LocalCopyTradingBot old = this[index];
        base.RemoveItem(index);
        old.Dispose();
    }
}
