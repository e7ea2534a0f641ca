/*
 * Binds keyboard shortcuts to actions on a positions panel. Each Hotkey subclass gives its base
 * constructor a HotkeyInformation holding a default key and modifier, display text localized under
 * the hotkeys group, and an identifier. Each subclass also overrides Action. Every Action first
 * requires the sender to be a PositionsPanel and otherwise returns without doing anything, so
 * firing a hotkey from another kind of panel has no effect. Selection-based hotkeys read
 * SelectedPositions, table-based ones pass the panel's Table, and the rest call a PositionsActions
 * method with no arguments.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;
namespace OrdersPanel.Positions
{
  /// <summary>
  /// Closes the positions currently selected in the panel; its default binding is Shift+1.
  /// </summary>
  public class CloseSelectedPositionsHotkey : Hotkey
  {
    private const string Id = "CLOSE_SELECTED_POSITIONS_HOTKEY";

    /// <summary>
    /// The localized text is the label shown under the hotkeys group, and the last argument is the
    /// identifier the hotkey is registered under.
    /// </summary>
    public CloseSelectedPositionsHotkey()
      : base(new HotkeyInformation(NativeKey.D1, NativeModifierKeys.Shift, loc._(Localization.Strings.CloseSelectedPositionsText(), (string) null, Localization.Strings.HotkeysGroup()), Localization.Strings.CloseSelectedPositionsHotkeyId()))
    {
    }

    public override void Action(object sender)
    {
      if (!(sender is PositionsPanel positionsPanel))
        return;
      System.Collections.Generic.List<Position> selectedPositions = positionsPanel.SelectedPositions;
      // Only a null list stops here; an empty list is still passed on to ClosePositions.
      if (selectedPositions == null)
        return;
      PositionsTrading.PositionsActions.ClosePositions(selectedPositions);
    }
  }

  /// <summary>
  /// Default binding Shift+2. The panel is used only for the type check, and the close call takes
  /// nothing from it.
  /// </summary>
  public class CloseAllPositionsHotkey : Hotkey
  {
    private const string Id = "CLOSE_ALL_POSITIONS_HOTKEY";

    public CloseAllPositionsHotkey()
      : base(new HotkeyInformation(NativeKey.D2, NativeModifierKeys.Shift, loc._(Localization.Strings.CloseAllPositionsText(), (string) null, Localization.Strings.HotkeysGroup()), Localization.Strings.CloseAllPositionsHotkeyId()))
    {
    }

    public override void Action(object sender)
    {
      if (!(sender is PositionsPanel))
        return;
      PositionsTrading.PositionsActions.CloseAllPositions();
    }
  }

  /// <summary>
  /// Default binding Shift+3.
  /// </summary>
  public class ModifyPositionsHotkey : Hotkey
  {
    private const string Id = "MODIFY_POSITION_HOTKEY";

    public ModifyPositionsHotkey()
      : base(new HotkeyInformation(NativeKey.D3, NativeModifierKeys.Shift, loc._(Localization.Strings.ModifyPositionText(), (string) null, Localization.Strings.HotkeysGroup()), Localization.Strings.ModifyPositionHotkeyId()))
    {
    }

    public override void Action(object sender)
    {
      if (!(sender is PositionsPanel positionsPanel))
        return;
      // Only the first selected position is opened, even when several are selected; an empty
      // selection yields null and ends the action.
      Position position = System.Linq.Enumerable.FirstOrDefault<Position>(positionsPanel.SelectedPositions);
      if (position == null)
        return;
      // Asks the application to open the modify-position plugin, passing the position under the
      // localized parameter key.
      Application.Instance.SendCommand((ApplicationCommand) new ApplicationCommandOpenPlugin()
      {
        Name = Localization.Strings.ModifyPositionPluginName(),
        Parameters = new PluginParameters(Localization.Strings.PositionParameterKey(), position),
        Marker = Localization.Strings.ModifyPositionMarkerPrefix() + position.Id
      });
    }
  }

  public class BreakEvenPositionsHotkey : Hotkey
  {
    private const string Id = "BREAK_EVEN_POSITIONS_HOTKEY";

    /// <summary>
    /// NativeKey.None with NativeModifierKeys.None registers the command with no default key
    /// combination; every hotkey class below is registered the same way.
    /// </summary>
    public BreakEvenPositionsHotkey()
      : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc._(Localization.Strings.BreakEvenPositionsText(), (string) null, Localization.Strings.HotkeysGroup()), Localization.Strings.BreakEvenPositionsHotkeyId()))
    {
    }

    public override void Action(object sender)
    {
      if (!(sender is PositionsPanel positionsPanel))
        return;
      // Passes the panel's whole Table rather than SelectedPositions, unlike the Shift+1 hotkey.
      PositionsTrading.PositionsActions.BreakEven(positionsPanel.Table);
    }
  }

  public class FlattenAllHotkey : Hotkey
  {
    private const string Id = "FLATTEN_ALL_HOTKEY";

    public FlattenAllHotkey()
      : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc._(Localization.Strings.FlattenAllText(), (string) null, Localization.Strings.HotkeysGroup()), Localization.Strings.FlattenAllHotkeyId()))
    {
    }

    public override void Action(object sender)
    {
      if (!(sender is PositionsPanel))
        return;
      // Takes no data from the panel; the type check alone decides whether the action runs.
      PositionsTrading.PositionsActions.FlattenAll();
    }
  }

  public class CloseNegativePositionsHotkey : Hotkey
  {
    private const string Id = "CLOSE_NEGATIVE_POSITIONS_HOTKEY";

    public CloseNegativePositionsHotkey()
      : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc._(Localization.Strings.CloseNegativePositionsText(), (string) null, Localization.Strings.HotkeysGroup()), Localization.Strings.CloseNegativePositionsHotkeyId()))
    {
    }

    public override void Action(object sender)
    {
      if (!(sender is PositionsPanel))
        return;
      PositionsTrading.PositionsActions.CloseNegativePositions();
    }
  }

  public class ClosePositivePositionsHotkey : Hotkey
  {
    private const string Id = "CLOSE_POSITIVE_POSITIONS_HOTKEY";

    public ClosePositivePositionsHotkey()
      : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc._(Localization.Strings.ClosePositivePositionsText(), (string) null, Localization.Strings.HotkeysGroup()), Localization.Strings.ClosePositivePositionsHotkeyId()))
    {
    }

    public override void Action(object sender)
    {
      if (!(sender is PositionsPanel))
        return;
      PositionsTrading.PositionsActions.ClosePositivePositions();
    }
  }

  public class CloseLongPositionsHotkey : Hotkey
  {
    private const string Id = "CLOSE_LONG_POSITIONS_HOTKEY";

    public CloseLongPositionsHotkey()
      : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc._(Localization.Strings.CloseLongPositionsText(), (string) null, Localization.Strings.HotkeysGroup()), Localization.Strings.CloseLongPositionsHotkeyId()))
    {
    }

    public override void Action(object sender)
    {
      if (!(sender is PositionsPanel))
        return;
      PositionsTrading.PositionsActions.CloseLongPositions();
    }
  }

  public class CloseShortPositionsHotkey : Hotkey
  {
    private const string Id = "CLOSE_SHORT_POSITIONS_HOTKEY";

    public CloseShortPositionsHotkey()
      : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc._(Localization.Strings.CloseShortPositionsText(), (string) null, Localization.Strings.HotkeysGroup()), Localization.Strings.CloseShortPositionsHotkeyId()))
    {
    }

    public override void Action(object sender)
    {
      if (!(sender is PositionsPanel))
        return;
      PositionsTrading.PositionsActions.CloseShortPositions();
    }
  }

  public class CloseSymbolPositionsHotkey : Hotkey
  {
    private const string Id = "CLOSE_POSITIONS_HOTKEY";

    public CloseSymbolPositionsHotkey()
      : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc._(Localization.Strings.CloseSymbolPositionsText(), (string) null, Localization.Strings.HotkeysGroup()), Localization.Strings.CloseSymbolPositionsHotkeyId()))
    {
    }

    public override void Action(object sender)
    {
      if (!(sender is PositionsPanel positionsPanel))
        return;
      // Like the break-even and flatten hotkeys, this works from the panel's Table rather than
      // from the selection list.
      PositionsTrading.PositionsActions.CloseSymbolPositions(positionsPanel.Table);
    }
  }

  public class FlattenHotkey : Hotkey
  {
    private const string Id = "FLATTEN_HOTKEY";

    public FlattenHotkey()
      : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc._(Localization.Strings.FlattenText(), (string) null, Localization.Strings.HotkeysGroup()), Localization.Strings.FlattenHotkeyId()))
    {
    }

    public override void Action(object sender)
    {
      if (!(sender is PositionsPanel positionsPanel))
        return;
      PositionsTrading.PositionsActions.Flatten(positionsPanel.Table);
    }
  }
}
