/*
 * Exposes a clock's configuration to the platform's settings editor and applies edited values back
 * to the clock. The Settings getter builds one settings group from the clock's current values. The
 * setter finds each value under the same key the getter used, copies whatever is present onto the
 * clock, then raises SettingsChanged. The constructor captures the clock and builds the time zone
 * list that the getter's selector offers, so it must run before Settings is read.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.Json;
using System.Linq;
using TradingPlatform.BusinessLayer;
using GlobalTimesPanel;

namespace Controllers
{
    internal partial class ClockController : ICustomizable
    {
        public const string Caption = "Clock settings";

        public string Title => a.k.쒷();

        /// <summary>
        /// Built once in the constructor from the system time zones, with the display name as text
        /// and the zone Id as value, so a selection carries the Id that the setter looks up.
        /// </summary>
        private readonly List<SelectItem> timeZoneItems;
        private readonly GlobalTimesPanel.Clock clock;
        /// <summary>
        /// Backing delegate for SettingsChanged; the Settings setter invokes it at its end.
        /// </summary>
        private Action<ClockController>? settingsChanged;

        public event Action<ClockController>? SettingsChanged
        {
            add => settingsChanged += value!;
            remove => settingsChanged -= value!;
        }

        public GlobalTimesPanel.Clock Clock => clock;

        public IList<SettingItem> Settings
        {
            get
            {
                var settings = new List<SettingItem>();
                // Holds every item, and the single SettingItemGroup added to settings wraps it, so
                // callers get a one-element list.
                var list = new List<SettingItem>(); // list setting group setting items;

                var groupSeparator = new SettingItemSeparatorGroup(a.k.쒁());

                // Type, TimeFormat, SortIndex and RowIndex are stored but hidden, so they
                // round-trip through saved settings without appearing in the editor; Type and
                // TimeFormat travel as enum names that the setter parses back.
                list.Add(new SettingItemString(a.k.쓝(), clock.Type.ToString()) { VisibilityMode = VisibilityMode.Hidden });
                list.Add(new SettingItemString(a.k.쓎(), clock.TimeFormat.ToString()) { VisibilityMode = VisibilityMode.Hidden });
                list.Add(new SettingItemInteger(a.k.쒙(), clock.SortIndex) { VisibilityMode = VisibilityMode.Hidden });
                list.Add(new SettingItemInteger(a.k.쓍(), clock.RowIndex) { VisibilityMode = VisibilityMode.Hidden });
                // The current selection is built from the clock's own zone with the same
                // DisplayName and Id pair used by the entries in timeZoneItems.
                list.Add(new SettingItemSelectorLocalized(a.k.쓞(),
                                                          new SelectItem(clock.TimeZoneInfo.DisplayName,
                                                                         clock.TimeZoneInfo.Id),
                                                          timeZoneItems)
                { Text = loc._(a.k.쓞(), null, a.k.쓐()), SeparatorGroup = groupSeparator });
                list.Add(new SettingItemString(a.k.쓄(), clock.Name) { Text = loc._(a.k.쒵(), null, a.k.쓐()), SeparatorGroup = groupSeparator });
                list.Add(new SettingItemColor(a.k.쒲(), clock.LabelColor) { Text = loc._(a.k.쒟(), null, a.k.쓐()), ColorText = loc._(a.k.쒫(), null, a.k.쓐()), SeparatorGroup = groupSeparator });
                list.Add(new SettingItemAlignment(a.k.쓳(), clock.LabelAlignment) { Text = loc._(a.k.쒑(), null, a.k.쓐()), SeparatorGroup = groupSeparator });
                list.Add(new SettingItemFont(a.k.쓌(), clock.LabelFont) { Text = loc._(a.k.쓑(), null, a.k.쓐()), SeparatorGroup = groupSeparator });

                // A second separator group, built with an extra argument of 1, holds the value
                // styling apart from the label styling above.
                var groupSeparator2 = new SettingItemSeparatorGroup(a.k.쒁(), 1);

                list.Add(new SettingItemColor(a.k.쒐(), clock.ValueColor) { Text = loc._(a.k.쓷(), null, a.k.쓐()), ColorText = loc._(a.k.쒫(), null, a.k.쓐()), SeparatorGroup = groupSeparator2 });
                // For an analog clock the value alignment and font are hidden, while the value
                // color stays visible.
                var IsAnalog = clock.Type == ClockStyleType.Analog ? VisibilityMode.Hidden : VisibilityMode.Visible;
                list.Add(new SettingItemAlignment(a.k.쓵(), clock.ValueAlignment) { Text = loc._(a.k.쒢(), null, a.k.쓐()), SeparatorGroup = groupSeparator2 ,VisibilityMode = IsAnalog});
                list.Add(new SettingItemFont(a.k.쓡(), clock.ValueFont) { Text = loc._(a.k.쓒(), null, a.k.쓐()), SeparatorGroup = groupSeparator2 , VisibilityMode = IsAnalog });

                settings.Add(new SettingItemGroup(a.k.쒷(), list));
                return settings;
            }
            set
            {
                // A null list changes nothing and raises no event.
                if (value == null)
                {
                    return;
                }

                SettingsHolder settings = new SettingsHolder(value);

                // If the group is missing, the clock is left unchanged, but SettingsChanged still
                // fires below.
                if (settings.TryGetValue(a.k.쒷(), out SettingItem item)) // clock settings group
                {
                    // Each subitem is applied only when present, so a partial list leaves the
                    // other clock properties as they were.
                    Dictionary<string, SettingItem> subitems = new SettingsHolder(item.Value as IList<SettingItem>);

                    if (subitems.TryGetValue(a.k.쓍(), out SettingItem subitem))
                    {
                        clock.RowIndex = (int)subitem.Value;
                    }
                    if (subitems.TryGetValue(a.k.쒙(), out subitem))
                    {
                        clock.SortIndex = (int)subitem.Value;
                    }

                    if (subitems.TryGetValue(a.k.쓞(), out subitem))
                    {
                        // A SelectItem is matched by zone Id and a plain string by display name;
                        // either way an unknown zone falls back to UTC, so an Id absent from this
                        // machine's zone list gives TimeZoneInfo.Utc.
                        if (subitem.Value is SelectItem selectedItem)
                        {
                            var ZoneId = selectedItem?.Value as string;
                            clock.TimeZoneInfo = TimeZoneInfo.GetSystemTimeZones().FirstOrDefault(o => o.Id == ZoneId) ?? TimeZoneInfo.Utc;
                        }
                        else
                        {
                            var en = subitem.Value as string;
                            clock.TimeZoneInfo = TimeZoneInfo.GetSystemTimeZones().FirstOrDefault(o => o.DisplayName == en) ?? TimeZoneInfo.Utc;
                        }
                    }

                    if (subitems.TryGetValue(a.k.쓄(), out subitem))
                    {
                        clock.Name = subitem.Value as string;
                    }
                    if (subitems.TryGetValue(a.k.쒲(), out subitem))
                    {
                        clock.LabelColor = (Color)subitem.Value;
                    }
                    if (subitems.TryGetValue(a.k.쓳(), out subitem))
                    {
                        clock.LabelAlignment = (NativeAlignment)subitem.Value;
                    }
                    if (subitems.TryGetValue(a.k.쓌(), out subitem))
                    {
                        clock.LabelFont = subitem.Value as Font;
                    }
                    if (subitems.TryGetValue(a.k.쒐(), out subitem))
                    {
                        clock.ValueColor = (Color)subitem.Value;
                    }
                    if (subitems.TryGetValue(a.k.쓵(), out subitem))
                    {
                        clock.ValueAlignment = (NativeAlignment)subitem.Value;
                    }
                    if (subitems.TryGetValue(a.k.쓡(), out subitem))
                    {
                        clock.ValueFont = subitem.Value as Font;
                    }
                    if (subitems.TryGetValue(a.k.쓝(), out subitem))
                    {
                        var selectedValue = subitem.Value as string;
                        // Enum.Parse expects the name the getter wrote, such as "Analog" for
                        // ClockStyleType.Analog.
                        clock.Type = (ClockStyleType)Enum.Parse(typeof(ClockStyleType), selectedValue);
                    }
                    if (subitems.TryGetValue(a.k.쓎(), out subitem))
                    {
                        var selectedValue = subitem.Value as string;
                        clock.TimeFormat = (TimeFormat)Enum.Parse(typeof(TimeFormat), selectedValue);
                    }
                }

                // Raised after every non-null assignment, so listeners can rebuild views from the
                // updated clock.
                settingsChanged?.Invoke(this);
            }
        }

        public ClockController(GlobalTimesPanel.Clock clock)
        {
            this.clock = clock;
            timeZoneItems = [.. TimeZoneInfo.GetSystemTimeZones().Select(c => new SelectItem(c.DisplayName, c.Id))];
        }
    }
}
