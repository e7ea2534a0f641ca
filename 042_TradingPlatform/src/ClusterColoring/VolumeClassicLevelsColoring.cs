/*
 * Colors volume cluster cells from an ordered list of threshold levels, each of which can be
 * enabled and limited to a custom session. FindLevel walks the list, skips disabled levels and
 * levels whose session does not contain the bar time, keeps those whose threshold from
 * GetLevelValue is at or below the value, and returns the one with the greatest Value.
 * GetLeftColor and GetRightColor use that level's colors, or the default text and back colors when
 * nothing matches. The Settings getter emits one default color pair plus a level editor and a
 * session selector per level, and the setter reads them back by name and index. OnThemeChanged
 * refreshes the defaults from the selected theme and passes them to the levels through SetDefault.
 */
using System.Collections.Generic;
using System.Drawing;
using System;
using System.Linq;

using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;

using ClusterData;

namespace ClusterColoring;

class VolumeClassicLevelsColoring : ClusterLevelsColoring
{
    /// <summary>
    /// Used when no id is given; every setting name starts with the id, which lets this colorer
    /// find its own items in a settings list shared with other colorers.
    /// </summary>
    const string DefaultId = "Default";
    readonly string _id;

    /// <summary>
    /// Setting names carry a 0-based position in this list, so reordering it changes which stored
    /// setting applies to which level.
    /// </summary>
    readonly List<ClusterColoringLevelItem> _levels;

    private Color _defaultTextColor;
    public Color DefaultTextColor
    {
        get => _defaultTextColor;
        private set => _defaultTextColor = value;
    }

    private Color _defaultBackColor;
    public Color DefaultBackColor
    {
        get => _defaultBackColor;
        private set => _defaultBackColor = value;
    }

    public string Id { get => _id; }

    /// <summary>
    /// Builds six levels with thresholds 15, 25, 50, 70, 90 and 100, passing false and null colors
    /// to Level.
    /// </summary>
    public VolumeClassicLevelsColoring(string id = DefaultId)
    {
        _id = id;
        _levels = new()
        {
            Level(false, 15, null, null),
            Level(false, 25, null, null),
            Level(false, 50, null, null),
            Level(false, 70, null, null),
            Level(false, 90, null, null),
            Level(false, 100, null, null)
        };
    }

    /// <summary>
    /// The chained constructor first builds the six defaults; this body then replaces them with the
    /// caller's list, stored by reference.
    /// </summary>
    public VolumeClassicLevelsColoring(List<ClusterColoringLevelItem> levels, string id = DefaultId) : this(id)
    {
        _levels = levels;
    }

    public override void OnThemeChanged()
    {
        DefaultTextColor = Application.Instance.Themes.SelectedTheme.PrimaryTextColor;
        // The back color is the accent at alpha 127 (about half opacity), while the levels get the
        // accent at alpha 204 (80%).
        DefaultBackColor = Color.FromArgb(127,
            Application.Instance.Themes.SelectedTheme.AccentColor);

        Color color = Color.FromArgb(204, Application.Instance.Themes.SelectedTheme.AccentColor);
        SetDefault(_levels, DefaultTextColor, color);
    }

