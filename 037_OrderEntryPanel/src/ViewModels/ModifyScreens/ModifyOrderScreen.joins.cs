// The modify order screen's view is of another version: its converters and bracket behaviours stand under other names
// than the folder's own, joined here.
global using BracketModeConverter = OrderEntryPanel.ViewModels.BracketsModeConverter;
global using OrderToBracketConverter = OrderEntryPanel.ViewModels.SlTpHolderConverter;
global using OrderSideConverter = OrderEntryPanel.ViewModels.OrderTypeConveter;
global using StopLossBracketStrategy = OrderEntryPanel.ViewControllers.Brackets.Single.Behaviors.StopLossBehavior;
global using TakeProfitBracketStrategy = OrderEntryPanel.ViewControllers.Brackets.Single.Behaviors.TakeProfitBehavior;
