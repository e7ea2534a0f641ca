namespace SimulationEnvironmentControls.Models;

/// <summary>
/// Checks that a replay item can be replayed: it has a symbol, and its generation settings make quotes.
/// </summary>
public sealed partial class SymboltemMarketReplay
{
	public bool IsValidParameters(out string error)
	{
		error = Symbol == null ? "Symbol is not selected"
			: DomQuoteGenerationParameters.DomLevelSizeType == EmulatorBasedHelper.DomLevelSizeType.Custom && !(DomQuoteGenerationParameters.CustomDomLevelSize > 0) ? $"{Symbol.Name}: 'Custom DOM level size' should be greater than 0."
			: new QuoteGenerationParametersBase[] { DomQuoteGenerationParameters, LastQuoteGenerationParameters, MarkQuoteGenerationParameters }
				.Any(p => p.ModellingSchema == EmulatorBasedHelper.ModellingSchema.EveryPriceInsideBar && p.TickSizeStep < 1) ? $"{Symbol.Name}: 'Every price inside tick size step' should be at least 1."
			: null;
		return error == null;
	}
}
