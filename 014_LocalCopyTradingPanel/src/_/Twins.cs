// The obfuscated type names that the copy engine's files use, joined to their readable twins in this folder.
global using 쓠쒑 = LocalCopyTradingPanel.BusinessLayer.ILocalCopyParentContext;
global using 쓠쓌 = LocalCopyTradingPanel.BusinessLayer.ILocalCopyDependencyContext;
global using 쓠쓵 = LocalCopyTradingPanel.CopyTrading.CopyTradersReversePosition;
global using 쓠쓞 = LocalCopyTradingPanel.CopyTrading.ICopyTrader;
global using LocalCopyTradingContext = LocalCopyTradingPanel.BusinessLayer.ILocalCopyParentContext;
global using LocalCopyTradingDependency = LocalCopyTradingPanel.CopyTrading.CopyTradersReversePosition;
global using 쓠쓐 = LocalCopyTradingPanel.LocalCopyTradingBotRepository;
