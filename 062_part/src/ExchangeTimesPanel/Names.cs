// The panel and its engine (src/ExchangeTimesCore) name one model three ways: the panel by the PanelNames names, the engine by
// obfuscated names, and ExchangeTimesPanel's own readable types. These aliases join each name to the type that holds it.
global using ExchangeDefinition = ExchangeTimesPanel.ExchangeTimeInfo;
global using ExchangeItem = ExchangeTimesPanel.ExchangeTime;
global using ExchangeStatus = ExchangeTimesPanel.ExchangeTimeStatus;
global using ExchangeTimeId = ExchangeTimesCore.ExchangeDisplaySettings;
global using ExchangeRow = ExchangeTimesCore.ExchangeViewModel;
global using ExchangeService = ExchangeTimesCore.ExchangesService;
global using TerminalClock = ExchangeTimesCore.PluginControllerService;
global using 쓺쒚 = ExchangeTimesPanel.ExchangeTimeInfo;
global using 쓺쓣 = ExchangeTimesPanel.ExchangeTime;
global using 쓺쓇 = ExchangeTimesPanel.ExchangeTimeCreationType;
global using 쓺쒭 = ExchangeTimesPanel.ExchangeTimeStatus;
global using 쓺쓅 = ExchangeTimesPanel.TimeFormat;
global using 쓺쓰 = ExchangeTimesPanel.PanelMode;
global using 쓺쒈 = ExchangeTimesCore.CommonExchangeRepository;
global using 쓺쓊 = ExchangeTimesCore.ExchangeTimesViewModel;
global using 쓺쓚 = ExchangeTimesPanel.ExchangeTimesMenuHelper;
global using 쓺쒰 = ExchangeTimesCore.TerminalTimeZoneTracker;
