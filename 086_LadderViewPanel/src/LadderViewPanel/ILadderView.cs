/*
 * Extends the panel command set with view-level operations: setting the visible level count,
 * resetting trade-size, volume and liquidity counters, fitting column widths and running a hotkey.
 */
namespace LadderViewPanel;
internal interface ILadderView
  : ILadderPanelCommands
{
  /// <summary>
  /// These signatures match inherited ones, so they hide them; a single public method in an
  /// implementing class satisfies both.
  /// </summary>
  void CenterPrice();
  void ToggleAutoCentering();
  void SetVisibleLevelsCount(int levelsCount);
  void ResetRecentBidAskCumulativeTradeSize();
  void ResetCumulativeTradeSize();
  void ExecuteHotkey(TradingPlatform.PresentationLayer.Plugins.Hotkeys.HotkeyInformation hotkeyInformation);
  void FitAllColumnsWidth();
  void ScrollUp();
  void ScrollDown();
  void ResetVolumeProfile();
  void ResetLiquidityChanges();
  void ResetLiquidityNumberOfChanges();
}
