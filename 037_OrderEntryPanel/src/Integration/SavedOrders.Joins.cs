// The multiple order entry's saved orders stand under several names in the files of other versions: each name is joined
// to the class that the folder holds (the storage of saved orders and groups, a saved order, a group, the table's row).
global using MultipleOrderEntryModel = OrderEntryPanel.Integration.SavedOrdersStorage;
global using SavedGroupsManager = OrderEntryPanel.Integration.SavedOrdersStorage;
global using SavedOrdersManager = OrderEntryPanel.Integration.SavedOrdersStorage;
global using SavedOrder = OrderEntryPanel.Model.Settings.Common.OrderParameterStorage;
global using SavedOrderParameters = OrderEntryPanel.Model.Settings.Common.OrderParameterStorage;
global using OrderRequestParametersItem = OrderEntryPanel.Model.Settings.Common.OrderParameterStorage;
global using SavedOrdersGroup = OrderEntryPanel.Model.Settings.Common.OrderParameterSavedGroup;
global using SavedGroup = OrderEntryPanel.Model.Settings.Common.OrderParameterSavedGroup;
global using SavedOrdersRow = OrderEntryPanel.ViewModels.SavedOrderTableItem;
global using SavedOrderItem = OrderEntryPanel.ViewModels.SavedOrderTableItem;
global using DeleteButtonStateConverter = OrderEntryPanel.ViewModels.SendAllButtonStateConverter;
