/*
 * Keeps a chart time scale's settings: for each of six calendar granularities, minute through
 * year, a visibility flag, a color, a width, a line style and the pens built from them, plus fonts
 * and colors for the scale text. Color setters update both pens of a granularity, while width and
 * style setters touch only the main pen. The Settings getter packs all of this into one nested
 * group of setting items, and its setter reads the same keys back, leaving any value whose key is
 * absent unchanged. ThemeChanged can reset the colors to the selected theme. A small class at the
 * end pairs a pen with an x-coordinate.
 */
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// Besides its own separator members, reads and writes ScaleFont, the scale colors and the
    /// scale grid members of ChartBaseScaleRendererSettings.
    /// </summary>
    public class ChartTimeScaleRendererSettings : ChartBaseScaleRendererSettings
    {
        /// <summary>
        /// Minute, hour and day separators start hidden, while week, month and year, declared
        /// further down, start visible; these flags are plain fields and change no pen.
        /// </summary>
        public bool DaySeparatorsVisibility = false;
        public bool HourSeparatorsVisibility = false;
        public bool MinuteSeparatorsVisibility = false;


        /// <summary>
        /// Backing colors start at the selected theme's accent color and are assigned directly, so
        /// the pens get that accent color from their own construction rather than through the
        /// setters.
        /// </summary>
        private Color minuteSeparatorsColor = Application.Instance.Themes.SelectedTheme.AccentColor;
        private Color hourSeparatorsColor = Application.Instance.Themes.SelectedTheme.AccentColor;
        private Color daySeparatorsColor = Application.Instance.Themes.SelectedTheme.AccentColor;
        private Color weekSeparatorsColor = Application.Instance.Themes.SelectedTheme.AccentColor;
        private Color monthSeparatorsColor = Application.Instance.Themes.SelectedTheme.AccentColor;
        private Color yearSeparatorsColor = Application.Instance.Themes.SelectedTheme.AccentColor;
        /// <summary>
        /// Writing a color stores it and copies it onto both pens of this granularity, the main
        /// separator pen and the border pen. The main pen is assigned only in the constructor, so
        /// this setter needs the constructor to have run.
        /// </summary>
        public Color MinuteSeparatorsColor
        {
            get => minuteSeparatorsColor;
            set
            {
                minuteSeparatorsColor = value;
                minuteSeparatorsPen.Color = minuteSeparatorsColor;
                minuteBorderSeparatorsPen.Color = minuteSeparatorsColor;
            }
        }

        /// <summary>
        /// Same pattern as MinuteSeparatorsColor, applied to the two hour pens.
        /// </summary>
        public Color HourSeparatorsColor
        {
            get => hourSeparatorsColor;
            set
            {
                hourSeparatorsColor = value;
                hourSeparatorsPen.Color = hourSeparatorsColor;
                hourBorderSeparatorsPen.Color = hourSeparatorsColor;
            }
        }

        /// <summary>
        /// Same pattern, applied to the two day pens.
        /// </summary>
        public Color DaySeparatorsColor
        {
            get => daySeparatorsColor;
            set
            {
                daySeparatorsColor = value;
                daySeparatorsPen.Color = daySeparatorsColor;
                dayBorderSeparatorsPen.Color = daySeparatorsColor;
            }
        }

        public Color WeekSeparatorsColor
        {
            get => weekSeparatorsColor;
            set
            {
                weekSeparatorsColor = value;
                weekSeparatorsPen.Color = weekSeparatorsColor;
                weekBorderSeparatorsPen.Color = weekSeparatorsColor;
            }
        }

        public Color MonthSeparatorsColor
        {
            get => monthSeparatorsColor;
            set
            {
                monthSeparatorsColor = value;
                monthSeparatorsPen.Color = monthSeparatorsColor;
                monthBorderSeparatorsPen.Color = monthSeparatorsColor;
            }
        }

        public Color YearSeparatorsColor
        {
            get => yearSeparatorsColor;
            set
            {
                yearSeparatorsColor = value;
                yearSeparatorsPen.Color = yearSeparatorsColor;
                yearBorderSeparatorsPen.Color = yearSeparatorsColor;
            }
        }

        /// <summary>
        /// Border pens start with the accent color and follow later color changes through the color
        /// properties. Neither the width nor the style properties touch them, so they keep the
        /// width and style they were created with.
        /// </summary>
        public Pen minuteBorderSeparatorsPen = new Pen(Application.Instance.Themes.SelectedTheme.AccentColor);
        public Pen hourBorderSeparatorsPen = new Pen(Application.Instance.Themes.SelectedTheme.AccentColor);
        public Pen dayBorderSeparatorsPen = new Pen(Application.Instance.Themes.SelectedTheme.AccentColor);
        public Pen weekBorderSeparatorsPen = new Pen(Application.Instance.Themes.SelectedTheme.AccentColor);
        public Pen monthBorderSeparatorsPen = new Pen(Application.Instance.Themes.SelectedTheme.AccentColor);
        public Pen yearBorderSeparatorsPen = new Pen(Application.Instance.Themes.SelectedTheme.AccentColor);


        /// <summary>
        /// Widths start at 1. Each setter stores the int and copies it onto the main pen only,
        /// where it becomes the pen's float width.
        /// </summary>
        private int minuteSeparatorsWidth = 1;
        private int hourSeparatorsWidth = 1;
        private int daySeparatorsWidth = 1;
        private int weekSeparatorsWidth = 1;
        private int monthSeparatorsWidth = 1;
        private int yearSeparatorsWidth = 1;
        /// <summary>
        /// The value is not range-checked here; whatever int arrives, including zero, goes straight
        /// to the pen.
        /// </summary>
        public int MinuteSeparatorsWidth
        {
            get => minuteSeparatorsWidth;
            set
            {
                minuteSeparatorsWidth = value;
                minuteSeparatorsPen.Width = minuteSeparatorsWidth;
            }
        }

        public int HourSeparatorsWidth
        {
            get => hourSeparatorsWidth;
            set
            {
                hourSeparatorsWidth = value;
                hourSeparatorsPen.Width = hourSeparatorsWidth;
            }
        }

        public int DaySeparatorsWidth
        {
            get => daySeparatorsWidth;
            set
            {
                daySeparatorsWidth = value;
                daySeparatorsPen.Width = daySeparatorsWidth;
            }
        }

        public int WeekSeparatorsWidth
        {
            get => weekSeparatorsWidth;
            set
            {
                weekSeparatorsWidth = value;
                weekSeparatorsPen.Width = weekSeparatorsWidth;
            }
        }

        public int MonthSeparatorsWidth
        {
            get => monthSeparatorsWidth;
            set
            {
                monthSeparatorsWidth = value;
                monthSeparatorsPen.Width = monthSeparatorsWidth;
            }
        }

        public int YearSeparatorsWidth
        {
            get => yearSeparatorsWidth;
            set
            {
                yearSeparatorsWidth = value;
                yearSeparatorsPen.Width = yearSeparatorsWidth;
            }
        }

        /// <summary>
        /// Week, month and year separators start visible, unlike the finer granularities declared
        /// at the top.
        /// </summary>
        public bool MonthSeparatorsVisibility = true;
        public bool YearSeparatorsVisibility = true;
        public bool WeekSeparatorsVisibility = true;

        /// <summary>
        /// Styles are kept as int and cast to LineStyle whenever a pen is processed; every
        /// granularity starts at 3.
        /// </summary>
        private int minuteSeparatorsStyle = 3;
        private int hourSeparatorsStyle = 3;
        private int daySeparatorsStyle = 3;
        private int weekSeparatorsStyle = 3;
        private int monthSeparatorsStyle = 3;
        private int yearSeparatorsStyle = 3;
        /// <summary>
        /// Passes the current main pen and the new style to Utils.ProcessPen and stores the pen it
        /// returns back in the field, so code should read the field again after a style change. The
        /// border pen is not passed along.
        /// </summary>
        public int MinuteSeparatorsStyle
        {
            get => minuteSeparatorsStyle;
            set
            {
                minuteSeparatorsStyle = value;
                minuteSeparatorsPen = Utils.ProcessPen(minuteSeparatorsPen, (LineStyle)minuteSeparatorsStyle);
            }
        }

        public int HourSeparatorsStyle
        {
            get => hourSeparatorsStyle;
            set
            {
                hourSeparatorsStyle = value;
                hourSeparatorsPen = Utils.ProcessPen(hourSeparatorsPen, (LineStyle)hourSeparatorsStyle);
            }
        }

        public int DaySeparatorsStyle
        {
            get => daySeparatorsStyle;
            set
            {
                daySeparatorsStyle = value;
                daySeparatorsPen = Utils.ProcessPen(daySeparatorsPen, (LineStyle)daySeparatorsStyle);
            }
        }

        public int WeekSeparatorsStyle
        {
            get => weekSeparatorsStyle;
            set
            {
                weekSeparatorsStyle = value;
                weekSeparatorsPen = Utils.ProcessPen(weekSeparatorsPen, (LineStyle)weekSeparatorsStyle);
            }
        }

        public int MonthSeparatorsStyle
        {
            get => monthSeparatorsStyle;
            set
            {
                monthSeparatorsStyle = value;
                monthSeparatorsPen = Utils.ProcessPen(monthSeparatorsPen, (LineStyle)monthSeparatorsStyle);
            }
        }

        public int YearSeparatorsStyle
        {
            get => yearSeparatorsStyle;
            set
            {
                yearSeparatorsStyle = value;
                yearSeparatorsPen = Utils.ProcessPen(yearSeparatorsPen, (LineStyle)yearSeparatorsStyle);
            }
        }
        //settings for text Date time separator
        public Color textSeparatoeColor = Application.Instance.Themes.SelectedTheme.ActiveTextColor;
        /// <summary>
        /// Font for the emphasized date labels: the default control font's family at 10 pixels,
        /// bold. The Settings setter restores this same font whenever an incoming font is not
        /// measured in pixels.
        /// </summary>
        public Font TimeScaleImportantDatesFont = new Font(Control.DefaultFont.Name, 10, FontStyle.Bold, GraphicsUnit.Pixel);

        /// <summary>
        /// These main pens have no initializer; the constructor is the only place they are first
        /// assigned.
        /// </summary>
        public Pen minuteSeparatorsPen;
        public Pen hourSeparatorsPen;
        public Pen daySeparatorsPen;
        public Pen weekSeparatorsPen;
        public Pen monthSeparatorsPen;
        public Pen yearSeparatorsPen;
        /// <summary>
        /// Field initializers have already run when this body executes, so every style field holds
        /// 3 and each main pen is built from a new accent-colored pen run through Utils.ProcessPen
        /// with that style. No width or color setter is called, so the width fields are not copied
        /// onto these pens here.
        /// </summary>
        public ChartTimeScaleRendererSettings()
        {
            minuteSeparatorsPen = Utils.ProcessPen(new Pen(Application.Instance.Themes.SelectedTheme.AccentColor), (LineStyle)minuteSeparatorsStyle);
            hourSeparatorsPen = Utils.ProcessPen(new Pen(Application.Instance.Themes.SelectedTheme.AccentColor), (LineStyle)hourSeparatorsStyle);
            daySeparatorsPen = Utils.ProcessPen(new Pen(Application.Instance.Themes.SelectedTheme.AccentColor), (LineStyle)daySeparatorsStyle);
            weekSeparatorsPen = Utils.ProcessPen(new Pen(Application.Instance.Themes.SelectedTheme.AccentColor), (LineStyle)weekSeparatorsStyle);
            monthSeparatorsPen = Utils.ProcessPen(new Pen(Application.Instance.Themes.SelectedTheme.AccentColor), (LineStyle)monthSeparatorsStyle);
            yearSeparatorsPen = Utils.ProcessPen(new Pen(Application.Instance.Themes.SelectedTheme.AccentColor), (LineStyle)yearSeparatorsStyle);
        }

        /// <summary>
        /// The base class handles the theme change first; this override adds the time-scale colors
        /// on top of it.
        /// </summary>
        public override void ThemeChanged(bool applyToTable)
        {
            base.ThemeChanged(applyToTable);

            // Colors are reset only while Utils.ResetLayouts is set; otherwise user-chosen colors
            // survive a theme change.
            if (Utils.ResetLayouts)
            {
                // Axis and grid both take the theme's middle back color, background the secondary
                // back color and text the secondary text color.
                ScaleAxisColor = Application.Instance.Themes.SelectedTheme.MiddleBackColor;
                ScaleBackColor = Application.Instance.Themes.SelectedTheme.SecondaryBackColor;
                ScaleTextColor = Application.Instance.Themes.SelectedTheme.SecondaryTextColor;
                ScaleGridColor = Application.Instance.Themes.SelectedTheme.MiddleBackColor;
                // Going through the color properties rather than the fields refreshes both pens of
                // each granularity; widths, styles and visibility stay as they were.
                MinuteSeparatorsColor = Application.Instance.Themes.SelectedTheme.AccentColor;
                HourSeparatorsColor = Application.Instance.Themes.SelectedTheme.AccentColor;
                DaySeparatorsColor = Application.Instance.Themes.SelectedTheme.AccentColor;
                WeekSeparatorsColor = Application.Instance.Themes.SelectedTheme.AccentColor;
                MonthSeparatorsColor = Application.Instance.Themes.SelectedTheme.AccentColor;
                YearSeparatorsColor = Application.Instance.Themes.SelectedTheme.AccentColor;
                textSeparatoeColor = Application.Instance.Themes.SelectedTheme.ActiveTextColor;
            }
        }

        /// <summary>
        /// Getter and setter share the item IDs from Constants. Everything is nested inside one
        /// SettingItemGroup keyed Constants.TextId, so the setter must find that key before it
        /// reads anything else.
        /// </summary>
        public override IList<SettingItem> Settings
        {
            get
            {
                List<SettingItem> textSettings = new List<SettingItem>();
                SettingItemSeparatorGroup separatorGroup = new SettingItemSeparatorGroup(loc._("Text"), 10);
                // A null font is left out of the list instead of being sent as an item with no
                // font.
                if (ScaleFont is not null)
                {
                    textSettings.Add(new SettingItemFont(Constants.ScaleFontID, ScaleFont)
                    {
                        Text = loc._("Scale font"),
                        SeparatorGroup = separatorGroup,
                    });
                }

                if(TimeScaleImportantDatesFont is not null)
                {
                    textSettings.Add(new SettingItemFont(Constants.TimeScaleImportantDatesFontID, TimeScaleImportantDatesFont)
                    {
                        Text = loc._("Important dates font"),
                        SeparatorGroup = separatorGroup,
                    });
                }

                // The three scale colors are always listed, whether or not either font was.
                textSettings.Add(new SettingItemColor(Constants.ScaleTextColorId, ScaleTextColor)
                {
                    Text = loc._("Text color"),
                    SeparatorGroup = separatorGroup,
                });

                textSettings.Add(new SettingItemColor(Constants.ScaleAxisColorID, ScaleAxisColor)
                {
                    Text = loc._("Axes color"),
                    SeparatorGroup = separatorGroup,
                });

                textSettings.Add(new SettingItemColor(Constants.ScaleBackColorId, ScaleBackColor)
                {
                    Text = loc._("Background color"),
                    SeparatorGroup = separatorGroup,
                });

                // Reusing the local for a new group puts the items below under the scale-grid
                // label, while items already added keep the text group.
                separatorGroup = new SettingItemSeparatorGroup(loc._("Scale grid"), 30);

                // One line-options item per granularity carries width, visibility, color and style
                // together; the int style is cast to LineStyle here and cast back to int by the
                // setter.
                var settingsGraphItems = new List<SettingItem>()
                {

                    new SettingItemLineOptions(Constants.Scale_separatorMinute, new Utils.LineOptions()
                    {
                        Width = MinuteSeparatorsWidth,
                        Enabled = MinuteSeparatorsVisibility,
                        Color = MinuteSeparatorsColor,
                        LineStyle = (LineStyle)MinuteSeparatorsStyle,
                    })
                    {
                        Text = loc._("Minutes separator"),
                        SeparatorGroup = separatorGroup,

                    },

                    new SettingItemLineOptions(Constants.Scale_separatorHour, new Utils.LineOptions()
                    {
                        Width = HourSeparatorsWidth,
                        Enabled = HourSeparatorsVisibility,
                        Color = HourSeparatorsColor,
                        LineStyle = (LineStyle)HourSeparatorsStyle,
                    })
                    {
                        Text = loc._("Hours separator"),

                        SeparatorGroup = separatorGroup,

                    },

                    new SettingItemLineOptions(Constants.Scale_separatorDay, new Utils.LineOptions()
                    {
                        Width = DaySeparatorsWidth,
                        Enabled = DaySeparatorsVisibility,
                        Color = DaySeparatorsColor,
                        LineStyle = (LineStyle)DaySeparatorsStyle,
                    })
                    {
                        Text = loc._("Days separator"),
                        SeparatorGroup = separatorGroup,

                    },

                    new SettingItemLineOptions(Constants.Scale_separatorWeek, new Utils.LineOptions()
                    {
                        Width =WeekSeparatorsWidth,
                        Enabled = WeekSeparatorsVisibility,
                        Color = WeekSeparatorsColor,
                        LineStyle = (LineStyle)WeekSeparatorsStyle,
                    })
                    {
                        Text = loc._("Weeks separator"),
                        SeparatorGroup = separatorGroup,

                    },

                    new SettingItemLineOptions(Constants.Scale_separatorMonth, new Utils.LineOptions()
                    {
                        Width = MonthSeparatorsWidth,
                        Enabled = MonthSeparatorsVisibility,
                        Color = MonthSeparatorsColor,
                        LineStyle = (LineStyle)MonthSeparatorsStyle,
                    })
                    {
                        Text = loc._("Months separator"),
                        SeparatorGroup = separatorGroup,

                    },
                    new SettingItemLineOptions(Constants.Scale_separatorYear, new Utils.LineOptions()
                    {
                        Width = YearSeparatorsWidth,
                        Enabled = YearSeparatorsVisibility,
                        Color = YearSeparatorsColor,
                        LineStyle = (LineStyle)YearSeparatorsStyle,
                    })
                    {
                        Text = loc._("Years separator"),
                        SeparatorGroup = separatorGroup
                    },



                    new SettingItemLineOptions(Constants.ScaleGridID, new Utils.LineOptions()
                    {
                        Color = ScaleGridColor,
                        LineStyle = ScaleGridStyle,
                        Width = ScaleGridWidth,
                        Enabled = ScaleGridVisibility,
                    }, 10)
                    {
                        // The scale grid item gets a separate group instance with its own label
                        // instead of the shared scale-grid group.
                        SeparatorGroup = new SettingItemSeparatorGroup(loc._("Scale grid visibility"),30),
                        Text = loc._("Scale grid"),
                    },

                };

                // Grid items follow the text items, giving one flat list in this order: fonts,
                // text, axis and background colors, the six separators from minute to year, then
                // the scale grid.
                textSettings.AddRange(settingsGraphItems);


                // The flat list is wrapped in a single group whose ID is also its localized
                // caption.
                var settings = new List<SettingItem>()
                {

                    new SettingItemGroup(Constants.TextId,textSettings,300)
                    {
                        Text = loc._(Constants.TextId),
                    },

                };
                return settings;
            }
            set
            {
                // Reads back what the getter produced. A key missing at either level leaves the
                // matching value untouched. Example: a list holding only the TextId group with
                // just a Scale_separatorDay item changes the day width, color, style and
                // visibility and nothing else.
                SettingsHolder settings = new SettingsHolder(value);
                if (settings.TryGetValue(Constants.TextId, out var text))
                {
                    // The group's Value is expected to be the List<SettingItem> the getter built;
                    // the as cast yields null for any other type.
                    SettingsHolder text_sets = new SettingsHolder(text.Value as List<SettingItem>);
                    if (text_sets.TryGetValue(Constants.ScaleBackColorId, out var backColor))
                    {
                        ScaleBackColor = (Color)backColor.Value;
                    }

                    if (text_sets.TryGetValue(Constants.ScaleAxisColorID, out var axisColor))
                    {
                        ScaleAxisColor = (Color)axisColor.Value;
                    }

                    if (text_sets.TryGetValue(Constants.ScaleTextColorId, out var textColor))
                    {
                        ScaleTextColor = (Color)textColor.Value;
                    }

                    if (text_sets.TryGetValue(Constants.TimeScaleImportantDatesFontID, out var importantDatesFont))
                    {
                        var newFont = importantDatesFont.Value as Font;
                        if (newFont is not null)
                        {
                            // A font in another unit is not kept: the default 10-pixel bold font
                            // replaces it, so the previous font is dropped too. Example: a
                            // 12-point font arrives and the property ends at 10 pixels, bold.
                            if(newFont.Unit != GraphicsUnit.Pixel)
                            {
                                TimeScaleImportantDatesFont = new Font(Control.DefaultFont.Name, 10, FontStyle.Bold, GraphicsUnit.Pixel);
                            }
                            else
                            {
                                TimeScaleImportantDatesFont = newFont;
                            }
                            
                        }

                    }

                    // The scale font is accepted in any unit, unlike the important-dates font
                    // above.
                    if (text_sets.TryGetValue(Constants.ScaleFontID, out var modernFont))
                    {
                        var newFont = modernFont.Value as Font;
                        if (newFont is not null)
                        {
                            ScaleFont = newFont;
                        }
                    }

                    // The grid's width, color, style and visibility come from the LineOptions on
                    // the item and go to the base class's grid members.
                    if (text_sets.TryGetValue(Constants.ScaleGridID, out var scaleGrid))
                    {
                        var scaleGridValue = scaleGrid.Value as Utils.LineOptions;
                        ScaleGridWidth = scaleGridValue.Width;
                        ScaleGridColor = scaleGridValue.Color;
                        ScaleGridStyle = scaleGridValue.LineStyle;
                        ScaleGridVisibility = scaleGridValue.Enabled;
                    }



                    // Each separator is read only when its item is a SettingItemLineOptions. Width
                    // and color are written before the style, so Utils.ProcessPen in the style
                    // setter receives a pen already carrying both; visibility is a plain field and
                    // its position does not matter.
                    if (text_sets.TryGetValue(Constants.Scale_separatorMinute, out var minuteSeparators))
                    {
                        if(minuteSeparators is SettingItemLineOptions itemLine)
                        {
                            var lineValue = itemLine.Value as Utils.LineOptions;
                            MinuteSeparatorsWidth = lineValue.Width;
                            MinuteSeparatorsColor = lineValue.Color;
                            // LineStyle goes back to the int that the style property stores.
                            MinuteSeparatorsStyle = (int)lineValue.LineStyle;
                            MinuteSeparatorsVisibility = lineValue.Enabled;
                        }
                      
                    }

                    if (text_sets.TryGetValue(Constants.Scale_separatorHour, out var hourSeparators))
                    {
                        if(hourSeparators is SettingItemLineOptions itemLine)
                        {
                            var lineValue = itemLine.Value as Utils.LineOptions;
                            HourSeparatorsWidth = lineValue.Width;
                            HourSeparatorsColor = lineValue.Color;
                            HourSeparatorsStyle = (int)lineValue.LineStyle;
                            HourSeparatorsVisibility = lineValue.Enabled;
                        }
                    
                    }

                    if (text_sets.TryGetValue(Constants.Scale_separatorDay, out var daySeparators))
                    {
                        if(daySeparators is SettingItemLineOptions itemLine)
                        {
                            var lineValue = itemLine.Value as Utils.LineOptions;
                            DaySeparatorsWidth = lineValue.Width;
                            DaySeparatorsColor = lineValue.Color;
                            DaySeparatorsStyle = (int)lineValue.LineStyle;
                            DaySeparatorsVisibility = lineValue.Enabled;
                        }
                      
                    }

                    if (text_sets.TryGetValue(Constants.Scale_separatorWeek, out var weekSeparators))
                    {
                        if(weekSeparators is SettingItemLineOptions itemLine)
                        {
                            var lineValue = itemLine.Value as Utils.LineOptions;
                            WeekSeparatorsWidth = lineValue.Width;
                            WeekSeparatorsColor = lineValue.Color;
                            WeekSeparatorsStyle = (int)lineValue.LineStyle;
                            WeekSeparatorsVisibility = lineValue.Enabled;
                        }

                    }

                    if (text_sets.TryGetValue(Constants.Scale_separatorMonth, out var monthSeparators))
                    {
                        if(monthSeparators is SettingItemLineOptions itemLine)
                        {
                            var lineValue = itemLine.Value as Utils.LineOptions;
                            MonthSeparatorsWidth = lineValue.Width;
                            MonthSeparatorsColor = lineValue.Color;
                            MonthSeparatorsStyle = (int)lineValue.LineStyle;
                            MonthSeparatorsVisibility = lineValue.Enabled;
                        }
                       
                    }

                    if (text_sets.TryGetValue(Constants.Scale_separatorYear, out var yearSeparators))
                    {
                        if(yearSeparators is SettingItemLineOptions itemLine)
                        {
                            var lineValue = itemLine.Value as Utils.LineOptions;
                            YearSeparatorsWidth = lineValue.Width;
                            YearSeparatorsColor = lineValue.Color;
                            YearSeparatorsStyle = (int)lineValue.LineStyle;
                            YearSeparatorsVisibility = lineValue.Enabled;
                        }

                    }
                }
            }
        }
    }


    /// <summary>
    /// Pairs a pen with an x-coordinate for one separator line. Both are public fields with no
    /// initial values, so the pen stays null and the coordinate zero until a caller assigns them.
    /// </summary>
    public class TimeScaleRendererExternalDrawingForSeparatorLineItem
    {
        public Pen SeparatorLinePen;
        public int SeparatorLineX;
        /// <summary>
        /// The constructor sets nothing; callers fill both fields after creating the item.
        /// </summary>
        public TimeScaleRendererExternalDrawingForSeparatorLineItem()
        {

        }
    }
}
