// Stand-in for the 103 connection's server: the data file that a run gives it.
using System.Text.Json;

namespace SyteNoServer
{
    /// <summary>Users, accounts and contracts (with their minute bars and the quotes that the server plays in turn).</summary>
    public class MarketData
    {
        public List<UserData> Users { get; set; } = new();
        public List<AccountData> Accounts { get; set; } = new();
        public List<ContractData> Contracts { get; set; } = new();

        /// <summary>The length of the contracts' bars in seconds (history is served in that period or longer ones).</summary>
        public int BarSeconds { get; set; } = 60;

        /// <summary>Milliseconds between two quotes played; 0 plays none (quotes are then set by the caller).</summary>
        public int QuoteIntervalMs { get; set; } = 1000;

        public static MarketData Load(string path) =>
            JsonSerializer.Deserialize<MarketData>(File.ReadAllText(path), new JsonSerializerOptions(JsonSerializerDefaults.Web));
    }

    public class UserData
    {
        public string UserName { get; set; }
        public string Password { get; set; }
    }

    public class AccountData
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public double Balance { get; set; }
        public bool CanTrade { get; set; } = true;

        /// <summary>The account's automatic brackets: a stop loss and a take profit this many ticks from each fill that opens.</summary>
        public int? StopLossTicks { get; set; }
        public int? TakeProfitTicks { get; set; }
        public bool IsVisible { get; set; } = true;
    }

    public class ContractData
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public double TickSize { get; set; }
        public double TickValue { get; set; }

        /// <summary>Bars of BarSeconds (t = start time, o, h, l, c, v), oldest first.</summary>
        public List<BarData> Bars { get; set; } = new();

        /// <summary>Quotes played in turn, from the first, over and over.</summary>
        public List<QuoteData> Quotes { get; set; } = new();
    }

    public class BarData
    {
        public DateTime T { get; set; }
        public double O { get; set; }
        public double H { get; set; }
        public double L { get; set; }
        public double C { get; set; }
        public int V { get; set; }
    }

    public class QuoteData
    {
        public double Bid { get; set; }
        public double Ask { get; set; }
        public double BidSize { get; set; } = 1;
        public double AskSize { get; set; } = 1;

        /// <summary>A trade print at this quote (price and size), if any.</summary>
        public double? Last { get; set; }
        public double LastSize { get; set; } = 1;

        /// <summary>The day's change (in price, and as a fraction of the previous close) and volume, if the data gives them.</summary>
        public double? Change { get; set; }
        public double? ChangePercent { get; set; }
        public double? Volume { get; set; }
    }
}
