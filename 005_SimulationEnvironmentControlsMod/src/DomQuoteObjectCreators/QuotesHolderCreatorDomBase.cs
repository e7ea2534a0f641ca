/*
 * Base for DOM creators that sets the size put on each price level. A configured custom size
 * replaces the computed size. Otherwise the size is bounded to the symbol's lot limits and rounded
 * down to its lot step.
 */
using TradingPlatform.BusinessLayer.Integration;

namespace SimulationEnvironmentControls.Models.DomQuoteObjectCreators;

internal abstract class QuotesHolderCreatorDomBase : QuotesHolderCreatorBase
{
	private readonly bool useCustomDomSize;
	private readonly double customDomSize;

	protected QuotesHolderCreatorDomBase(MessageSymbol messageSymbol, bool useCustomDomSize, double customDomSize) : base(messageSymbol)
	{
		this.useCustomDomSize = useCustomDomSize;
		this.customDomSize = customDomSize;
	}

	protected double CorrectSize(double size)
	{
		if (useCustomDomSize)
			return customDomSize;
		
		// NaN is handled first because casting it to decimal below would throw.
		if (double.IsNaN(size))
			return messageSymbol.MaxLot;

		if (size < messageSymbol.MinLot)
			return messageSymbol.MinLot;

		if (size > messageSymbol.MaxLot)
			return messageSymbol.MaxLot;

		// Rounds down to a whole number of lot steps in decimal; e.g. size 2.37 with LotStep 0.1
		// gives 23.7, which truncates to 23, giving 2.3.
		return (double)(decimal.Truncate((decimal)size / (decimal)messageSymbol.LotStep) * (decimal)messageSymbol.LotStep);
	}
}
