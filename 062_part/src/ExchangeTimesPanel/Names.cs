// The panel and its engine (src/_) name one model three ways: the panel by the ExchangeTimesCore names, the engine by
// obfuscated names, and ExchangeTimesPanel's own readable types. These aliases join each name to the type that holds it.
global using ExchangeDefinition = ExchangeTimesPanel.ExchangeTimeInfo;
global using ExchangeItem = ExchangeTimesPanel.ExchangeTime;
global using ExchangeStatus = ExchangeTimesPanel.ExchangeTimeStatus;
global using ExchangeTimeId = 쓺.ExchangeDisplaySettings;
global using ExchangeRow = 쓺.ExchangeViewModel;
global using ExchangeService = 쓺.ExchangesService;
global using TerminalClock = 쓺.PluginControllerService;
global using 쓺쒚 = ExchangeTimesPanel.ExchangeTimeInfo;
global using 쓺쓣 = ExchangeTimesPanel.ExchangeTime;
global using 쓺쓇 = ExchangeTimesPanel.ExchangeTimeCreationType;
global using 쓺쒭 = ExchangeTimesPanel.ExchangeTimeStatus;
global using 쓺쓅 = ExchangeTimesPanel.TimeFormat;
global using 쓺쓰 = ExchangeTimesPanel.PanelMode;
global using 쓺쒈 = 쓺.CommonExchangeRepository;
global using 쓺쓊 = 쓺.ExchangeTimesViewModel;
global using 쓺쓚 = ExchangeTimesPanel.ExchangeTimesMenuHelper;
global using 쓺쒰 = 쓺.TerminalTimeZoneTracker;
