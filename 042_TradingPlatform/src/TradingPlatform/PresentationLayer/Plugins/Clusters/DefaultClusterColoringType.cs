/*
 * Two-group coloring scheme: FIRST_GROUP and SECOND_GROUP each start with five unchecked
 * thresholds, and callers can replace these with their own lists. The Settings getter turns the
 * default colors and each level, with its session choice, into setting items whose names encode
 * the Id, group, kind and index. The setter parses those names back and updates the lists in
 * place. OnThemeChanged resets the defaults from the current theme and repaints every level. Color
 * lookups defer to the subclass's FindLevel and fall back to the defaults when it returns null.
 */
namespace TradingPlatform.PresentationLayer.Plugins.Clusters;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

abstract class DefaultClusterColoringType : ClusterColoringType
{
    protected const string FIRST_GROUP = "First_group";
    protected const string SECOND_GROUP = "Second_group";

    private Color _defaultTextColor;
    private Color _defaultFirstBackColor;
    private Color _defaulSecondBackColor;
    private string _id;

    /// <summary>
    /// Both keys are created in the constructor, so OnThemeChanged, Settings and the setter can
    /// index them directly without a key check.
    /// </summary>
    protected readonly Dictionary<string, List<ColorLevel>> _levelList;
    /// <summary>
    /// Returning null tells GetLeftColor and GetRightColor to use the default colors instead.
    /// </summary>
    protected abstract ClusterCustomColoringLevel FindLevel(long value, double maxVolume, double maxDelta, int side);

    protected virtual string FirstGroupSeparatorText => loc.key(Res.L);
    protected virtual string SecondGroupSeparatorText => loc.key(Res.LX);

    /// <summary>
    /// Default Color for text
    /// </summary>
    public Color DefaultTextColor { get => _defaultTextColor; protected set => _defaultTextColor = value; }
    /// <summary>
    /// Default Color for background
    /// </summary>
    public Color DefaultFirstBackColor { get => _defaultFirstBackColor; protected set => _defaultFirstBackColor = value; }
    /// <summary>
    /// Default Color for background
    /// </summary>
    public Color DefaultSecondBackColor { get => _defaulSecondBackColor; protected set => _defaulSecondBackColor = value; }

    /// <summary>
    /// Unique identificator
    /// </summary>
    public string Id { get => _id; private set => _id = value; }

    public DefaultClusterColoringType(string id)
    {
        Id = id;

        _levelList = new Dictionary<string, List<ColorLevel>>
        {
            { FIRST_GROUP, new List<ColorLevel> { Level(false, 15), Level(false, 25), Level(false, 50), Level(false, 70), Level(false,  90) } },
            { SECOND_GROUP, new List<ColorLevel> { Level(false, 15), Level(false, 25), Level(false, 50), Level(false, 70), Level(false,  90) } }
        };
    }

    /// <summary>
    /// Runs the id constructor first, then replaces both lists with copies made by ToList. Adding
    /// or removing entries later leaves the caller's lists unchanged, but the ColorLevel objects
    /// stay shared. A null list throws.
    /// </summary>
    public DefaultClusterColoringType(List<ColorLevel> sellLevels, List<ColorLevel> buyLevels, string id) : this(id)
    {
        _levelList[FIRST_GROUP] = sellLevels.ToList();
        _levelList[SECOND_GROUP] = buyLevels.ToList();
    }

    public override void OnThemeChanged()
    {
        DefaultTextColor = Application.Instance.Themes.SelectedTheme.PrimaryTextColor;
        // Defaults use alpha 127 of the theme colors, while the level backgrounds below use alpha
        // 204 of the same colors.
        DefaultFirstBackColor = Color.FromArgb(127, Application.Instance.Themes.SelectedTheme.SuccessColor);
        DefaultSecondBackColor = Color.FromArgb(127, Application.Instance.Themes.SelectedTheme.DangerColor);

        var backColorFirst = Color.FromArgb(204, Application.Instance.Themes.SelectedTheme.SuccessColor);
        var backColorSecond = Color.FromArgb(204, Application.Instance.Themes.SelectedTheme.DangerColor);

        // Overwrites the text and back colors of every level in both groups, replacing any colors
        // applied before this call.
        SetDefault(_levelList[FIRST_GROUP], DefaultTextColor, backColorFirst);
        SetDefault(_levelList[SECOND_GROUP], DefaultTextColor, backColorSecond);
    }

