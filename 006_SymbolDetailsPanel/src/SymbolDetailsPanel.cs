namespace SymbolDetailsPanel
{
	using ResourceStrings;
	using TradingPlatform.BusinessLayer;
	using TradingPlatform.PresentationLayer.Plugins;

	/// <summary>
	/// The symbol details panel that the platform opens: the vertical table of <see cref="SymbolDetails"/> (the folder
	/// held only that base and no class with the plug-in's info).
	/// </summary>
	public sealed class SymbolDetailsPanel : SymbolDetails
	{
		public static PluginInfo GetInfo()
		{
			return new PluginInfo
			{
				Name = nameof(SymbolDetailsPanel),
				Title = loc._(nameof(SymbolDetailsPanel), null, StringTable.쓢()),
				Group = PluginGroup.Information,
				AllowSettings = true,
				WindowParameters = new NativeWindowParameters(NativeWindowParameters.Panel),
			};
		}
	}
}
