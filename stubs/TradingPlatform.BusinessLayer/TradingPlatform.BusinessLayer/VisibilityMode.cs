// Stand-in for the trading platform's API: when a setting item is shown (User: in the settings that the user edits;
// Level2: among the advanced ones; Both: in the simple and the advanced settings of a connection; Auto: as its group
// decides).
namespace TradingPlatform.BusinessLayer
{
    public enum VisibilityMode
    {
        Visible,
        AlwaysInvisible,
        Hidden,
        Invisible,
        HiddenInTable,
        OnlyExpand,
        VisibleLocked,
        Modal,
        Group,
        ExpertOnly,
        User,
        HideRestore,
        NeverVisible,
        Auto,
        Both,
        /// <summary>Shown folded (a group whose items show when opened).</summary>
        Collapsed,
        /// <summary>Shown as a group that the user may open.</summary>
        Expandable,
        /// <summary>Shown but not editable.</summary>
        Disable,
        /// <summary>Hidden by the user (the panel's own setting).</summary>
        ManuallyHidden,
        Level2,
        Advanced = Level2,
        Enabled,
        ReadOnly,
        Static,
        /// <summary>Shown as usual (in the settings that the user edits).</summary>
        Regular = Visible,
        Default = Visible,
        HiddenFromUser = Hidden,
        Hide = Hidden,
        Never = AlwaysInvisible,
        Always = Visible,
        HideInInterface = Hidden,
        OnlyReadable = VisibleLocked,
        /// <summary>Shown once for all the items of its name (an item that a list repeats).</summary>
        ManyInstances = Enabled + 1,
        NotVisible = Invisible,
        AlwaysVisible = Visible,
        Content = Hidden,
        HiddenExtended = Hidden,
        Simple = Visible,
        /// <summary>Shown in the platform's own screens but not in a plug-in's settings (a value the plug-in keeps for itself).</summary>
        ExceptPlugins = ManyInstances + 1,
        OnlyPlatform = ExceptPlugins,
        /// <summary>Hidden where settings are shown to automated strategies.</summary>
        HiddenInAutomated = ManyInstances + 2,
        /// <summary>Kept with the settings and read by code, not shown to the user.</summary>
        Access = ManyInstances + 3,
        /// <summary>Shown among the general settings of a plug-in type (shared by all its panels).</summary>
        Generic = ManyInstances + 4,
        /// <summary>Shown only in a plug-in's own settings (not in the platform's screens).</summary>
        OnlyPlugins = ManyInstances + 5,
        /// <summary>A group shown as a drop-down of its items (out of the settings grid).</summary>
        Combobox = ManyInstances + 6,
        /// <summary>Shown only among the appearance settings (a hidden column's look).</summary>
        Appearance = ManyInstances + 7,
    }
}
