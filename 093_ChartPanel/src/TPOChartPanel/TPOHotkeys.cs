using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;
using TradingPlatform.PresentationLayer.Renderers.Chart.TPO;
namespace TPOChartPanel
{
    /// <summary>
    /// Hotkey which resets all profiles to <see cref="TPOChartItemState.Standard" />.
    /// </summary>
    public class TPOResetAllHotkey: Hotkey
    {
        /// <summary>
        /// The TPOResetAllHotkey constructor.
        /// </summary>
        public TPOResetAllHotkey(): base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓢()), a.bj.쓢()){GroupName=a.bj.쓀()})
        {
        }
        /// <summary>
        /// The Action callback function.
        /// </summary>
        /// <param name="sender">The source of the action - TPOChartPanel instance.</param>
        public override void Action(object sender)
        {
            (sender as TPOChartPanel)?.TPOChart.TPOChartRenderer.ResetAll();
        }
    }
    /// <summary>
    /// Hotkey which toggles POC (Point of Control) show mode - standard or 3D.
    /// </summary>
    public class TPOShowPOCHotkey : Hotkey
    {
        /// <summary>
        /// The TPOShowPOCHotkey constructor.
        /// </summary>
        public TPOShowPOCHotkey(): base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓴()), a.bj.쓴()){GroupName=a.bj.쓀()})
        {
        }
        /// <summary>
        /// The Action callback function.
        /// </summary>
        /// <param name="sender">The source of the action - TPOChartPanel instance.</param>
        public override void Action(object sender)
        {
            // The hotkey is raised with the panel as sender; any other sender type makes this a
            // no-op, so the hotkey does nothing outside a TPO chart panel.
            if(sender is TPOChartPanel chartPanel)
            {
                // Any POC type other than Standard, including Standard3D or a value added later,
                // is reset to Standard, so repeated presses cycle only between these two modes.
                if(chartPanel.TPOChart.TPOChartSettings.POCType == TPOChartPOCType.Standard)
                    chartPanel.TPOChart.TPOChartSettings.POCType = TPOChartPOCType.Standard3D;
                else
                    chartPanel.TPOChart.TPOChartSettings.POCType = TPOChartPOCType.Standard;
            }
        }
    }
    /// <summary>
    /// Hotkey which toggles VA (Value Area) visibility mode - visible or hidden.
    /// </summary>
    public class TPOShowValueAreaHotkey : Hotkey
    {
        /// <summary>
        /// The TPOShowValueAreaHotkey constructor.
        /// </summary>
        public TPOShowValueAreaHotkey() : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쒇()), a.bj.쒇()){GroupName=a.bj.쓀()})
        {
        }
        /// <summary>
        /// The Action callback function.
        /// </summary>
        /// <param name="sender">The source of the action - TPOChartPanel instance.</param>
        public override void Action(object sender)
        {
            // The flag is flipped in place on the shared chart settings, so the new value persists
            // with those settings rather than with the hotkey.
            if(sender is TPOChartPanel chartPanel)
                chartPanel.TPOChart.TPOChartSettings.ShowValueArea = !chartPanel.TPOChart.TPOChartSettings.ShowValueArea;
        }
    }
    /// <summary>
    /// Hotkey which toggles Initial Balance area visibility mode - visible or hidden.
    /// </summary>
    public class TPOShowInitialBalanceAreaHotkey : Hotkey
    {
        /// <summary>
        /// The TPOShowInitialBalanceAreaHotkey constructor.
        /// </summary>
        public TPOShowInitialBalanceAreaHotkey() : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쑻()), a.bj.쑻()){GroupName=a.bj.쓀()})
        {
        }
        /// <summary>
        /// The Action callback function.
        /// </summary>
        /// <param name="sender">The source of the action - TPOChartPanel instance.</param>
        public override void Action(object sender)
        {
            // Same toggle pattern as the value area: one press shows, the next hides, with no
            // intermediate state.
            if (sender is TPOChartPanel chartPanel)
                chartPanel.TPOChart.TPOChartSettings.ShowInitialBalance = !chartPanel.TPOChart.TPOChartSettings.ShowInitialBalance;
        }
    }
    /// <summary>
    /// Hotkey which toggles Midpoint area visibility mode - visible or hidden.
    /// </summary>
    public class TPOShowMidPointAreaHotkey : Hotkey
    {
        /// <summary>
        /// The TPOShowMidPointAreaHotkey constructor.
        /// </summary>
        public TPOShowMidPointAreaHotkey() : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쒁()), a.bj.쒁()){GroupName=a.bj.쓀()})
        {
        }
        /// <summary>
        /// The Action callback function.
        /// </summary>
        /// <param name="sender">The source of the action - TPOChartPanel instance.</param>
        public override void Action(object sender)
        {
            // Same toggle pattern as the value area: one press shows, the next hides, with no
            // intermediate state.
            if(sender is TPOChartPanel chartPanel)
                chartPanel.TPOChart.TPOChartSettings.ShowMidPoint = !chartPanel.TPOChart.TPOChartSettings.ShowMidPoint;
        }
    }
    /// <summary>
    /// Hotkey which sets all profiles to <see cref="TPOChartItemState.Standard" />.
    /// </summary>
    public class TPOAllProfilesStandardHotkey : Hotkey
    {
        /// <summary>
        /// The TPOAllProfilesStandardHotkey constructor.
        /// </summary>
        public TPOAllProfilesStandardHotkey() : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓺()), a.bj.쓺()){GroupName=a.bj.쓀()})
        {
        }
        /// <summary>
        /// The Action callback function.
        /// </summary>
        /// <param name="sender">The source of the action - TPOChartPanel instance.</param>
        public override void Action(object sender)
        {
            (sender as TPOChartPanel)?.TPOChart.TPOChartRenderer.SplitAll(TPOChartItemState.Standard);
        }
    }
    /// <summary>
    /// Hotkey which sets all profiles to <see cref="TPOChartItemState.Split" />.
    /// </summary>
    public class TPOAllProfilesSplitHotkey : Hotkey
    {
        /// <summary>
        /// The TPOAllProfilesSplitHotkey constructor.
        /// </summary>
        public TPOAllProfilesSplitHotkey() : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓠()), a.bj.쓠()){GroupName=a.bj.쓀()})
        {
        }
        /// <summary>
        /// The Action callback function.
        /// </summary>
        /// <param name="sender">The source of the action - TPOChartPanel instance.</param>
        public override void Action(object sender)
        {
            (sender as TPOChartPanel)?.TPOChart.TPOChartRenderer.SplitAll(TPOChartItemState.Split);
        }
    }
    /// <summary>
    /// Hotkey which sets all standard profiles to <see cref="TPOChartItemState.Split" /> and other profiles to <see cref="TPOChartItemState.Standard" />.
    /// </summary>
    public class TPOAllProfilesStandardSplitHotkey : Hotkey
    {
        /// <summary>
        /// The TPOAllProfilesStandardSplitHotkey constructor.
        /// </summary>
        public TPOAllProfilesStandardSplitHotkey() : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쒤()), a.bj.쒤()){GroupName=a.bj.쓀()})
        {
        }
        /// <summary>
        /// The Action callback function.
        /// </summary>
        /// <param name="sender">The source of the action - TPOChartPanel instance.</param>
        public override void Action(object sender)
        {
            (sender as TPOChartPanel)?.TPOChart.TPOChartRenderer.SplitAll(TPOChartItemState.StandardSplit);
        }
    }
    /// <summary>
    /// Hotkey which sets all standard profiles to <see cref="TPOChartItemState.Standard" /> and other profiles to <see cref="TPOChartItemState.Split" />.
    /// </summary>
    public class TPOAllProfilesSplitStandardHotkey : Hotkey
    {
        /// <summary>
        /// The TPOAllProfilesSplitStandardHotkey constructor.
        /// </summary>
        public TPOAllProfilesSplitStandardHotkey() : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓖()), a.bj.쓖()){ GroupName=a.bj.쓀()})
        {
        }
        /// <summary>
        /// The Action callback function.
        /// </summary>
        /// <param name="sender">The source of the action - TPOChartPanel instance.</param>
        public override void Action(object sender)
        {
            (sender as TPOChartPanel)?.TPOChart.TPOChartRenderer.SplitAll(TPOChartItemState.SplitStandard);
        }
    }
    /// <summary>
    /// Hotkey which sets the selected profile to <see cref="TPOChartItemState.Standard" />.
    /// </summary>
    public class TPOSelectedProfileStandardHotkey : Hotkey
    {
        /// <summary>
        /// The TPOSelectedProfileStandardHotkey constructor.
        /// </summary>
        public TPOSelectedProfileStandardHotkey() : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓯()), a.bj.쓯()){GroupName=a.bj.쓀()})
        {
        }
        /// <summary>
        /// The Action callback function.
        /// </summary>
        /// <param name="sender">The source of the action - TPOChartPanel instance.</param>
        public override void Action(object sender)
        {
            (sender as TPOChartPanel)?.TPOChart.TPOChartRenderer.StandardHovered();
        }
    }
    /// <summary>
    /// Hotkey which sets the selected profile to <see cref="TPOChartItemState.Split" />.
    /// </summary>
    public class TPOSelectedProfileSplitHotkey : Hotkey
    {
        /// <summary>
        /// The TPOSelectedProfileSplitHotkey constructor.
        /// </summary>
        public TPOSelectedProfileSplitHotkey() : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쒉()), a.bj.쒉()){GroupName=a.bj.쓀()})
        {
        }
        /// <summary>
        /// The Action callback function.
        /// </summary>
        /// <param name="sender">The source of the action - TPOChartPanel instance.</param>
        public override void Action(object sender)
        {
            (sender as TPOChartPanel)?.TPOChart.TPOChartRenderer.SplitHovered();
        }
    }
    /// <summary>
    /// Hotkey which shows the selected profile as standard and split.
    /// </summary>
    public class TPOSelectedProfileStandardSplitHotkey : Hotkey
    {
        /// <summary>
        /// The TPOSelectedProfileStandardSplitHotkey constructor.
        /// </summary>
        public TPOSelectedProfileStandardSplitHotkey() : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쒊()), a.bj.쒊()){GroupName=a.bj.쓀()})
        {
        }
        /// <summary>
        /// The Action callback function.
        /// </summary>
        /// <param name="sender">The source of the action - TPOChartPanel instance.</param>
        public override void Action(object sender)
        {
            (sender as TPOChartPanel)?.TPOChart.TPOChartRenderer.StandardAndSplittedHovered();
        }
    }
    /// <summary>
    /// Hotkey which merges selected profile to the right.
    /// </summary>
    public class TPOMergeRightHotkey : Hotkey
    {
        /// <summary>
        /// The TPOMergeRightHotkey constructor.
        /// </summary>
        public TPOMergeRightHotkey() : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓏()), a.bj.쓏()){GroupName=a.bj.쓀()})
        {
        }
        /// <summary>
        /// The Action callback function.
        /// </summary>
        /// <param name="sender">The source of the action - TPOChartPanel instance.</param>
        public override void Action(object sender)
        {
            (sender as TPOChartPanel)?.TPOChart.TPOChartRenderer.Merge(true);
        }
    }
    /// <summary>
    /// Hotkey which merges selected profile to the left.
    /// </summary>
    public class TPOMergeLeftHotkey : Hotkey
    {
        /// <summary>
        /// The TPOMergeLeftHotkey constructor.
        /// </summary>
        public TPOMergeLeftHotkey() : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쒹()), a.bj.쒹()){GroupName=a.bj.쓀()})
        {
        }
        /// <summary>
        /// The Action callback function.
        /// </summary>
        /// <param name="sender">The source of the action - TPOChartPanel instance.</param>
        public override void Action(object sender)
        {
            (sender as TPOChartPanel)?.TPOChart.TPOChartRenderer.Merge(false);
        }
    }
    /// <summary>
    /// Hotkey which splits selected profile by bar.
    /// </summary>
    public class TPOMDivideAtBarHotkey : Hotkey
    {
        /// <summary>
        /// The TPOMDivideAtBarHotkey constructor.
        /// </summary>
        public TPOMDivideAtBarHotkey() : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쒜()), a.bj.쒜()){GroupName=a.bj.쓀()})
        {
        }
        /// <summary>
        /// The Action callback function.
        /// </summary>
        /// <param name="sender">The source of the action - TPOChartPanel instance.</param>
        public override void Action(object sender)
        {
            (sender as TPOChartPanel)?.TPOChart.TPOChartRenderer.SplitByBar(false);
        }
    }
    /// <summary>
    /// Hotkey which splits selected profile by bar.
    /// </summary>
    public class TPOMDivideAtBarContinuousHotkey : Hotkey
    {
        /// <summary>
        /// The TPOMDivideAtBarContinuousHotkey constructor.
        /// </summary>
        public TPOMDivideAtBarContinuousHotkey() : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쒌()), a.bj.쒌()){GroupName=a.bj.쓀()})
        {
        }
        /// <summary>
        /// The Action callback function.
        /// </summary>
        /// <param name="sender">The source of the action - TPOChartPanel instance.</param>
        public override void Action(object sender)
        {
            (sender as TPOChartPanel)?.TPOChart.TPOChartRenderer.SplitByBar(true);
        }
    }
    /// <summary>
    /// Hotkey which undo last merge.
    /// </summary>
    public class TPOMUndoLastMergeHotkey : Hotkey
    {
        /// <summary>
        /// The TPOMUndoLastMergeHotkey constructor.
        /// </summary>
        public TPOMUndoLastMergeHotkey() : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쒿()), a.bj.쒿()){GroupName=a.bj.쓀()})
        {
        }
        /// <summary>
        /// The Action callback function.
        /// </summary>
        /// <param name="sender">The source of the action - TPOChartPanel instance.</param>
        public override void Action(object sender)
        {
            (sender as TPOChartPanel)?.TPOChart.TPOChartRenderer.UndoLastMerge();
        }
    }
    /// <summary>
    /// Hotkey which show or hide POC ray for all profiles.
    /// </summary>
    public class TPOAllProfilesPOCRayHotkey : Hotkey
    {
        /// <summary>
        /// The TPOAllProfilesPOCRayHotkey constructor.
        /// </summary>
        public TPOAllProfilesPOCRayHotkey() : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓮()), a.bj.쓮()){ GroupName=a.bj.쓀()})
        {
        }
        /// <summary>
        /// The Action callback function.
        /// </summary>
        /// <param name="sender">The source of the action - TPOChartPanel instance.</param>
        public override void Action(object sender)
        {
            (sender as TPOChartPanel)?.TPOChart.TPOChartRenderer.TogglePocRayForAllProfiles();
        }
    }
    /// <summary>
    /// Hotkey which show or hide POC ray for selected profile.
    /// </summary>
    public class TPOSelectedProfilePOCRayHotkey : Hotkey
    {
        /// <summary>
        /// The TPOSelectedProfilePOCRayHotkey constructor.
        /// </summary>
        public TPOSelectedProfilePOCRayHotkey() : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쑾()), a.bj.쑾()){GroupName=a.bj.쓀()})
        {
        }
        /// <summary>
        /// The Action callback function.
        /// </summary>
        /// <param name="sender">The source of the action - TPOChartPanel instance.</param>
        public override void Action(object sender)
        {
            (sender as TPOChartPanel)?.TPOChart.TPOChartRenderer.TogglePOCRayForSelectedProfile();
        }
    }
    /// <summary>
    /// Hotkey which toggles view state
    /// </summary>
    public class TPOToggleViewHotkey : Hotkey
    {
        /// <summary>
        /// The TPOToggleViewHotkey constructor.
        /// </summary>
        public TPOToggleViewHotkey() : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓎()), a.bj.쓎()){GroupName = a.bj.쓀()}){}
        /// <summary>
        /// The Action callback function.
        /// </summary>
        /// <param name="sender">The source of the action - TPOChartPanel instance.</param>
        public override void Action(object sender)
        {
            // Hides all four panels on the first press and restores them on the next; the saved
            // state in TPOViewState decides which branch runs, so it must stay in step with the
            // panel flags.
            if(sender is TPOChartPanel chart)
            {
                // A saved state means the panels were hidden by this hotkey, so this press
                // restores them.
                if(chart.TPOViewState.HasSavedState)
                {
                    // Only panels that were visible when saved are turned back on; a panel that
                    // was already hidden stays hidden instead of being forced visible.
                    if(chart.TPOViewState.ShowOE)
                        chart.ShowOe = true;
                    if(chart.TPOViewState.ShowToolBar)
                        chart.ShowToolBar = true;
                    if(chart.TPOViewState.ShowVABar)
                        chart.ShowVABar = true;
                    if(chart.TPOViewState.ShowSideBar)
                        chart.ShowSideBar = true;
                    // Clearing after restore makes the next press hide again; skipping it would
                    // leave every later press in the restore branch.
                    chart.TPOViewState.ClearState();
                }
                else
                {
                    // The current flags are captured before anything is hidden; hiding first would
                    // save all false and the next press would restore nothing.
                    chart.TPOViewState.SaveState(chart.ShowOe, chart.ShowToolBar, chart.ShowVABar, chart.ShowSideBar);
                    chart.ShowOe = false;
                    chart.ShowToolBar = false;
                    chart.ShowVABar = false;
                    chart.ShowSideBar = false;
                }
            }
        }
    }
}
