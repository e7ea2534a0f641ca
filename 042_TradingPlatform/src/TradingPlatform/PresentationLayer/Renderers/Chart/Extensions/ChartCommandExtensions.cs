using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

#nullable disable
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Extensions;

/// <summary>
/// Provides extension methods for the <see cref="T:TradingPlatform.PresentationLayer.Renderers.Chart.IChartCommand" /> interface.
/// </summary>
public static class ChartCommandExtensions
{
  /// <summary>
  /// Converts the command to the <see cref="T:TradingPlatform.PresentationLayer.Plugins.NativeMenuItem" />.
  /// </summary>
  /// <param name="command">Command.</param>
  /// <param name="commandProcessor">Command processor for command execution.</param>
  /// <param name="clickType">Item click behavior.</param>
  /// <param name="text">Command name.</param>
  public static NativeMenuItem ToNativeMenuItem(
    this IChartCommand command,
    IChartCommandProcessor commandProcessor,
    NativeMenuClickType clickType = NativeMenuClickType.Close,
    string text = null)
  {
    // A given text overrides the command's visual name; both go through localisation. The action
    // runs the command through the processor on each click.
    NativeMenuItem nativeMenuItem = new NativeMenuItem()
    {
      Text = loc._(text ?? command.VisualName),
      Visible = command.Visible,
      Enabled = command.Enabled,
      Action = nmi => commandProcessor.ExecuteCommand(command),
      ClickType = clickType
    };
    // Only commands that implement ICheckable become checkable items, with their state read once
    // here.
    if (command is ICheckable checkable)
    {
      nativeMenuItem.IsCheckable = true;
      nativeMenuItem.Checked = checkable.IsActive;
    }
    return nativeMenuItem;
  }
}
