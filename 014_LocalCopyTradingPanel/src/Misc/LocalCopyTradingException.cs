/*
 * Exception that pairs an error message with the PlaceOrderRequestParameters of the order request
 * it concerns, kept read-only so handlers can inspect that request.
 */
namespace LocalCopyTradingPanel.Misc;

using System;
using TradingPlatform.BusinessLayer;

public class LocalCopyTradingException : Exception
{
	private readonly PlaceOrderRequestParameters orderRequestParameters;

	public PlaceOrderRequestParameters OrderRequestParameters
	{
		get
		{
			return orderRequestParameters;
		}
	}

	public LocalCopyTradingException(string message, PlaceOrderRequestParameters orderRequestParameters)
		: base(message)
	{
		this.orderRequestParameters = orderRequestParameters;
	}
}
