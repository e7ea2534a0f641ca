/*
 * Holds the on/off state of eight panel layout flags and exposes them as boolean setting items so
 * the platform's ICustomizable mechanism can store and restore them. Save records every flag at
 * once and raises HasSavedState, and Reset clears them all. The Settings getter turns the flags
 * into items, and the setter reads them back. Only ShowPositionBar and DayMapVisible can be
 * written from elsewhere in the assembly; the other flags change only through Save, Reset or the
 * Settings setter.
 */
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace LadderViewPanel;
internal class PanelLayoutSettings : ICustomizable
{
    private bool showOE;
    public bool ShowOE
    {
        get
        {
            return showOE;
        }
        private set
        {
            showOE = value;
        }
    }
    private bool showBottomTotalBar;
    public bool ShowBottomTotalBar
    {
        get
        {
            return showBottomTotalBar;
        }
        private set
        {
            showBottomTotalBar = value;
        }
    }
    private bool showLevel1ToolBar;
    public bool ShowLevel1ToolBar
    {
        get
        {
            return showLevel1ToolBar;
        }
        private set
        {
            showLevel1ToolBar = value;
        }
    }
    private bool showTableHeader;
    public bool ShowTableHeader
    {
        get
        {
            return showTableHeader;
        }
        private set
        {
            showTableHeader = value;
        }
    }
    private bool showTopToolBar;
    public bool ShowTopToolBar
    {
        get
        {
            return showTopToolBar;
        }
        private set
        {
            showTopToolBar = value;
        }
    }
    private bool showPositionBar;
    public bool ShowPositionBar
    {
        get
        {
            return showPositionBar;
        }
        internal set
        {
            showPositionBar = value;
        }
    }
    private bool dayMapVisible;
    public bool DayMapVisible
    {
        get
        {
            return dayMapVisible;
        }
        internal set
        {
            dayMapVisible = value;
        }
    }
    private bool hasSavedState;
    public bool HasSavedState
    {
        get
        {
            return hasSavedState;
        }
        private set
        {
            hasSavedState = value;
        }
    }

    /// <summary>
    /// The arguments are positional and all boolean, so the compiler cannot catch a swap;
    /// showTopToolBar comes before showTableHeader here, unlike the field order. Example:
    /// Save(true, false, false, true, false, false, false) turns on ShowOE and ShowTopToolBar only,
    /// and sets HasSavedState to true. That flag is what tells a recorded layout apart from the
    /// all-false state Reset leaves.
    /// </summary>
    internal void Save(bool showOE, bool showBottomTotalBar, bool showLevel1ToolBar, bool showTopToolBar, bool showTableHeader, bool showPositionBar, bool dayMapVisible)
    {
        ShowOE = showOE;
        ShowBottomTotalBar = showBottomTotalBar;
        ShowLevel1ToolBar = showLevel1ToolBar;
        ShowTopToolBar = showTopToolBar;
        ShowTableHeader = showTableHeader;
        ShowPositionBar = showPositionBar;
        DayMapVisible = dayMapVisible;
        HasSavedState = true;
    }

    /// <summary>
    /// Returns every flag to false, HasSavedState included, which matches a new instance because
    /// the backing fields start at their default of false.
    /// </summary>
    internal void Reset()
    {
        ShowOE = false;
        ShowBottomTotalBar = false;
        ShowLevel1ToolBar = false;
        ShowTopToolBar = false;
        ShowTableHeader = false;
        ShowPositionBar = false;
        DayMapVisible = false;
        HasSavedState = false;
    }

    public IList<SettingItem> Settings
    {
        get
        {
            // Builds a new list on each read, one SettingItemBoolean per flag, eight in all. Each
            // key here must match the one the setter looks up, or a stored value will not be
            // restored.
            return new List<SettingItem>
            {
                new SettingItemBoolean(a.k.쓑(), ShowOE),
                new SettingItemBoolean(a.k.쒐(), ShowBottomTotalBar),
                new SettingItemBoolean(a.k.쓷(), ShowLevel1ToolBar),
                new SettingItemBoolean(a.k.쓵(), ShowTableHeader),
                new SettingItemBoolean(a.k.쒢(), ShowTopToolBar),
                new SettingItemBoolean(a.k.쓡(), ShowPositionBar),
                new SettingItemBoolean(a.k.쓒(), DayMapVisible),
                new SettingItemBoolean(a.k.쓹(), HasSavedState),
            };
        }
        set
        {
            // Wraps the incoming list so that items can be looked up by key.
            var dictionary = new SettingsHolder(value);
            // A flag is applied only when its key is present and its value is a bool. A missing
            // key or a value of another type leaves the current value as it is rather than
            // resetting it, so a partial list updates only the flags it contains.
            if (dictionary.TryGetValue(a.k.쓑(), out var showOESetting) && showOESetting.Value is bool showOE)
            {
                ShowOE = showOE;
            }

            if (dictionary.TryGetValue(a.k.쒐(), out var showBottomTotalBarSetting) && showBottomTotalBarSetting.Value is bool showBottomTotalBar)
            {
                ShowBottomTotalBar = showBottomTotalBar;
            }

            if (dictionary.TryGetValue(a.k.쓷(), out var showLevel1ToolBarSetting) && showLevel1ToolBarSetting.Value is bool showLevel1ToolBar)
            {
                ShowLevel1ToolBar = showLevel1ToolBar;
            }

            if (dictionary.TryGetValue(a.k.쓵(), out var showTableHeaderSetting) && showTableHeaderSetting.Value is bool showTableHeader)
            {
                ShowTableHeader = showTableHeader;
            }

            if (dictionary.TryGetValue(a.k.쒢(), out var showTopToolBarSetting) && showTopToolBarSetting.Value is bool showTopToolBar)
            {
                ShowTopToolBar = showTopToolBar;
            }

            if (dictionary.TryGetValue(a.k.쓡(), out var showPositionBarSetting) && showPositionBarSetting.Value is bool showPositionBar)
            {
                ShowPositionBar = showPositionBar;
            }

            if (dictionary.TryGetValue(a.k.쓒(), out var dayMapVisibleSetting) && dayMapVisibleSetting.Value is bool dayMapVisible)
            {
                DayMapVisible = dayMapVisible;
            }

            // HasSavedState is read back too, so a layout that was recorded through Save still
            // reports saved state after loading.
            if (dictionary.TryGetValue(a.k.쓹(), out var hasSavedStateSetting) && hasSavedStateSetting.Value is bool hasSavedState)
            {
                HasSavedState = hasSavedState;
            }
        }
    }
}