    public override IList<SettingItem> Settings
    {
        get
        {
            var settings = new List<SettingItem>();

            // The name is prefixed with Id, and the setter looks for this prefixed name first.
            var textStyleSettingItem = new SettingItemColor(Id + ItemType.TextStyle, DefaultTextColor)
            {
                ColorText = loc._(Res.MPG),
                Relation = Relation,
                Text = loc._(Res.Text),
                SeparatorGroup = SeparatorGroup
            };
            settings.Add(textStyleSettingItem);

            // One pair item carries both default back colors: Color1 for the first group and
            // Color2 for the second, which is how the setter reads them back.
            var backgroundSettingItem = new SettingItemPairColor(Id + ItemType.BackgroundStyle, new PairColor(DefaultFirstBackColor, DefaultSecondBackColor, loc._(Res.Z), loc._(Res.BackStyle)), 0)
            {
                Relation = Relation,
                Text = loc._(Res.Background),
                SeparatorGroup = SeparatorGroup
            };
            settings.Add(backgroundSettingItem);

            // Each level yields a level item and a session selector that share one separator.
            // Their names join Id, group, item kind and index with Res.COLON_SEPARATOR, the shape
            // that the setter and ParseLevel strip back off.
            for (var index = 0; index < _levelList[FIRST_GROUP].Count; index++)
            {
                // The sort index comes from the shared SeparatorGroup, or is 20 when there is
                // none.
                var separatorSell = new SettingItemSeparatorGroup($"{loc._(FirstGroupSeparatorText)}{Res.Level}{index + 1}", SeparatorGroup?.SortIndex ?? 20);

                var item = _levelList[FIRST_GROUP][index];
                // Increment is 10 to the power of minus NumericPrecision, so a precision of 2
                // gives 0.01.
                settings.Add(new SettingItemClusterColoringLevel($"{Id}{Res.COLON_SEPARATOR}{FIRST_GROUP}{Res.COLON_SEPARATOR}{ItemType.Level}{Res.COLON_SEPARATOR}{index}", item.Level, 0)
                {
                    Relation = Relation,
                    SeparatorGroup = separatorSell,
                    NumericPrecision = NumericPrecision,
                    Increment = (decimal)Math.Pow(10, -NumericPrecision)
                });

                var emptySelectItem = new SelectItem(Res.Empty, null);
                var sessionId = item.SessionsContainer?.Id;
                var sessionSelectItems = new List<SelectItem> { emptySelectItem };
                sessionSelectItems.AddRange(Core.Instance.CustomSessions.Select(s => new SelectItem(s.Name, s.Id)));
                // The first option carries a null value and means no session. It is selected when
                // the level has no session or its session id is not among the current custom
                // sessions.
                var selectItem = sessionSelectItems.FirstOrDefault(si => si.Value == sessionId) ?? sessionSelectItems.First();

                settings.Add(new SettingItemSelectorLocalized($"{Id}{Res.COLON_SEPARATOR}{FIRST_GROUP}{Res.COLON_SEPARATOR}{ItemType.Session}{Res.COLON_SEPARATOR}{index}", selectItem, sessionSelectItems)
                {
                    Text = loc._(Res.SessionContainer),
                    Relation = Relation,
                    SeparatorGroup = separatorSell
                });
            }

            // Repeats the first loop for SECOND_GROUP, differing only in group name, separator
            // text and sort index.
            for (var index = 0; index < _levelList[SECOND_GROUP].Count; index++)
            {
                var item = _levelList[SECOND_GROUP][index];

                // SortIndex + 1 stays null when SeparatorGroup is null, so the fallback 21
                // applies.
                var separatorBuy = new SettingItemSeparatorGroup($"{loc._(SecondGroupSeparatorText)}{Res.Level}{index + 1}", SeparatorGroup?.SortIndex + 1 ?? 21);

                settings.Add(new SettingItemClusterColoringLevel($"{Id}{Res.COLON_SEPARATOR}{SECOND_GROUP}{Res.COLON_SEPARATOR}{ItemType.Level}{Res.COLON_SEPARATOR}{index}", item.Level, 0)
                {
                    Relation = Relation,
                    SeparatorGroup = separatorBuy,
                    NumericPrecision = NumericPrecision,
                    Increment = (decimal)Math.Pow(10, -NumericPrecision)
                });

                var emptySelectItem = new SelectItem(Res.Empty, null);
                var sessionId = item.SessionsContainer?.Id;
                var sessionSelectItems = new List<SelectItem> { emptySelectItem };
                sessionSelectItems.AddRange(Core.Instance.CustomSessions.Select(s => new SelectItem(s.Name, s.Id)));
                var selectItem = sessionSelectItems.FirstOrDefault(si => si.Value == sessionId) ?? sessionSelectItems.First();
                settings.Add(new SettingItemSelectorLocalized($"{Id}{Res.COLON_SEPARATOR}{SECOND_GROUP}{Res.COLON_SEPARATOR}{ItemType.Session}{Res.COLON_SEPARATOR}{index}", selectItem, sessionSelectItems)
                {
                    Text = loc._(Res.SessionContainer),
                    Relation = Relation,
                    SeparatorGroup = separatorBuy
                });
            }

            return settings;
        }
        set
        {
            // Tries the Id-prefixed name first, then the unprefixed ItemType.TextStyle, then
            // ItemType.OldTextStyle. A missing item or one of another type leaves DefaultTextColor
            // as it is.
            var textStyleSettingItem = (value.GetItemByName(Id + ItemType.TextStyle)
                ?? value.GetItemByName(ItemType.TextStyle)
                ?? value.GetItemByName(ItemType.OldTextStyle)) as SettingItemColor;
            if (textStyleSettingItem != null)
            {
                DefaultTextColor = (Color)textStyleSettingItem.Value;
            }

            // The ?.Value means that a missing item, or a value that is not a PairColor, leaves
            // both back colors unchanged.
            var backStyleItem = (value.GetItemByName(Id + ItemType.BackgroundStyle)
                ?? value.GetItemByName(ItemType.BackgroundStyle)
                ?? value.GetItemByName(ItemType.OldBackgroundStyle))?.Value as PairColor;
            if (backStyleItem != null)
            {
                DefaultFirstBackColor = backStyleItem.Color1;
                DefaultSecondBackColor = backStyleItem.Color2;
            }

            foreach (var item in value)
            {
                // The group is found by substring match on the name. Items whose names contain
                // neither group constant are skipped.
                var groupName = item.Name.Contains(FIRST_GROUP) ? FIRST_GROUP : item.Name.Contains(SECOND_GROUP) ? SECOND_GROUP : null;

                if (groupName == null)
                {
                    continue;
                }

                var group = _levelList[groupName];

                // A level item must parse to an index and be a SettingItemClusterColoringLevel. An
                // index at or beyond the group's count is ignored rather than growing the list.
                if (item.Name.Contains(ItemType.Level) && ParseLevel(item.Name, groupName, out var index))
                {
                    if (item is SettingItemClusterColoringLevel levelItem)
                    {
                        if (group.Count <= index)
                        {
                            continue;
                        }

                        group[index].Level.UpdateLevel(levelItem.Value as ClusterCustomColoringLevel);
                        continue;
                    }
                }

                // The index is whatever remains after removing the Id, group and Session prefix. A
                // name that leaves non-numeric text is skipped.
                if (item.Name.Contains(ItemType.Session) && int.TryParse(item.Name.Replace($"{Id}{Res.COLON_SEPARATOR}{groupName}{Res.COLON_SEPARATOR}{ItemType.Session}{Res.COLON_SEPARATOR}", Res.EMPTY), out index))
                {
                    if (item?.Value is SelectItem sessionItem && group.Count > index)
                    {
                        // The selected value is used as the session id for the lookup. The empty
                        // option passes a null key.
                        group[index].SessionsContainer = Core.Instance.CustomSessions[sessionItem.Value?.ToString()];
                    }
                }
            }
        }
    }

