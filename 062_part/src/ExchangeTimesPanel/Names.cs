// The panel names the types of its engine (src/ExchangeTimesCore) and of ExchangeTimesPanel its own way: these aliases
// join each of its names to the type that holds it.
global using ExchangeDefinition = ExchangeTimesPanel.ExchangeTimeInfo;
global using ExchangeItem = ExchangeTimesPanel.ExchangeTime;
global using ExchangeStatus = ExchangeTimesPanel.ExchangeTimeStatus;
global using ExchangeTimeId = ExchangeTimesCore.ExchangeDisplaySettings;
global using ExchangeRow = ExchangeTimesCore.ExchangeViewModel;
global using ExchangeService = ExchangeTimesCore.ExchangesService;
global using TerminalClock = ExchangeTimesCore.PluginControllerService;
