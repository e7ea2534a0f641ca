/*
 * Edits the copy-trading symbol maps of a bot's settings: master-to-child rows in Maps and, for
 * each dependency, one row per master row in DependencyMaps, linked through ParentSymbolMap.
 * Initialize copies the saved maps into observable models and subscribes to the settings'
 * dependency list, and Dispose unsubscribes. Adding a row picks an unmapped master-connection
 * symbol and resolves matching symbols on other connections in background tasks, flagging rows as
 * loading meanwhile. Property-change handlers re-resolve dependency symbols and refresh the
 * warning after each edit. Save writes the rows back, one per master symbol, notifies the settings
 * and invokes the completion callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using LocalCopyTradingPanel.Models;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Commands;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using BindableAttribute = TradingPlatform.BusinessLayer.DataBinding.BindableAttribute;

namespace LocalCopyTradingPanel {
    internal partial class LocalCopyTradingPanelSettingsViewModel: BindableEntity, IDisposable {
        /// <summary>
        /// Each row's PropertyChanged is wired to SymbolMap_PropertyChanged when AddSymbolMapModel
        /// creates it.
        /// </summary>
        private ObservableCollection<SymbolMapModel> maps;
        /// <summary>
        /// One entry per dependency. Each entry holds a row for each master row, found again by
        /// comparing ParentSymbolMap.
        /// </summary>
        private ObservableCollection<DependencyMapModel> dependencyMaps;
        /// <summary>
        /// Null when GetWarningText finds no problem.
        /// </summary>
        private string warningText;
        private bool isNotFoundVisible;
        
        [Bindable("maps")]
        private ObservableCollection<SymbolMapModel> Maps {
            get => maps;
            set => SetValue(ref maps, value);
        }
        [Bindable("dependencyMaps")]
        private ObservableCollection<DependencyMapModel> DependencyMaps {
            get => dependencyMaps;
            set => SetValue(ref dependencyMaps, value);
        }
        [Bindable("warning")]
        private string WarningText {
            get => warningText;
            set => SetValue(ref warningText, value);
        }
        [Bindable("isNotFoundVisible")]
        private bool IsNotFoundVisible {
            get => isNotFoundVisible;
            set => SetValue(ref isNotFoundVisible, value);
        }
        
        [Bindable("addCommand")]
        private ICommand AddSymbolCommand { get; }
        [Bindable("deleteCommand")]
        private ICommand DeleteSymbolCommand { get; }
        [Bindable("clearAllCommand")]
        private ICommand ClearAllCommand { get; }
        [Bindable("saveCommand")]
        private ICommand SaveCommand { get; }
        [Bindable("cancelCommand")]
        private ICommand CancelCommand { get; }

        /// <summary>
        /// Closes the editor: Cancel passes it the command parameter, and Save passes null.
        /// </summary>
        private readonly Action<object> _completeSymbolMap;
        private LocalCopyTradingBotViewModel _settings;
        /// <summary>
        /// Taken from the settings' selected connection. Null when none is selected, in which case
        /// AddSymbol has no master symbol to offer.
        /// </summary>
        private Connection _parentConnection;
        /// <summary>
        /// First dependency that has a connection. New rows resolve their child symbol on it, and
        /// null leaves that symbol unset.
        /// </summary>
        private Connection _childConnection;

        /// <summary>
        /// The commands read Maps and DependencyMaps, which stay null until Initialize runs.
        /// </summary>
        public LocalCopyTradingPanelSettingsViewModel(Action<object> completeSymbolMap) {
            _completeSymbolMap = completeSymbolMap;
            AddSymbolCommand = new BindingCommand(AddSymbol);
            DeleteSymbolCommand = new BindingCommand(DeleteSymbol);
            ClearAllCommand = new BindingCommand(ClearAll);
            SaveCommand = new BindingCommand(Save);
            CancelCommand = new BindingCommand(completeSymbolMap);
        }
        
        public void Initialize(LocalCopyTradingBotViewModel settings) {
            _settings = settings;
            // Keeps DependencyMaps in step with dependencies added or removed later. Dispose must
            // remove this handler.
            _settings.Dependencies.CollectionChanged += Dependencies_CollectionChanged;
            
            if (_settings.SelectedConnection != null) {
                _parentConnection = Core.Instance.Connections[_settings.SelectedConnection.ConnectionId];
            }

            _childConnection = _settings.Dependencies.FirstOrDefault(x => x.Connection != null)?.Connection;
            
            // Rows loaded from settings get no lookup task, so they never enter the loading state.
            Maps = new ObservableCollection<SymbolMapModel>(_settings.SymbolsMap.Maps.Select(x => MapToSymbolMapModel(x)));
            // Must run after Maps is filled, because each dependency row finds its parent by
            // matching master symbols in Maps.
            DependencyMaps = new ObservableCollection<DependencyMapModel>(_settings.Dependencies.Select(x => MapToDependencySymbolMapModel(x)));

            IsNotFoundVisible = Maps.Count == 0;
            UpdateWarning();
        }

        public void Dispose() {
            if (_settings is null) return;
            _settings.Dependencies.CollectionChanged -= Dependencies_CollectionChanged;
        }
        
        private void UpdateWarning() {
            WarningText = GetWarningText();
        }
        
        /// <summary>
        /// Runs its checks in order and returns the first failure. The order is: master rows
        /// loading, an enabled master row lacking a symbol, enabled master rows sharing a master
        /// symbol, dependency rows loading, and broken dependency rows.
        /// </summary>
        private string GetWarningText() {
            if (Maps.Any()) {
                if (Maps.Any(x => x.IsLoading)) {
                    return loc._("Please wait until all instruments are loaded ...") + Environment.NewLine;
                }
                
                if (Maps.Any(x => x.Enabled && (x.ParentSymbol is null || x.ChildSymbol is null))) {
                    return loc._("Symbol map should contains a Master Symbol and a Child Symbol");
                }

                // Groups enabled rows by master symbol with default equality. For example, enabled
                // rows for A, B and A give the group A with two rows, so the message names A.
                var key = Maps
                    .Where(x => x.Enabled)
                    .GroupBy(x => x.ParentSymbol)
                    .FirstOrDefault(x => x.Count() > 1)?.Key;
                if (key is not null) {
                    return $"{loc._("Master symbol should not be repeated")}: {key}";
                }
            }

            if (DependencyMaps.Any()) {
                if (DependencyMaps.Any(x => x.Maps.Any(x => x.IsLoading))) {
                    return loc._("Please wait until all instruments are loaded ...") + Environment.NewLine;
                }
                
                // && binds tighter than ||. A row fails when it has no parent row, or when its
                // parent row is enabled and it still lacks a symbol.
                var dependencyMap = DependencyMaps.FirstOrDefault(x => x.Maps.Any(y => y.ParentSymbolMap is null || y.ParentSymbolMap.Enabled && y.Symbol is null));
                if (dependencyMap is not null) {
                    return $"{dependencyMap.DependencyModel} {loc._("Some symbol maps are missing a master symbol or a child symbol")}";
                }
            }

            return null;
        }

        private void AddSymbol(object _) {
            // Null when there is no master connection or every symbol is already mapped. The child
            // lookup then throws inside the task, the error is logged and ChildSymbol stays null.
            var childSymbol = GetFirstNewSymbol();
            
            // The chosen symbol becomes the master symbol of an enabled row. ChildSymbol is filled
            // in later by a background lookup on _childConnection.
            var newMap = AddSymbolMapModel(true, childSymbol, null, () => GetSymbol(_childConnection, childSymbol));

            foreach (var depMap in DependencyMaps) {
                // Each dependency gets a disabled row tied to the new row, with its symbol looked
                // up on that dependency's connection.
                var dependencyModel = AddDependencySymbolMapModel(false, newMap, null, () => GetSymbol(depMap.DependencyModel.Connection, childSymbol));
                depMap.Maps.Add(dependencyModel);
            }
            
            Maps.Add(newMap);
            IsNotFoundVisible = false;
            UpdateWarning();
        }

        private void DeleteSymbol(object map) {
            // The parameter is the row's view, and the row is read from its binding context.
            // Anything else is ignored.
            if (map is not IBindableView view || view.BindingContext is not SymbolMapModel smap) return;
            DeleteSymbolMapModel(smap);
            UpdateWarning();
        }

        private void ClearAll(object _) {
            // Iterates over a snapshot, because DeleteSymbolMapModel removes items from Maps.
            foreach (var map in Maps.ToArray()) {
                DeleteSymbolMapModel(map);
            }
            UpdateWarning();
        }

        private void Save(object _) {
            if (_settings is null) return;
            
            // Each master row that has a master symbol is stored under that symbol's ComplexId;
            // when rows share a master symbol, one row is kept, preferring an enabled one.
            var savedMaps = Maps
                .Where(x => x.ParentSymbol is not null)
                .GroupBy(x => x.ParentSymbol.ComplexId)
                .Select(g => g.FirstOrDefault(y => y.Enabled) ?? g.First())
                .ToList();
            // The grouping above makes ComplexId unique, so ToDictionary cannot hit a duplicate
            // key.
            _settings.SymbolsMap.SetSymbolsMap(savedMaps.ToDictionary(x => x.ParentSymbol.ComplexId, x => new LocalCopySymbolMap() {
                Enabled = x.Enabled,
                ParentSymbol = x.ParentSymbol,
                ChildSymbol = x.ChildSymbol
            }));
            
            foreach (var depMap in DependencyMaps) {
                // Dependencies no longer in the settings are skipped.
                var dependency = _settings.Dependencies.FirstOrDefault(x => Equals(x, depMap.DependencyModel));
                if (dependency is null) continue;
                
                // Only rows whose parent row was saved are written, so rows of dropped duplicates
                // or of rows without a master symbol are omitted. Keys are unique because
                // savedMaps is.
                dependency.SymbolsMapper.SetSymbolsMap(depMap.Maps.Where(x => savedMaps.Contains(x.ParentSymbolMap)).ToDictionary(x => x.ParentSymbolMap.ParentSymbol.ComplexId, x => new LocalCopySymbolMap() {
                    Enabled = x.Enabled,
                    ParentSymbol = x.ParentSymbolMap.ParentSymbol,
                    ChildSymbol = x.Symbol
                }));
            }
            
            // Runs once, after the master map and every dependency map have been replaced.
            _settings.OnSymbolsMapChanged();
            _completeSymbolMap?.Invoke(null);
        }
        
        /// <summary>
        /// An added dependency gets a disabled row per master row, with its symbol looked up from
        /// that row's master symbol on the new connection. A removed dependency loses its entry.
        /// Other actions only refresh the warning.
        /// </summary>
        private void Dependencies_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            switch (e.Action) {
                case NotifyCollectionChangedAction.Add: {
                    if (e.NewItems is null) break;
                    foreach (var item in e.NewItems.OfType<Dependency>()) {
                        DependencyMaps.Add(new DependencyMapModel(item) {
                            Maps = new ObservableCollection<DependencySymbolMapModel>(
                                Maps.Select(x => AddDependencySymbolMapModel(false, x, null, () => GetSymbol(item.Connection, x.ParentSymbol)))
                            )
                        });
                    }
                    break;
                }
                case NotifyCollectionChangedAction.Remove: {
                    if (e.OldItems is null) break;
                    
                    foreach (var item in e.OldItems.OfType<Dependency>()) {
                        var depMap = DependencyMaps.FirstOrDefault(x => Equals(x.DependencyModel, item));
                        if (depMap is not null) {
                            DependencyMaps.Remove(depMap);
                        }
                    }
                    break;
                }
            }
            
            UpdateWarning();
        }

        private void SymbolMap_PropertyChanged(object s, PropertyChangedEventArgs e) {
            try {
                var obj = s as SymbolMapModel;
                // Changes made while the row loads, such as the background ChildSymbol assignment,
                // are ignored. The finally block still refreshes the warning on this early return.
                if (obj is null || obj.IsLoading) return;
                
                if (e.PropertyName == nameof(SymbolMapModel.ParentSymbol)) {
                    // After a master symbol change, disabled linked rows in every dependency
                    // re-resolve from the row's child symbol on their own connection. Enabled rows
                    // keep their symbol.
                    foreach (var depMap in DependencyMaps) {
                        var model = depMap.Maps.FirstOrDefault(x => Equals(x.ParentSymbolMap, obj));
                        if (model is { Enabled: false }) {
                            UpdateSymbol(model, () => GetSymbol(depMap.DependencyModel.Connection, obj.ChildSymbol));
                        }
                    }
                }
            }
            catch (Exception ex) {
                Core.Instance.Loggers.Log(ex);
            }
            finally {
                UpdateWarning();
            }
        }
        
        private void DependencyMap_PropertyChanged(object s, PropertyChangedEventArgs e) {
            try {
                var obj = s as DependencySymbolMapModel;
                if (obj is null || obj.IsLoading) return;
                
                if (e.PropertyName == nameof(DependencySymbolMapModel.Enabled)) {
                    // A row switched off is re-resolved from its parent row's child symbol. It
                    // uses the connection of its current symbol, or the connection of the
                    // dependency that holds it when it has no symbol.
                    if (obj.Enabled is false) {
                        if (obj.Symbol is null) {
                            if (obj.ParentSymbolMap.ChildSymbol is null) {
                                // With no child symbol to look up, the row is switched back on.
                                // This raises the handler again, which then only refreshes the
                                // warning.
                                obj.Enabled = true;
                            }
                            else {
                                var connection = DependencyMaps.FirstOrDefault(x => x.Maps.Contains(obj))?.DependencyModel?.Connection;
                                if (connection is not null) {
                                    UpdateSymbol(obj, () => GetSymbol(connection, obj.ParentSymbolMap.ChildSymbol));
                                }
                            }
                        }
                        else {
                            UpdateSymbol(obj, () => GetSymbol(obj.Symbol.Connection, obj.ParentSymbolMap.ChildSymbol));
                        }
                    }
                }
            }
            catch (Exception ex) {
                Core.Instance.Loggers.Log(ex);
            }
            finally {
                UpdateWarning();
            }
        }

        /// <summary>
        /// The task is null for rows loaded from settings. Otherwise it supplies ChildSymbol from a
        /// thread-pool thread.
        /// </summary>
        private SymbolMapModel AddSymbolMapModel(bool enabled, Symbol parentSymbol, Symbol childSymbol, Func<Symbol> task) {
            var model = new SymbolMapModel {
                Enabled = enabled,
                ParentSymbol = parentSymbol,
                ChildSymbol = childSymbol,
                DeleteCommand = DeleteSymbolCommand
            };
            
            // Attached before loading starts, so that later changes to the row reach
            // SymbolMap_PropertyChanged.
            model.PropertyChanged += SymbolMap_PropertyChanged;
            if (task is not null) {
                model.IsLoading = true;
                Task.Run(() => {
                    try {
                        model.ChildSymbol = task();
                    } catch (Exception e) {
                        Core.Instance.Loggers.Log(e);
                    }
                }).ContinueWith((_) => model.IsLoading = false);
            }
            
            return model;
        }
        
        /// <summary>
        /// Parent may be null when a saved dependency map names a master symbol that no row holds.
        /// GetWarningText reports this case.
        /// </summary>
        private DependencySymbolMapModel AddDependencySymbolMapModel(bool enabled, SymbolMapModel parent, Symbol symbol, Func<Symbol> task) {
            var model = new DependencySymbolMapModel {
                Enabled = enabled,
                Symbol = symbol,
                ParentSymbolMap = parent
            };
            
            model.PropertyChanged += DependencyMap_PropertyChanged;
            if (task is not null) UpdateSymbol(model, task);

            return model;
        }
        
        /// <summary>
        /// IsLoading is set before the task starts, so DependencyMap_PropertyChanged ignores the
        /// symbol assignment. The continuation clears it even after a logged failure.
        /// </summary>
        private static void UpdateSymbol(DependencySymbolMapModel model, Func<Symbol> task) {
            model.IsLoading = true;
            Task.Run(() => {
                try {
                    model.Symbol = task();
                } catch (Exception e) {
                    Core.Instance.Loggers.Log(e);
                }
            }).ContinueWith((_) => model.IsLoading = false);
        }

        private Symbol GetFirstNewSymbol() {
            // Returns the first symbol of the master connection not already used as a master
            // symbol. For example, symbols A, B and C with rows for A and C give B.
            if (_parentConnection is null) return null;
            
            return _parentConnection.BusinessObjects.Symbols
                                    .Except(Maps.Select(x => x.ParentSymbol)).FirstOrDefault();
        }
        
        /// <summary>
        /// oldSymbol must be non-null whenever connection is, because its ConnectionId is read. The
        /// symbol is returned unchanged when it already belongs to the target connection.
        /// </summary>
        private static Symbol GetSymbol(Connection connection, Symbol oldSymbol) {
            if (connection is null) return null;
            if (oldSymbol.ConnectionId == connection.Id) return oldSymbol;
            
            // Searches the target connection by name and symbol type across all of its exchanges.
            var param = new SearchSymbolsRequestParameters() {
                ConnectionId = connection.Id,
                FilterName = oldSymbol.Name,
                SymbolTypes = new List<SymbolType>() { oldSymbol.SymbolType },
                ExchangeIds = connection.BusinessObjects.Exchanges.Select(x => x.Id).ToList(),
            };

            var list = Core.Instance.SearchSymbols(param);
            if (list is null || list.Count == 0) return null;

            // Prefers an exact name match and otherwise takes the first result.
            return list.FirstOrDefault(x => x.Name == oldSymbol.Name) ?? list.FirstOrDefault();
        }
        
        private void DeleteSymbolMapModel(SymbolMapModel map) {
            Maps.Remove(map);
            
            foreach (var model in DependencyMaps) {
                // Removes only the first matching row in each dependency.
                var item = model.Maps.FirstOrDefault(x => Equals(x.ParentSymbolMap, map));
                if (item is not null) {
                    model.Maps.Remove(item);
                }
            }
        }

        private SymbolMapModel MapToSymbolMapModel(LocalCopySymbolMap map) {
            return AddSymbolMapModel(map.Enabled, map.ParentSymbol, map.ChildSymbol, null);
        }

        private DependencyMapModel MapToDependencySymbolMapModel(Dependency item) {
            var maps = new ObservableCollection<DependencySymbolMapModel>(
                item.SymbolsMapper.Maps.Select(x => MapToDependencySymbolMapModel(x))
            );
            return new DependencyMapModel(item) { Maps = maps };
        }
        
        private DependencySymbolMapModel MapToDependencySymbolMapModel(LocalCopySymbolMap map) {
            // Links to the first row whose master symbol IsSameAs the saved one.
            var parent = Maps.FirstOrDefault(x => x.ParentSymbol.IsSameAs(map.ParentSymbol));
            // The row is built without a lookup task, so the saved child symbol is kept as loaded.
            return AddDependencySymbolMapModel(map.Enabled, parent, map.ChildSymbol, null);
        }
    }
}
