/*
 * Drives a dialog that rolls futures symbols used by the open workspace plugins over to other
 * contracts of the same root and contract type. The view model exposes bindable settings, a
 * connection selection and three commands, and keeps an error text current on every property
 * change. Rollover gathers eligible symbols from every plugin that implements IAbleToRollover and
 * asks one of two nested strategies for an old-to-new symbol map. It then sends each plugin only
 * its own entries of that map. Progress is written as a percentage string while the work runs, and
 * Cancel signals the shared token source the strategy and plugins receive.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using BindableAttribute = TradingPlatform.BusinessLayer.DataBinding.BindableAttribute;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using FuturesRolloverScreen.Enums;
using Localization;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Commands;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers;

namespace FuturesRolloverScreen
{
    /// <summary>
    /// Its bindable members are private and are reached by the binding names in their attributes,
    /// so renaming a property leaves the view working while changing an attribute string does not.
    /// </summary>
    class FuturesRolloverViewModel : BindableEntity
    {
        // Configuration
        [Bindable("connections")]
        #pragma warning disable 169
        private Connection[] Connections
        #pragma warning restore 169
        {
            get { return connections; }
            set { SetValue(ref connections, value); }
        }
        /// <summary>
        /// Holds the currently connected connections; it is an empty array from construction until
        /// Initialize or a connection state change fills it.
        /// </summary>
        private Connection[] connections;

        [Bindable("selectedConnections")]
        #pragma warning disable 169
        private ObservableCollection<Connection> SelectedConnections
        #pragma warning restore 169
        {
            get { return selectedConnections; }
            set { SetValue(ref selectedConnections, value); }
        }
        /// <summary>
        /// Stays null until Initialize runs; eligibility and error checks use null-conditional
        /// access, so null reads as "no filter" there and as "nothing selected" in the error text.
        /// </summary>
        private ObservableCollection<Connection> selectedConnections;

        [Bindable("rolloverMethod")]
        #pragma warning disable 169
        private RolloverMethodType RolloverMethod
        #pragma warning restore 169
        {
            get { return rolloverMethod; }
            set { SetValue(ref rolloverMethod, value); }
        }
        /// <summary>
        /// Chooses both the eligibility rule and the strategy: a value other than the enum's
        /// default value selects the expiration strategy, and the default value selects the volume
        /// strategy.
        /// </summary>
        private RolloverMethodType rolloverMethod;

        [Bindable("daysTillExpiration")]
        #pragma warning disable 169
        private int DaysTillExpiration
        #pragma warning restore 169
        {
            get { return daysTillExpiration; }
            set { SetValue(ref daysTillExpiration, value); }
        }
        /// <summary>
        /// Used only by the NearExpiration rule, as a whole-day threshold compared with the
        /// fractional days left.
        /// </summary>
        private int daysTillExpiration;

        [Bindable("direction")]
        #pragma warning disable 169
        private RolloverDirection Direction
        #pragma warning restore 169
        {
            get { return direction; }
            set { SetValue(ref direction, value); }
        }
        /// <summary>
        /// The default value moves to the next later contract; any other value moves to the nearest
        /// earlier one.
        /// </summary>
        private RolloverDirection direction;
        
        [Bindable("drawingsPriceAdjustment")]
        #pragma warning disable 169
        private RolloverPriceAdjustment DrawingsPriceAdjustment
        #pragma warning restore 169
        {
            get { return drawingsPriceAdjustment; }
            set { SetValue(ref drawingsPriceAdjustment, value); }
        }
        private RolloverPriceAdjustment drawingsPriceAdjustment;

        [Bindable("drawingsPriceAdjustmentOffset")]
        #pragma warning disable 169
        private int DrawingsPriceAdjustmentOffset
        #pragma warning restore 169
        {
            get { return drawingsPriceAdjustmentOffset; }
            set { SetValue(ref drawingsPriceAdjustmentOffset, value); }
        }
        /// <summary>
        /// Passed to the plugins only when the adjustment mode is Custom; in any other mode they
        /// receive 0.
        /// </summary>
        private int drawingsPriceAdjustmentOffset;

        [Bindable("error")]
        #pragma warning disable 169
        private string ErrorText
        #pragma warning restore 169
        {
            get { return errorText; }
            set { SetValue(ref errorText, value); }
        }
        /// <summary>
        /// Null when the configuration is usable, otherwise a message naming the first problem
        /// found.
        /// </summary>
        private string errorText;

        [Bindable("progress")]
        #pragma warning disable 169
        private string Progress
        #pragma warning restore 169
        {
            get { return progress; }
            set { SetValue(ref progress, value); }
        }
        /// <summary>
        /// A percentage string such as "45%" while a rollover runs, and null once it has finished.
        /// </summary>
        private string progress;
        
        [Bindable("isAllConnectionsSelected")]
        #pragma warning disable 169
        private bool IsAllConnectionsSelected
        #pragma warning restore 169
        {
            get { return isAllConnectionsSelected; }
            set { SetValue(ref isAllConnectionsSelected, value); }
        }
        /// <summary>
        /// Tracks whether the "all connections" menu entry is checked, so that reconnects can
        /// rebuild the full selection.
        /// </summary>
        private bool isAllConnectionsSelected;

        // Commands
        [Bindable("selectConnectionCommand")]
        #pragma warning disable 169
        private ICommand SelectConnectionCommand
        #pragma warning restore 169
        {
            get { return selectConnectionCommand; }
            set { SetValue(ref selectConnectionCommand, value); }
        }
        private ICommand selectConnectionCommand;

        /// <summary>
        /// Exposed to the view under the binding name "command".
        /// </summary>
        [Bindable("command")]
        #pragma warning disable 169
        private ICommand RolloverCommand
        #pragma warning restore 169
        {
            get { return rolloverCommand; }
            set { SetValue(ref rolloverCommand, value); }
        }
        private ICommand rolloverCommand;

        [Bindable("cancelCommand")]
        #pragma warning disable 169
        private ICommand CancelCommand
        #pragma warning restore 169
        {
            get { return cancelCommand; }
            set { SetValue(ref cancelCommand, value); }
        }
        private ICommand cancelCommand;

        /// <summary>
        /// Invoked by Cancel with the command parameter to close the hosting window.
        /// </summary>
        private readonly Action<object> closeAction;
        /// <summary>
        /// Exists only while Rollover runs; it is created at the start of a run and set to null in
        /// its finally block.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;

        /// <summary>
        /// The handlers are attached last, so the assignments made in the constructor do not yet
        /// trigger an error-text refresh.
        /// </summary>
        public FuturesRolloverViewModel(Action<object> closeAction)
        {
            this.closeAction = closeAction;

            SelectConnectionCommand = new BindingCommand(SelectConnection);
            RolloverCommand = new BindingCommand(Rollover);
            CancelCommand = new BindingCommand(Cancel);

            // An empty array rather than null makes GetErrorText report "no connections" until
            // real data arrives.
            Connections = Array.Empty<Connection>();

            // Every later property assignment, including those in Initialize, recomputes the error
            // text.
            PropertyChanged += HandlePropertyChanged;
            Core.Instance.Connections.ConnectionStateChanged += HandleConnectionStateChanged;
        }

        /// <summary>
        /// Must run after construction to load the connected list and the default settings:
        /// MostActive, 3 days, forward direction and enabled adjustment with a zero offset.
        /// </summary>
        public void Initialize()
        {
            // Configuration
            Connections = Core.Instance.Connections.Connected;
            SelectedConnections = new ObservableCollection<Connection>();
            RolloverMethod = RolloverMethodType.MostActive;
            DaysTillExpiration = 3;
            Direction = RolloverDirection.Forward;
            DrawingsPriceAdjustment = RolloverPriceAdjustment.Enabled;
            DrawingsPriceAdjustmentOffset = 0;
            
            // Initialize
            UpdateErrorText();
        }
        
        /// <summary>
        /// Handles the connection menu, where the item with a null Tag stands for "all connections"
        /// and any other item carries one Connection.
        /// </summary>
        private void SelectConnection(object parameter)
        {
            if (parameter is not NativeMenuItem menuItem)
            {
                return;
            }

            // Checking the "all" item copies every current connection; unchecking it clears the
            // selection. Both replace the collection, so the error text refreshes through
            // PropertyChanged.
            if (menuItem.Tag == null)
            {
                if (menuItem.Checked)
                {
                    SelectedConnections = new ObservableCollection<Connection>(Connections);
                    IsAllConnectionsSelected = true;
                }
                else
                {
                    SelectedConnections = new ObservableCollection<Connection>();
                    IsAllConnectionsSelected = false;
                }
                
                return;
            }
            
            if (menuItem.Tag is not Connection connection)
            {
                return;
            }

            // Checking a single item adds it but leaves the all-selected flag unchanged;
            // unchecking one removes it and clears the flag, so the next reconnect does not
            // reselect everything.
            switch (menuItem.Checked)
            {
                case true:
                    // Adding or removing in place raises no PropertyChanged for
                    // SelectedConnections, so the error text is refreshed here.
                    SelectedConnections.Add(connection);
                    break;
                case false:
                    SelectedConnections.Remove(connection);
                    IsAllConnectionsSelected = false;
                    break;
            }
            UpdateErrorText();
        }

        /// <summary>
        /// Runs synchronously in three phases: collect symbols per plugin, build the replacement
        /// map, then apply it per plugin. Every exit, including cancellation and exceptions,
        /// reaches the finally block that shows the message.
        /// </summary>
        private void Rollover(object parameter)
        {
            var message = loc._(StringTable.RolloverResultTitle(), null, StringTable.LocalizationGroup());
            
            try
            {
                // Formats the number 0 as "0%", so the progress display appears before any work is
                // done.
                Progress = $"{0:0%}";

                cancellationTokenSource = new CancellationTokenSource();
                
                // Takes the plugins of all workspaces, not only the active one.
                var plugins = Application.Instance.Workspaces
                    .SelectMany(workspace => workspace.Plugins)
                    .ToArray();

                // With no plugins the run returns early; the finally block still shows the title
                // together with the no-plugins text.
                if (!plugins.Any())
                {
                    message += $"{StringTable.NoPluginsSeparator()}{loc._(StringTable.NoPluginsMessage(), null, StringTable.LocalizationGroup())}";
                    return;
                }

                // 1st: collect all the symbols
                var allSymbols = new HashSet<Symbol>();

                // Only plugins with at least one eligible symbol get an entry, and all of them
                // implement IAbleToRollover, which is what makes the cast in the third phase
                // valid.
                var pluginSymbols = new Dictionary<IPlugin, HashSet<Symbol>>();
                
                foreach (var plugin in plugins)
                {
                    // A cancelled run returns here, and the message then holds only the title.
                    if (cancellationTokenSource.IsCancellationRequested)
                    {
                        return;
                    }

                    // A plugin that does not implement IAbleToRollover has no symbols to roll and
                    // is skipped like one without eligible symbols.
                    var usedSymbols = (plugin as IAbleToRollover)?.GetUsedSymbols()?
                        .Where(IsSymbolEligible).ToArray();

                    if (usedSymbols == null || !usedSymbols.Any())
                    {
                        continue;
                    }

                    foreach (var symbol in usedSymbols)
                    {
                        if (cancellationTokenSource.IsCancellationRequested)
                        {
                            return;
                        }

                        // The same symbol used by several plugins lands once in allSymbols, so the
                        // strategy resolves each contract a single time.
                        allSymbols.Add(symbol);

                        if (!pluginSymbols.TryGetValue(plugin, out var pluginSet))
                        {
                            pluginSymbols.Add(plugin, pluginSet = new HashSet<Symbol>());
                        }

                        pluginSet.Add(symbol);
                    }
                }

                // 2nd: prepare a map with symbols that should be replaced
                var symbolsMap = (RolloverMethod != default
                        ? new ExpirationRolloverStrategy(this) as RolloverStrategy
                        : new VolumeRolloverStrategy(this))
                    .BuildSymbolsMap(allSymbols, cancellationTokenSource.Token);

                // The strategies return null when cancelled, which ends the run before any plugin
                // is changed.
                if (symbolsMap == null)
                {
                    return;
                }

                // 3rd: process roll-over for all plugins
                foreach (var (plugin, symbols) in pluginSymbols)
                {
                    if (cancellationTokenSource.IsCancellationRequested)
                    {
                        return;
                    }

                    // Builds the part of the shared map that concerns this plugin; symbols the
                    // strategy left unmapped are skipped.
                    var pluginMap = new Dictionary<Symbol, Symbol>();

                    foreach (var symbol in symbols)
                    {
                        if (symbolsMap.TryGetValue(symbol, out var replacement))
                        {
                            pluginMap.Add(symbol, replacement);
                        }
                    }

                    // Plugins whose symbols all stay unchanged receive no Rollover call at all.
                    if (!pluginMap.Any())
                    {
                        continue;
                    }

                    ((IAbleToRollover) plugin).Rollover(new RolloverParameters
                    {
                        SymbolsMap = pluginMap,
                        
                        PriceAdjustment = DrawingsPriceAdjustment,
                        
                        CustomPriceAdjustmentValue = DrawingsPriceAdjustment == RolloverPriceAdjustment.Custom 
                            ? DrawingsPriceAdjustmentOffset
                            : 0
                    }, cancellationTokenSource.Token);
                }

                // The count reported is the size of the shared map, so a symbol rolled in several
                // plugins counts once.
                message += $"{StringTable.ResultSeparator()}{symbolsMap.Count}\x0020{loc._(StringTable.SymbolsRolledMessage(), null, StringTable.LocalizationGroup())}";
            }
            catch (Exception ex)
            {
                // Any exception, including cancellation thrown from the quote wait, is logged and
                // its message chain is appended to the result text.
                Core.Instance.Loggers.Log(ex, StringTable.LoggerName(), LoggingLevel.Error);
                message += $"{StringTable.ResultSeparator()}{ex.GetMessageRecursive()}";
            }
            finally
            {
                // Clearing the progress and the token source here means Cancel after completion
                // only closes the window.
                Progress = null;
                
                cancellationTokenSource = null;
                
                // The resulting message is shown centred on the parent window and also logged at
                // Info level.
                if (!string.IsNullOrEmpty(message))
                {
                    Application.Instance.Notifications.ShowMessageBox(new MessageBoxParameters
                    {
                        Message = message,
                        Buttons = MessageBoxButton.OK,
                        AllowShowNextTime = false,
                        WindowDefaultPositionType = NativeWindowDefaultPositionType.CenterParent
                    });

                    Core.Instance.Loggers.Log(message, LoggingLevel.Info);
                }
            }
        }

        /// <summary>
        /// Signals any running rollover before closing; outside a run the token source is null and
        /// only the close action runs.
        /// </summary>
        private void Cancel(object parameter)
        {
            cancellationTokenSource?.Cancel();
            closeAction?.Invoke(parameter);
        }

        private void UpdateErrorText()
        {
            ErrorText = GetErrorText();
        }
        
        /// <summary>
        /// Checks connections before the selection, so a missing connection list hides the "none
        /// selected" message.
        /// </summary>
        private string GetErrorText()
        {
            if (Connections?.Any() != true)
            {
                return StringTable.NoConnectionsError();
            }

            if (SelectedConnections?.Any() != true)
            {
                return StringTable.NoSelectedConnectionsError();
            }

            return null;
        }

        /// <summary>
        /// Reacts to every property change, including Progress and ErrorText itself.
        /// </summary>
        private void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateErrorText();
        }

        /// <summary>
        /// The connected list is reloaded on any state change.
        /// </summary>
        private void HandleConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            Connections = Core.Instance.Connections.Connected;

            // While "all" is checked the selection is replaced by the full new list, which also
            // drops disconnected ones.
            if (IsAllConnectionsSelected)
            {
                SelectedConnections = new ObservableCollection<Connection>(Connections);
                return;
            }

            // Otherwise only a disconnect changes the selection, and only when the sender is a
            // Connection.
            if (e.NewState != ConnectionState.Disconnected)
            {
                return;
            }

            if (sender is not Connection connection)
            {
                return;
            }

            SelectedConnections.Remove(connection);
        }
        
        /// <summary>
        /// A symbol must allow rollover, belong to a selected connection and match the method's
        /// time rule.
        /// </summary>
        private bool IsSymbolEligible(Symbol symbol)
        {
            if (!symbol.IsAllowedForRollover())
            {
                return false;
            }

            // An empty selection makes All return true, so every symbol is excluded; a null
            // selection yields null, so the connection filter is skipped.
            if (SelectedConnections?.All(connection => connection.Id != symbol.ConnectionId) == true)
            {
                return false;
            }

            // Example: with 3 days and 2.5 days left, NearExpiration includes the symbol. A symbol
            // already past expiration gives a negative value and is included too.
            return RolloverMethod switch
            {
                RolloverMethodType.Expired => symbol.ExpirationDate < Core.Instance.TimeUtils.DateTimeUtcNow,
                RolloverMethodType.NearExpiration => (symbol.ExpirationDate - Core.Instance.TimeUtils.DateTimeUtcNow).TotalDays <= DaysTillExpiration,
                RolloverMethodType.AllContracts => true,
                RolloverMethodType.MostActive => true,
                _ => false
            };
        }

        /// <summary>
        /// Strategies read the owner's settings and write its Progress while they work.
        /// </summary>
        private abstract class RolloverStrategy
        {
            private protected readonly FuturesRolloverViewModel owner;

            protected RolloverStrategy(FuturesRolloverViewModel owner)
            {
                this.owner = owner;
            }

            /// <summary>
            /// Returns a map from each rolled symbol to its replacement, or null when the token was
            /// cancelled during the build.
            /// </summary>
            public abstract IDictionary<Symbol, Symbol> BuildSymbolsMap(ICollection<Symbol> symbols, CancellationToken token);
        }
        
        /// <summary>
        /// Picks for each symbol a neighbouring contract by expiration date.
        /// </summary>
        private class ExpirationRolloverStrategy : RolloverStrategy
        {
            public ExpirationRolloverStrategy(FuturesRolloverViewModel owner) : base(owner) { }

            public override IDictionary<Symbol, Symbol> BuildSymbolsMap(ICollection<Symbol> symbols, CancellationToken token)
            {
                var map = new Dictionary<Symbol, Symbol>();
                // A double, so that dividing it by the count gives a fraction rather than an
                // integer result.
                double processed = 0;

                foreach (var symbol in symbols)
                {
                    try
                    {
                        var contracts = Core.Instance.GetFutureContracts(new GetFutureContractsRequestParameters
                        {
                            ConnectionId = symbol.ConnectionId,
                            ExchangeId = symbol.ExchangeId,
                            UnderlierId = symbol.UnderlierId,
                            Root = symbol.Root,

                            CancellationToken = token
                        })?.Where(contract => contract.FutureContractType == symbol.FutureContractType).OrderBy(contract => contract.ExpirationDate).ToArray();

                        // Checked after the request so a cancelled lookup ends the whole build
                        // with null instead of a partial map.
                        if (token.IsCancellationRequested)
                        {
                            return null;
                        }
                        
                        // Symbols with no contracts of their own contract type are left out of the
                        // map.
                        if (contracts == null || !contracts.Any())
                        {
                            continue;
                        }

                        // Example: contracts expiring Mar, Jun and Sep with the current one at Jun
                        // give Sep in the default direction and Mar otherwise.
                        var target = SelectContract(symbol, contracts);
                        
                        if (target == null)
                        {
                            continue;
                        }

                        // The chosen contract is fetched again as a full symbol on its own
                        // connection, and that result is what the plugins receive.
                        target = Core.Instance.GetSymbol(new GetSymbolRequestParameters
                        {
                            SymbolId = target.Id,
                            
                            CancellationToken = token
                        }, target.ConnectionId);
                        
                        // Keys come from a set, so Add never meets a duplicate key.
                        map.Add(symbol, target);
                    }
                    finally
                    {
                        // Runs in finally, so skipped symbols also advance the progress. Example:
                        // 3 symbols give 33%, 67% and 100%.
                        owner.Progress = $"{(processed += 1)/symbols.Count:0%}";
                    }
                }

                return map;
            }

            private Symbol SelectContract(Symbol current, Symbol[] contracts)
            {
                // The contracts are sorted by ascending expiration, so FirstOrDefault finds the
                // nearest later contract and LastOrDefault the nearest earlier one. Null means
                // there is no neighbour in that direction.
                return owner.Direction != default
                    ? contracts.LastOrDefault(contract => contract.ExpirationDate < current.ExpirationDate)
                    : contracts.FirstOrDefault(contract => contract.ExpirationDate > current.ExpirationDate);
            }
        }
        
        /// <summary>
        /// Replaces a symbol with the sibling contract that shows the highest volume after a fixed
        /// wait.
        /// </summary>
        private class VolumeRolloverStrategy : RolloverStrategy
        {
            /// <summary>
            /// The total wait in milliseconds, split into ten steps of 1000 ms.
            /// </summary>
            private const int VolumeWaitTime = 10000;
            
            public VolumeRolloverStrategy(FuturesRolloverViewModel owner) : base(owner) { }

            /// <summary>
            /// The first half of the progress covers the contract lookups, and the second half
            /// covers the wait.
            /// </summary>
            public override IDictionary<Symbol, Symbol> BuildSymbolsMap(ICollection<Symbol> symbols, CancellationToken token)
            {
                var allContracts = new HashSet<Symbol>();
                var contractsBySymbol = new Dictionary<Symbol, List<Symbol>>();
                
                int processed = 0;

                foreach (var symbol in symbols)
                {
                    try
                    {
                        var contracts = Core.Instance.GetFutureContracts(new GetFutureContractsRequestParameters
                        {
                            ConnectionId = symbol.ConnectionId,
                            ExchangeId = symbol.ExchangeId,
                            UnderlierId = symbol.UnderlierId,
                            Root = symbol.Root,

                            CancellationToken = token
                        })?.Where(contract => contract.FutureContractType == symbol.FutureContractType).ToList();

                        // Symbols whose lookup returned null get no entry and are never mapped.
                        if (contracts == null)
                        {
                            continue;
                        }

                        foreach (var contract in contracts)
                        {
                            allContracts.Add(contract);
                        }

                        // The contracts are stored before the cancellation check, but a
                        // cancellation still discards everything by returning null.
                        contractsBySymbol[symbol] = contracts;
                        
                        if (token.IsCancellationRequested)
                        {
                            return null;
                        }
                    }
                    finally
                    {
                        // Example: with 4 symbols the second one gives 2/2/4 = 25%, and the last
                        // one gives 50%.
                        owner.Progress = $"{(processed += 1)/2d/symbols.Count:0%}";
                    }
                }

                var map = new Dictionary<Symbol, Symbol>();
                
                try
                {
                    // Every collected contract holds a NewLast subscription for the whole wait;
                    // the handler itself does nothing.
                    foreach (var contract in allContracts)
                    {
                        contract.NewLast += VolumeRolloverStrategy.OnNewLast;
                    }
                
                    // Cancellation during the wait surfaces as an exception from Wait, which
                    // passes through the finally block below to Rollover's catch.
                    WaitForQuotes(VolumeWaitTime, token);
                    
                    if (token.IsCancellationRequested)
                    {
                        return null;
                    }

                    foreach (var (symbol, contracts) in contractsBySymbol)
                    {
                        // A symbol without a known volume of its own cannot be compared and stays
                        // unmapped.
                        if (double.IsNaN(symbol.Volume))
                        {
                            continue;
                        }
                        
                        var withVolume = contracts.Where(contract => !double.IsNaN(contract.Volume)).ToList();
                    
                        if (!withVolume.Any())
                        {
                            continue;
                        }

                        // The strict comparison keeps the later element on ties. Example: volumes
                        // 100, 300 and 300 select the second 300.
                        var best = withVolume.Aggregate((current, next) => current.Volume > next.Volume 
                            ? current
                            : next);

                        // A symbol is replaced only by a different contract with strictly greater
                        // volume.
                        if (best.Equals(symbol) || best.Volume <= symbol.Volume)
                        {
                            continue;
                        }

                        // As in the expiration strategy, the winner is fetched again by its id on
                        // its own connection before it enters the map.
                        best = Core.Instance.GetSymbol(new GetSymbolRequestParameters
                        {
                            SymbolId = best.Id,
                            
                            CancellationToken = token
                        }, best.ConnectionId);
                        
                        map.Add(symbol, best);
                    }
                }
                finally
                {
                    // The subscriptions are removed on every path, including cancellation and
                    // exceptions.
                    foreach (var contract in allContracts)
                    {
                        contract.NewLast -= VolumeRolloverStrategy.OnNewLast;
                    }
                }

                return map;
            }

            /// <summary>
            /// Sleeps in ten equal slices so that progress moves and cancellation is noticed
            /// between slices.
            /// </summary>
            private void WaitForQuotes(int waitTime, CancellationToken token)
            {
                int step = 0;
                
                while (step < 10)
                {
                    // Wait with the token throws when the delay is cancelled, so the check below
                    // only catches a cancellation that arrives just after a slice ends.
                    Task.Delay(waitTime/10, token).Wait(token);

                    if (token.IsCancellationRequested)
                    {
                        return;
                    }

                    // Steps 1 to 10 give 55% up to 100%, continuing from the 50% reached at the
                    // end of the lookups.
                    owner.Progress = $"{0.5 + ((step += 1) * 0.05):0%}";
                }
            }

            /// <summary>
            /// An empty handler whose only role is to keep the NewLast subscriptions attached
            /// during the wait.
            /// </summary>
            internal static void OnNewLast(Symbol symbol, Last last)
            {
                // NOP
            }

        }
    }
}
