// The order entry's template (a saved order entry: its model under a name, with the quick buttons and the
// quantity-defining setting it was saved with), which the panels, view models and the templates cache call
// OrderEntryTemplate, is the folder's EmbeddedOrderEntrySettings (Model/Settings/Common).
global using OrderEntryTemplate = OrderEntryPanel.Model.Settings.Common.EmbeddedOrderEntrySettings;