    internal override Color GetLeftColor(long value, double maxVolume, double maxDelta, int side = 0)
    {
        // If FindLevel returns a level, its LeftColor is used. Otherwise DefaultTextColor is used,
        // whatever the side.
        var resultColor = FindLevel(value, maxVolume, maxDelta, side);

        if (resultColor != null)
        {
            return resultColor.LeftColor;
        }

        return DefaultTextColor;
    }

    internal override Color GetRightColor(long value, double maxVolume, double maxDelta, int side = 0)
    {
        var resultColor = FindLevel(value, maxVolume, maxDelta, side);

        if (resultColor != null)
        {
            return resultColor.RightColor;
        }

        // Side 0 maps to the first group's default back color. Any other side value, not only 1,
        // maps to the second.
        if (side == 0)
        {
            return DefaultFirstBackColor;
        }
        else
        {
            return DefaultSecondBackColor;
        }
    }

    /// <summary>
    /// Tries three name shapes in turn: the current Id, group, Level and index form, then the old
    /// prefix, then the new prefix. The sell prefixes apply to FIRST_GROUP and the buy prefixes to
    /// SECOND_GROUP. Each attempt removes the prefix and requires the rest to parse as an integer.
    /// If none parses, it returns false and index is 0.
    /// </summary>
    private bool ParseLevel(string parsedString, string group, out int index)
    {
        if (int.TryParse(parsedString.Replace($"{Id}{Res.COLON_SEPARATOR}{group}{Res.COLON_SEPARATOR}{ItemType.Level}{Res.COLON_SEPARATOR}", Res.EMPTY), out index))
        {
            return true;
        }

        if (int.TryParse(group == FIRST_GROUP ? parsedString.Replace(ItemType.OldSellLevel, Res.EMPTY) : parsedString.Replace(ItemType.OldBuyLevel, Res.EMPTY), out index))
        {
            return true;
        }

        if (int.TryParse(group == FIRST_GROUP ? parsedString.Replace(ItemType.NewSellLevel, Res.EMPTY) : parsedString.Replace(ItemType.NewBuyLevel, Res.EMPTY), out index))
        {
            return true;
        }

        return false;
    }
}
