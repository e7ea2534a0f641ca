/*
 * Presents the panel's container and clock options as one platform settings group and reads edited
 * values back. The Settings getter builds selector, color and boolean items from string fields
 * holding the current choices. The setter finds each item by name, stores its string, derives the
 * typed alignment and label placement, and then raises SettingsChanged. The typed TimeFormat,
 * ClockStyleType and containment properties compare those strings to fixed literals.
 * OnClockStyleChanged limits the label placement choices while the analog style is selected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace GlobalTimesPanel
{
    internal partial class PanelSettings : ICustomizable
    {
        /// <summary>
        /// The getter emits one group under this name and the setter looks it up by the same name,
        /// so both must match.
        /// </summary>
        private const string SettingsGroupName = "Container clocks settings";

        private const string LocalizationContext = "GlobalTimesPanel";

        /// <summary>
        /// The string fields hold the option text exactly as taken from the lists below; the typed
        /// properties parse them on each read.
        /// </summary>
        private string clockStyle;

        private string timeFormat;

        private string containmentStyle;

        private string overflowMode;

        private string horizontalAlignment;

        private string labelPlacement;

        private readonly List<string> containmentStyles;

        private readonly List<string> overflowModes;

        private readonly List<string> alignments;

        private readonly List<SelectItem> clockStyles;

        private readonly List<string> labelPlacements;

        private readonly List<string> timeFormats;

        /// <summary>
        /// Static, so every PanelSettings instance shares one close-confirmation flag.
        /// </summary>
        private static bool showConfirmationOnClosePanel;

        private Color containerColor;

        private NativeAlignment nativeAlignment;

        private ItemLabelPlacement itemLabelPlacment;

        public event Action<PanelSettings> SettingsChanged;

        private readonly string title = "Global Times Panel";

        public static bool ShowConfirmationOnClosePanel
        {
            get
            {
                return showConfirmationOnClosePanel;
            }
            set
            {
                showConfirmationOnClosePanel = value;
            }
        }

        private bool UseCloseConfirmation
        {
            get
            {
                return ShowConfirmationOnClosePanel;
            }
            set
            {
                ShowConfirmationOnClosePanel = value;
            }
        }

        public string Title
        {
            get
            {
                return title;
            }
        }

        public bool IsItemsContainmentSeparated
        {
            get
            {
                // Any value other than exactly "Separated", null included, counts as common
                // containment.
                return containmentStyle == "Separated";
            }
        }

        public bool IsItemsOverflowAutoNewLine
        {
            get
            {
                return overflowMode == "NewLine";
            }
        }

        public Color ContainerColor
        {
            get
            {
                return containerColor;
            }
            private set
            {
                containerColor = value;
            }
        }

        public NativeAlignment NativeAlignment
        {
            get
            {
                return nativeAlignment;
            }
            private set
            {
                nativeAlignment = value;
            }
        }

        public ItemLabelPlacement ItemLabelPlacment
        {
            get
            {
                return itemLabelPlacment;
            }
            private set
            {
                itemLabelPlacment = value;
            }
        }

        public TimeFormat TimeFormat
        {
            get
            {
                // Anything but exactly "24h", null included, gives AM/PM.
                if (!(timeFormat == "24h"))
                {
                    return TimeFormat.AMPM;
                }
                return TimeFormat.Hour24;
            }
        }

        public ClockStyleType ClockStyleType
        {
            get
            {
                // Anything but exactly "Digital" gives Analog.
                if (!(clockStyle == "Digital"))
                {
                    return ClockStyleType.Analog;
                }
                return ClockStyleType.Digital;
            }
        }

        public IList<SettingItem> Settings
        {
            get
            {
                // The outer list holds a single group item whose value is the items list built
                // below.
                List<SettingItem> settings = new List<SettingItem>();
                List<SettingItem> items = new List<SettingItem>();
                // Both separator groups are named "Sizes" and differ only in the second argument:
                // 0 for container items, 1 for clock items.
                SettingItemSeparatorGroup containerGroup = new SettingItemSeparatorGroup("Sizes", 0);
                items.Add(new SettingItemSelector("Containment style", containmentStyle, containmentStyles, 0)
                {
                    Text = loc._("Containment style", null, LocalizationContext),
                    SeparatorGroup = containerGroup
                });
                items.Add(new SettingItemSelector("Overflow clocks", overflowMode, overflowModes, 0)
                {
                    Text = loc._("Overflow clocks", null, LocalizationContext),
                    SeparatorGroup = containerGroup
                });
                items.Add(new SettingItemSelector("Horizontal Alignment", horizontalAlignment, alignments, 0)
                {
                    Text = loc._("Horizontal Alignment", null, LocalizationContext),
                    SeparatorGroup = containerGroup
                });
                items.Add(new SettingItemColor("Background color", ContainerColor, 0)
                {
                    Text = loc._("Background color", null, LocalizationContext),
                    ColorText = loc._("Color", null, LocalizationContext),
                    SeparatorGroup = containerGroup
                });
                SettingItemSeparatorGroup clocksGroup = new SettingItemSeparatorGroup("Sizes", 1);
                // The localized selector's value is a SelectItem, so the setter unwraps it with
                // .Value rather than reading a string.
                items.Add(new SettingItemSelectorLocalized("Clock style", clockStyle, clockStyles, 0)
                {
                    Text = loc._("Clock style", null, LocalizationContext),
                    SeparatorGroup = clocksGroup
                });
                // When "Clock style" changes, OnClockStyleChanged receives that item as the
                // changed item and this selector as the dependent item.
                items.Add(new SettingItemSelector("Labels placement", labelPlacement, labelPlacements, 0)
                {
                    Text = loc._("Labels placement", null, LocalizationContext),
                    SeparatorGroup = clocksGroup,
                    Relation = new SettingItemRelationAction(new Dictionary<string, SettingItemRelationCallback>
                    {
                        ["Clock style"] = new SettingItemRelationCallback(OnClockStyleChanged)
                    })
                });
                items.Add(new SettingItemSelector("Time Format", timeFormat, timeFormats, 0)
                {
                    Text = loc._("Time Format", null, LocalizationContext),
                    SeparatorGroup = clocksGroup,
                    Relation = new SettingItemRelationVisibility("Clock style", clockStyles[0])
                });
                // Shows the shared static flag, so every panel displays the same value.
                items.Add(new SettingItemBoolean("Display confirmation", UseCloseConfirmation, 100)
                {
                    Text = loc._("Display confirmation", null, LocalizationContext)
                });
                settings.Add(new SettingItemGroup(SettingsGroupName, items, 0));
                return settings;
            }
            set
            {
                // Items not found by name leave their fields unchanged, so a partial list updates
                // only what it contains.
                SettingsHolder holder = new SettingsHolder(value);
                if (holder.TryGetValue(SettingsGroupName, out SettingItem groupItem))
                {
                    SettingsHolder groupHolder = new SettingsHolder(groupItem.Value as IList<SettingItem>);
                    if (groupHolder.TryGetValue("Containment style", out SettingItem item))
                    {
                        containmentStyle = item.Value as string;
                    }
                    if (groupHolder.TryGetValue("Overflow clocks", out item))
                    {
                        overflowMode = item.Value as string;
                    }
                    if (groupHolder.TryGetValue("Horizontal Alignment", out item))
                    {
                        horizontalAlignment = item.Value as string;
                        // The string is stored first; a value outside Left, Center and Right keeps
                        // the previous NativeAlignment.
                        switch (item.Value as string)
                        {
                            case "Left":
                                NativeAlignment = NativeAlignment.Left;
                                break;
                            case "Center":
                                NativeAlignment = NativeAlignment.Center;
                                break;
                            case "Right":
                                NativeAlignment = NativeAlignment.Right;
                                break;
                        }
                    }
                    if (groupHolder.TryGetValue("Background color", out item))
                    {
                        // A direct cast: a value that is not a Color throws InvalidCastException,
                        // and a null value throws NullReferenceException.
                        ContainerColor = (Color)item.Value;
                    }
                    if (groupHolder.TryGetValue("Clock style", out item))
                    {
                        // Throws NullReferenceException if the value is not a SelectItem.
                        clockStyle = (item.Value as SelectItem).Value as string;
                    }
                    if (groupHolder.TryGetValue("Labels placement", out item))
                    {
                        labelPlacement = item.Value as string;
                        // Maps Left to Digital, Top to Stacked and Right to Compact; any other
                        // text keeps the previous placement.
                        switch (item.Value as string)
                        {
                            case "Left":
                                ItemLabelPlacment = ItemLabelPlacement.Digital;
                                break;
                            case "Top":
                                ItemLabelPlacment = ItemLabelPlacement.Stacked;
                                break;
                            case "Right":
                                ItemLabelPlacment = ItemLabelPlacement.Compact;
                                break;
                        }
                    }
                    if (groupHolder.TryGetValue("Time Format", out item))
                    {
                        timeFormat = item.Value as string;
                    }
                    // Only a user change is applied, so other value changes do not overwrite the
                    // flag shared by all panels.
                    if (groupHolder.TryGetValue("Display confirmation", out item)
                        && item.ValueChangingReason == SettingItemValueChangingReason.UserChange)
                    {
                        UseCloseConfirmation = (bool)item.Value;
                    }
                }
                // Raised even when the group is missing and nothing has changed.
                SettingsChanged?.Invoke(this);
            }
        }

        public PanelSettings()
        {
            containmentStyles = new List<string>
            {
                "Common",
                "Separated"
            };
            overflowModes = new List<string>
            {
                "Hidden",
                "NewLine"
            };
            alignments = new List<string>
            {
                "Left",
                "Right",
                "Center"
            };
            clockStyles = new List<SelectItem>
            {
                new SelectItem("Digital", "Digital"),
                new SelectItem("Analog", "Analog")
            };
            labelPlacements = new List<string>
            {
                "Left",
                "Top",
                "Right"
            };
            timeFormats = new List<string>
            {
                "24h",
                "AM/PM"
            };
            // Defaults: Separated, NewLine, Left alignment, Digital, Left labels, 24h.
            containmentStyle = containmentStyles[1];
            overflowMode = overflowModes[1];
            horizontalAlignment = alignments[0];
            // Reads the selected theme when the object is built, so Application.Instance must
            // already be available.
            ContainerColor = Application.Instance.Themes.SelectedTheme.WindowBackColor;
            // Stores the SelectItem's ToString text; ClockStyleType reports Digital only if that
            // text is exactly "Digital".
            clockStyle = clockStyles[0].ToString();
            labelPlacement = labelPlacements[0];
            timeFormat = timeFormats[0];
        }

        private bool OnClockStyleChanged(SettingItem changedItem, SettingItem dependentItem)
        {
            string style = (changedItem.Value as SelectItem).Value as string;
            SettingItemSelector selector = dependentItem as SettingItemSelector;
            if (style == "Analog")
            {
                // Take(2) keeps the first two entries in their current order. With the full list
                // (Left, Top, Right), Right is dropped, and a selected Right falls back to Left.
                selector.Items = selector.Items.Take(2);
                if ((string)selector.Value == "Right")
                {
                    selector.Value = "Left";
                }
            }
            else if (!selector.Items.Contains("Right"))
            {
                selector.Items = labelPlacements;
            }
            return true;
        }
    }
}
