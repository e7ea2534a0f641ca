// Stand-in for the trading platform's API: an action that an alert runs, with its settings (whether it is on), and the
// look-ups the table alert actions share (the symbol, account, orders and positions that an alert's item stands for).
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public abstract partial class ActionBase : ICustomizable, System.IDisposable
    {
        public const string EnabledSettingName = "Enabled";

        protected ActionBase(AlertBase alert)
        {
            this.Alert = alert;
        }

        protected ActionBase(ActionBase origin, AlertBase alert)
            : this(alert)
        {
            this.Enabled = origin.Enabled;
        }

        public AlertBase Alert { get; }

        public bool Enabled { get; set; } = true;

        public virtual IList<SettingItem> Settings
        {
            get => new List<SettingItem> { new SettingItemBoolean(EnabledSettingName, this.Enabled) };
            set
            {
                if (value.TryGetValue(EnabledSettingName, out bool enabled))
                    this.Enabled = enabled;
            }
        }

        public static IList<SettingItem> DefaultSettings => new List<SettingItem> { new SettingItemBoolean(EnabledSettingName, true) };

        public abstract object Clone(AlertBase alert);

        /// <summary>Runs the action for the alert's item (a row's item: a symbol, account, order or position).</summary>
        public abstract void Run(object obj);

        public virtual void Dispose()
        {
        }

        protected static Symbol SymbolOf(object obj) => obj switch
        {
            Symbol symbol => symbol,
            ICurrentSymbol current => current.CurrentSymbol,
            Order order => order.Symbol,
            Position position => position.Symbol,
            _ => null,
        };

        protected static Account AccountOf(object obj) => obj switch
        {
            Account account => account,
            ICurrentAccount current => current.CurrentAccount,
            Order order => order.Account,
            Position position => position.Account,
            _ => Core.Instance.Accounts.FirstOrDefault(a => a.ConnectionId == SymbolOf(obj)?.ConnectionId),
        };

        protected static IEnumerable<Order> OrdersOf(object obj)
        {
            var symbol = SymbolOf(obj);
            return symbol == null ? Enumerable.Empty<Order>() : Core.Instance.Orders.Where(o => o.Symbol == symbol);
        }

        protected static IEnumerable<Position> PositionsOf(object obj)
        {
            var symbol = SymbolOf(obj);
            return symbol == null ? Enumerable.Empty<Position>() : Core.Instance.Positions.Where(p => p.Symbol == symbol);
        }

        /// <summary>Tells the user (the stand-in has no message box, mail or messenger: it writes to the platform's log).</summary>
        protected void Notify(string channel, string text) =>
            Core.Instance.Loggers.Log($"{channel} [{this.Alert?.Name}]: {text}", LoggingLevel.System);
    }
}