    #region Settings
    public override IList<SettingItem> Settings
    {
        get
        {
            List<SettingItem> settings =
            [
                new SettingItemPairColor(Id + g.pe.쒿쓏(), new PairColor(DefaultTextColor, DefaultBackColor, loc._(g.pe.쒲(), default, g.pe.쓢쒯()), loc._(g.pe.쒟(), default, g.pe.쓢쒯())))
            {
                Relation = Relation, Text = loc._(g.pe.쒿쒹(), default, g.pe.쓢쒯()),
                SeparatorGroup = SeparatorGroup
            }
            ];

            for (int i = 0; i < _levels.Count; i++)
            {
                // Each level gets its own group named with a 1-based number; the sort index comes
                // from the outer group, or 20 when there is none.
                SettingItemSeparatorGroup group = new($"{g.pe.쒿쒜()}{i + 1}", SeparatorGroup?.SortIndex ?? 20);

                var level = _levels[i];
                // The name ends in the 0-based index i, which TryParseLevelIndex recovers in the
                // setter.
                settings.Add(new SettingItemClusterColoringLevel(Id + g.pe.쒇쑾() + g.pe.쒿쒌() + g.pe.쒇쑾() + i, level.Level)
                {
                    Relation = Relation,
                    SeparatorGroup = group,
                    Increment = (decimal)Math.Pow(10, -NumericPrecision),
                    NumericPrecision = NumericPrecision
                });

                SelectItem select = new(g.pe.쓢쓜(), null);
                // The first entry has a null value, followed by every custom session by name and
                // id.
                List<SelectItem> sessions = [select, .. Core.Instance.CustomSessions.Select(x => new SelectItem(x.Name, x.Id))];
                // When the level has no session, or its session id is no longer listed, the first
                // (null) entry is selected.
                var session = sessions.FirstOrDefault(x => x.Value == level.SessionsContainer?.Id) ?? sessions.First();

                settings.Add(new SettingItemSelectorLocalized(Id + g.pe.쒇쑾() + g.pe.쒿쒿() + g.pe.쒇쑾() + i, session, sessions)
                {
                    Text = loc._(g.pe.쓢쒳(), default, g.pe.쓢쒯()),
                    Relation = Relation,
                    SeparatorGroup = group
                });
            }
            return settings;
        }
        set
        {
            // Tries the id-prefixed name first, then two unprefixed names.
            var item = value.GetItemByName(Id + g.pe.쒿쓏()) ??
                value.GetItemByName(g.pe.쒿쓮()) ??
                value.GetItemByName(g.pe.쒿쑾());

            if (item?.Value is PairColor pairColor)
            {
                DefaultTextColor = pairColor.Color1;
                DefaultBackColor = pairColor.Color2;
            }

            foreach (var setting in value)
            {
                int index;

                // A level setting is applied only when its name parses to an index; indices past
                // the end of the list are skipped instead of throwing.
                if (setting.Name.Contains(g.pe.쒿쒌()) && TryParseLevelIndex(setting.Name, out index))
                {
                    if (setting is SettingItemClusterColoringLevel level)
                    {
                        if (_levels.Count <= index)
                        {
                            continue;
                        }

                        // Updates the existing level object in place, so the list item and its
                        // session stay the same.
                        _levels[index].Level.UpdateLevel(level.Value as ClusterCustomColoringLevel);
                        continue;
                    }
                }

                if (setting.Name.Contains(g.pe.쒿쒿()))
                {
                    // Stripping the id and suffix must leave a plain integer, otherwise the
                    // setting is ignored.
                    if (int.TryParse(setting.Name.Replace(Id + g.pe.쒿쓎(), g.pe.쒥()), out index))
                    {
                        if (setting.Value is SelectItem selectItem)
                        {
                            if (_levels.Count > index)
                            {
                                _levels[index].SessionsContainer = Core.Instance.CustomSessions[selectItem.Value?.ToString()];
                            }
                        }
                    }
                }
            }
        }
    }
    #endregion

    internal override Color GetLeftColor(long time, double value, double delta, int digits = default)
    {
        var level = FindLevel(time, value, delta, digits);
        return level?.LeftColor ?? DefaultTextColor;
    }

    internal override Color GetRightColor(long time, double value, double delta, int digits = default)
    {
        var level = FindLevel(time, value, delta, digits);
        return level?.RightColor ?? DefaultBackColor;
    }


    /// <summary>
    /// For example, with enabled levels whose thresholds come out as 15, 25, 50 and 70 and a value
    /// of 60, the first three pass, 70 is skipped, and the level with Value 50 is returned.
    /// </summary>
    protected ClusterCustomColoringLevel FindLevel(long time, double value, double delta, int digits)
    {
        ClusterCustomColoringLevel level = default;

        foreach (var lvl in _levels)
        {
            if (!lvl.Level.IsChecked)
            {
                continue;
            }

            if (lvl.SessionsContainer is not null &&
                !lvl.SessionsContainer.ContainsDate(time))
            {
                continue;
            }

            var val = GetLevelValue(lvl.Level, delta);
            if (value < val)
            {
                continue;
            }

            // The first match seeds the result; after that the highest Value wins, so list order
            // does not matter.
            level ??= lvl.Level;
            if (level.Value < lvl.Level.Value)
            {
                level = lvl.Level;
            }
        }

        // Null when no level matches, which makes the callers use the default colors.
        return level;
    }

    /// <summary>
    /// Accepts two name forms; Replace removes the prefix, and int.TryParse succeeds only if the
    /// rest is a pure integer.
    /// </summary>
    private bool TryParseLevelIndex(string line, out int index) => int.TryParse(line.Replace(Id + g.pe.쒿쓤(), g.pe.쒥()), out index)
                                                || int.TryParse(line.Replace(Id + g.pe.쒿쒮(), g.pe.쒥()), out index);
}
