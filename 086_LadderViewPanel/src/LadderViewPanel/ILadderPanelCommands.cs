/*
 * Declares the commands a ladder panel exposes: centering, scrolling, paging and zoom, quantity
 * changes, order cancellation, closing or reversing a position, buys and sells at market, bid or
 * ask, toggles for keyboard trading and the toolbar, and a read-only plugin short name.
 */
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;

namespace LadderViewPanel;
internal interface ILadderPanelCommands
{
  string PluginShortName { get; }

  void CenterPrice();

  void ToggleAutoCentering();

  void ResetCumulativeTradeSize();

  void ScrollUp();

  void ScrollDown();

  void ResetVolumeProfile();

  void PageUp();

  void PageDown();

  void IncreaseQuantity();

  void DecreaseQuantity();

  void CancelAllOrders();

  void CancelBuyOrders();

  void CancelSellOrders();

  void ClosePosition();

  void ReversePosition();

  void BuyMarket();

  void SellMarket();

  void BuyAtAsk();

  void SellAtBid();

  void BuyAtBid();

  void SellAtAsk();

  void ToggleKeyboardTrading();

  void ToggleTradingToolbar();

  void ZoomIn();

  void ZoomOut();
}
