// The copy engine's files name the parent context and the dependency by the names of other versions.
global using LocalCopyTradingContext = LocalCopyTradingPanel.BusinessLayer.ILocalCopyParentContext;
global using LocalCopyTradingDependency = LocalCopyTradingPanel.CopyTrading.CopyTradersReversePosition;
// The panel's files name the bot (the screens' parameter, the table's row object) by the names of other versions.
global using LocalCopyTradingBot = LocalCopyTradingPanel.CopyTrading.LocalCopyTradingBot;
global using LocalCopyTradingBotServiceParam = LocalCopyTradingPanel.CopyTrading.LocalCopyTradingBot;
global using LocalCopyTrading = LocalCopyTradingPanel.CopyTrading.LocalCopyTradingBot;
global using XabstractCopyTradingModel = LocalCopyTradingPanel.CopyTrading.LocalCopyTradingBot;
global using XabstractCopyTradingTableItem = LocalCopyTradingPanel.Misc.LocalCopyTradingTableItem;
global using TraderGroup = LocalCopyTradingPanel.Misc.LocalCopyTradingTableItem;
// The bot screen's view model (its settings of one bot) under the name that the screens call it by.
global using LocalCopyTradingBotViewModel = LocalCopyTradingPanel.CopyTrading.BotSettingsViewModel;
// The symbols mapping screen's view model is the settings view model of the symbol maps (of another version: the settings
// it edits are the bot screen's); a follower's maps stand under the names that the view, the table and that view model use.
global using LocalCopySymbolsMappingViewModel = LocalCopyTradingPanel.LocalCopyTradingPanelSettingsViewModel;
global using Dependency = LocalCopyTradingPanel.Models.DependencyAccountModel;
global using DependencyMapModel = LocalCopyTradingPanel.Models.DependencySymbolMapsModel;
global using DependencyModelWrapper = LocalCopyTradingPanel.Models.DependencySymbolMapsModel;
global using SymbolMapChildModel = LocalCopyTradingPanel.Models.DependencySymbolMapsModel;
