/*
 * Shows a trading signal as a deal ticket whose header and description are built from the signal's
 * own text, and whose symbol comes from the signal's TryFindSymbol. Activation looks the signal up
 * again by id and opens a plugin for it, along with a callback that opens a second plugin for the
 * same signal.
 */
using System;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace NotificationCenterPlugin;

internal sealed class TradingSignalDealTicket : DealTicket, IConnectionBindedObject, ICurrentSymbol
{
	private const DealTicketType TradingSignalTicketType = (DealTicketType)9;

	string IConnectionBindedObject.ConnectionId => signal.ConnectionId;
	Symbol? ICurrentSymbol.CurrentSymbol
	{
		get => signal.TryFindSymbol(out Symbol? sym) ? sym : null;

		set { }
	}

	private readonly TradingSignal signal;

	public TradingSignalDealTicket(TradingSignal tradingSignal)
	{
		signal = tradingSignal;
		Header = tradingSignal.ToString();
		Description = tradingSignal.Format();
		Type = TradingSignalTicketType;
		CustomAction = OpenSignal;
	}

	private void OpenSignal()
	{
		// Looking the signal up again makes activation a no-op once the signal is no longer in the
		// core list.
		if (Core.Instance.TradingSignals.FirstOrDefault(s => s.Id == signal.Id) is not TradingSignal tradingSignal)
			return;

		Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
		{
			Name = a.j.쒯(),
			Parameters = new PluginParameters(a.j.쓖(), tradingSignal).Add(a.j.쒒(), new Action<TradingSignal>(_ =>
				Application.Instance.SendCommand(new ApplicationCommandOpenPlugin { Name = a.j.쓢쓖(), Parameters = new PluginParameters(a.j.쓖(), tradingSignal) })))
		});
	}
}
