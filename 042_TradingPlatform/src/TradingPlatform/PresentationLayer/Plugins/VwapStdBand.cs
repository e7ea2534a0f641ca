/*
 * Holds the settings and drawing resources for one deviation band drawn around a VWAP line. The
 * band is identified by a numeric id that is appended to every settings key and to the default
 * label, so several bands can share one settings list. The constructor calls Reset, which restores
 * default values and builds pens, brushes and a font from the selected theme's buy color.
 * CreateSettings turns the band's state into setting items, and ApplySettings reads the same keys
 * back, updates the properties and reports whether the chart needs a rebuild or a redraw.
 * GetOffset turns the band value into a price distance for one history item, and Dispose releases
 * the System.Drawing objects the band currently holds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Abstractions;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.VWAPRenreder;

namespace TradingPlatform.PresentationLayer.Plugins
{
    internal class VwapStdBand : IDisposable
    {
        /// <summary>
        /// Appended to every settings key and to the default label, so each band's items stay
        /// distinct within a shared list.
        /// </summary>
        private int id;
        private bool show;
        /// <summary>
        /// Either a multiplier of the item's deviation coefficient or a percentage of the item's
        /// value, depending on valueType (see GetOffset).
        /// </summary>
        private double stdValue;
        /// <summary>
        /// Chooses the formula in GetOffset. It is set directly by Reset and ApplySettings, without
        /// a property.
        /// </summary>
        private STDValueType valueType;
        /// <summary>
        /// Value that Reset restores into stdValue. It is fixed at construction.
        /// </summary>
        private readonly double defaultValue;
        private bool showPriceMarker;
        private bool showForwardExtensions;
        /// <summary>
        /// Number of forward extensions. Reset sets it to 1, and the settings item limits user
        /// input to 1 through 10.
        /// </summary>
        private int forwardExtensions;
        private bool showLabel;
        /// <summary>
        /// Built once from the localized prefix and the id. Label falls back to it.
        /// </summary>
        private readonly string defaultLabel;
        /// <summary>
        /// Null until ApplySettings reads the label text item. Null or empty makes Label use
        /// defaultLabel.
        /// </summary>
        private string customLabel;
        /// <summary>
        /// Assigning this field directly leaves LabelBrush unchanged. Only the LabelColor setter
        /// rebuilds the brush.
        /// </summary>
        internal Color labelColor;
        private Font labelFont;
        private SolidBrush labelBrush;
        /// <summary>
        /// Kept in step with showForwardExtensions by the ForwardExtensionsType setter.
        /// </summary>
        private STDForwardExtensionsType forwardExtensionsType;
        private bool fillArea;
        private Color areaColor;
        private SolidBrush areaBrush;
        /// <summary>
        /// Source of both linePen and lineBrush. The LineStyle setter rebuilds both whenever it is
        /// assigned.
        /// </summary>
        private LineOptions lineStyle;
        private Pen linePen;
        private SolidBrush lineBrush;
        private LineOptions forwardExtensionsLineStyle;
        private Pen forwardExtensionsPen;
        private Color forwardExtensionsAreaColor;
        private SolidBrush forwardExtensionsAreaBrush;

        internal int Id
        {
            get
            {
                return id;
            }
            private set
            {
                id = value;
            }
        }

        internal bool Show
        {
            get
            {
                return show;
            }
            private set
            {
                show = value;
            }
        }

        /// <summary>
        /// Read as a deviation multiplier or as a percentage, depending on valueType.
        /// </summary>
        private double Value
        {
            get
            {
                return stdValue;
            }
            set
            {
                stdValue = value;
            }
        }

        internal bool ShowPriceMarker
        {
            get
            {
                return showPriceMarker;
            }
            private set
            {
                showPriceMarker = value;
            }
        }

        internal bool ShowForwardExtensions
        {
            get
            {
                return showForwardExtensions;
            }
            private set
            {
                showForwardExtensions = value;
            }
        }

        internal int ForwardExtensions
        {
            get
            {
                return forwardExtensions;
            }
            private set
            {
                forwardExtensions = value;
            }
        }

        internal bool ShowLabel
        {
            get
            {
                return showLabel;
            }
            private set
            {
                showLabel = value;
            }
        }

        /// <summary>
        /// Returns the custom label unless it is null or empty, so clearing the text in settings
        /// brings back the "prefix + id" default.
        /// </summary>
        internal string Label
        {
            get
            {
                if (!string.IsNullOrEmpty(customLabel))
                {
                    return customLabel;
                }

                return defaultLabel;
            }
        }

        /// <summary>
        /// Each assignment builds a new SolidBrush of the given color, so LabelBrush always matches
        /// LabelColor.
        /// </summary>
        internal Color LabelColor
        {
            get
            {
                return labelColor;
            }
            set
            {
                labelColor = value;
                LabelBrush = new SolidBrush(labelColor);
            }
        }

        internal Font LabelFont
        {
            get
            {
                return labelFont;
            }
            private set
            {
                labelFont = value;
            }
        }

        internal SolidBrush LabelBrush
        {
            get
            {
                return labelBrush;
            }
            private set
            {
                labelBrush = value;
            }
        }

        /// <summary>
        /// The setter also derives ShowForwardExtensions: Line, Area or LineAndArea switch it on,
        /// and None switches it off. Code that needs forward extensions therefore only has to read
        /// the boolean.
        /// </summary>
        internal STDForwardExtensionsType ForwardExtensionsType
        {
            get
            {
                return forwardExtensionsType;
            }
            set
            {
                forwardExtensionsType = value;
                if (forwardExtensionsType != STDForwardExtensionsType.None)
                {
                    ShowForwardExtensions = true;
                    return;
                }

                ShowForwardExtensions = false;
            }
        }

        internal bool FillArea
        {
            get
            {
                return fillArea;
            }
            private set
            {
                fillArea = value;
            }
        }

        /// <summary>
        /// Each assignment rebuilds AreaBrush with the same color, including its alpha.
        /// </summary>
        private Color AreaColor
        {
            get
            {
                return areaColor;
            }
            set
            {
                areaColor = value;
                AreaBrush = new SolidBrush(value);
            }
        }

        internal SolidBrush AreaBrush
        {
            get
            {
                return areaBrush;
            }
            private set
            {
                areaBrush = value;
            }
        }

        /// <summary>
        /// The setter turns the options into a pen through ProcessPen, using the color, width and
        /// dash style, plus a solid brush of the same color. Both stay consistent with the stored
        /// options.
        /// </summary>
        internal LineOptions LineStyle
        {
            get
            {
                return lineStyle;
            }
            private set
            {
                lineStyle = value;
                LinePen = TradingPlatform.PresentationLayer.Renderers.Chart.Utils.ProcessPen(value.Color, value.Width, value.LineStyle);
                LineBrush = new SolidBrush(value.Color);
            }
        }

        internal Pen LinePen
        {
            get
            {
                return linePen;
            }
            private set
            {
                linePen = value;
            }
        }

        internal SolidBrush LineBrush
        {
            get
            {
                return lineBrush;
            }
            private set
            {
                lineBrush = value;
            }
        }

        /// <summary>
        /// Unlike LineStyle, this setter derives only a pen and no brush.
        /// </summary>
        internal LineOptions ForwardExtensionsLineStyle
        {
            get
            {
                return forwardExtensionsLineStyle;
            }
            private set
            {
                forwardExtensionsLineStyle = value;
                ForwardExtensionsPen = TradingPlatform.PresentationLayer.Renderers.Chart.Utils.ProcessPen(value.Color, value.Width, value.LineStyle);
            }
        }

        internal Pen ForwardExtensionsPen
        {
            get
            {
                return forwardExtensionsPen;
            }
            private set
            {
                forwardExtensionsPen = value;
            }
        }

        /// <summary>
        /// Each assignment rebuilds ForwardExtensionsAreaBrush from the new color.
        /// </summary>
        private Color ForwardExtensionsAreaColor
        {
            get
            {
                return forwardExtensionsAreaColor;
            }
            set
            {
                forwardExtensionsAreaColor = value;
                ForwardExtensionsAreaBrush = new SolidBrush(value);
            }
        }

        internal SolidBrush ForwardExtensionsAreaBrush
        {
            get
            {
                return forwardExtensionsAreaBrush;
            }
            private set
            {
                forwardExtensionsAreaBrush = value;
            }
        }

        /// <summary>
        /// Id is set before defaultLabel is built, because the label embeds it. Reset then creates
        /// every pen, brush and font, which requires the application theme to be available at
        /// construction.
        /// </summary>
        public VwapStdBand(int id, double defaultValue)
        {
            Id = id;
            this.defaultValue = defaultValue;
            defaultLabel = $"{Strings.DefaultLabelPrefix()}{Id}";
            this.Reset();
        }

        /// <summary>
        /// Restores every setting to its default: hidden, default value, STD mode, one forward
        /// extension, no label, no marker, no fill. It then rebuilds the styles.
        /// </summary>
        internal void Reset()
        {
            Show = false;
            Value = defaultValue;
            ShowLabel = false;
            ShowPriceMarker = false;
            FillArea = false;
            ForwardExtensions = 1;
            // Assigned through the property so that ShowForwardExtensions is also cleared.
            ForwardExtensionsType = STDForwardExtensionsType.None;
            valueType = STDValueType.STD;
            // Runs last so that the default pens, brushes and font replace any user styling.
            this.ApplyDefaultStyle();
        }

        /// <summary>
        /// Both lines are dashed, 1 pixel wide, in the theme's buy color. Both fill areas use that
        /// color at alpha 100 of 255, which is partly transparent. The label uses a 10-point
        /// regular font in the same color.
        /// </summary>
        internal void ApplyDefaultStyle()
        {
            Color buyColor = Application.Instance.Themes.SelectedTheme.BuyColor;
            LineStyle = new LineOptions
            {
                WithCheckBox = false,
                Enabled = true,
                LineStyle = TradingPlatform.BusinessLayer.LineStyle.Dash,
                Width = 1,
                Color = buyColor
            };
            AreaColor = Color.FromArgb(100, buyColor);
            ForwardExtensionsLineStyle = new LineOptions
            {
                WithCheckBox = false,
                Enabled = true,
                LineStyle = TradingPlatform.BusinessLayer.LineStyle.Dash,
                Width = 1,
                Color = buyColor
            };
            ForwardExtensionsAreaColor = Color.FromArgb(100, buyColor);
            // Creates a new Font each call. Dispose releases only the one held at the time it
            // runs.
            LabelFont = new Font(Strings.LabelFontFamily(), 10f, FontStyle.Regular, GraphicsUnit.Point);
            LabelColor = buyColor;
        }

        /// <summary>
        /// In STD mode the offset is Value times the item's deviation coefficient, e.g. 2 × 1.5 =
        /// 3. In Percentage mode the product is discarded and replaced by that percentage of the
        /// item's value, e.g. item value 200 with Value 0.5 gives 200 / 100 × 0.5 = 1.0.
        /// </summary>
        internal double GetOffset(IVwapHistoryItem item)
        {
            double offset = Value * item.STDCoefficient;
            if (valueType == STDValueType.Percentage)
            {
                offset = item.Value / 100.0 * Value;
            }

            return offset;
        }

        /// <summary>
        /// Builds the band's items in display order. Every key is a fixed prefix plus Id, and
        /// ApplySettings looks them up by exactly these keys. Most items carry a visibility
        /// relation, so they appear only while the band's show switch is on.
        /// </summary>
        internal List<SettingItem> CreateSettings()
        {
            List<SettingItem> list = new List<SettingItem>();
            // Shared by the items that should be visible whenever this band's show switch is true.
            SettingItemRelationVisibility relation = new SettingItemRelationVisibility($"{Strings.ShowKey()}{Id}", true);
            SettingItemBooleanSwitcher showSwitcher = new SettingItemBooleanSwitcher($"{Strings.ShowKey()}{Id}", Show);
            showSwitcher.Text = loc._($"{Strings.ShowText()}{Id}", null, Strings.LocalizationGroup());
            // Changing the show switch goes through confirmation, like the other items that can
            // trigger a rebuild in ApplySettings.
            showSwitcher.ValueChangingBehavior = SettingItemValueChangingBehavior.WithConfirmation;
            list.Add(showSwitcher);
            // ApplySettings casts the selected integer back to STDValueType, so 0 and 1 here stand
            // for STD and Percentage.
            List<SelectItem> value = new List<SelectItem>
            {
                new SelectItem(STDValueType.STD.GetDescription(), 0),
                new SelectItem(STDValueType.Percentage.GetDescription(), 1)
            };
            list.Add(new SettingItemSelectorLocalized($"{Strings.ValueTypeKey()}{Id}", new SelectItem(valueType.GetDescription(), (int)valueType), value)
            {
                Text = loc._(Strings.ValueTypeText(), null, Strings.LocalizationGroup()),
                ValueChangingBehavior = SettingItemValueChangingBehavior.WithConfirmation,
                Relation = relation
            });
            // The minimum of 0.001 keeps the value above zero. The increment and three decimal
            // places match that resolution.
            list.Add(new SettingItemDouble($"{Strings.ValueKey()}{Id}", Value)
            {
                Text = loc._(Strings.ValueText(), null, Strings.LocalizationGroup()),
                Minimum = 0.001,
                Increment = 0.001,
                DecimalPlaces = 3,
                Relation = relation,
                ValueChangingBehavior = SettingItemValueChangingBehavior.WithConfirmation
            });
            list.Add(new SettingItemLineOptions($"{Strings.LineStyleKey()}{Id}", LineStyle)
            {
                Text = loc._(Strings.LineStyleText(), null, Strings.LocalizationGroup()),
                Relation = relation
            });
            // The checkbox on this color item carries FillArea. ApplySettings reads both the color
            // and Checked from it.
            list.Add(new SettingItemColor($"{Strings.AreaColorKey()}{Id}", AreaColor)
            {
                Text = loc._(Strings.AreaColorText(), null, Strings.LocalizationGroup()),
                WithCheckBox = true,
                Checked = FillArea,
                Relation = relation
            });
            list.Add(new SettingItemBoolean($"{Strings.PriceMarkerKey()}{Id}", ShowPriceMarker)
            {
                Text = loc._(Strings.PriceMarkerText(), null, Strings.LocalizationGroup()),
                Relation = relation
            });
            list.Add(new SettingItemBoolean($"{Strings.ShowLabelKey()}{Id}", ShowLabel)
            {
                Text = loc._(Strings.ShowLabelText(), null, Strings.LocalizationGroup()),
                Relation = relation
            });
            // The label text, font and color show only when both the show switch and the
            // show-label switch are true, because the And condition requires every key to match.
            SettingItemRelationVisibility relation2 = new SettingItemRelationVisibility(new Dictionary<string, IEnumerable<object>>
            {
                {
                    $"{Strings.ShowKey()}{Id}",
                    new object[1] { true }
                },
                {
                    $"{Strings.ShowLabelKey()}{Id}",
                    new object[1] { true }
                }
            })
            {
                MultipleRelationCondition = MultipleRelationCondition.And
            };
            // Starts as null for a band whose label has never been edited.
            list.Add(new SettingItemString($"{Strings.LabelTextKey()}{Id}", customLabel)
            {
                Text = loc._(Strings.LabelText(), null, Strings.LocalizationGroup()),
                Relation = relation2
            });
            list.Add(new SettingItemFont($"{Strings.LabelFontKey()}{Id}", LabelFont)
            {
                Text = loc._(Strings.LabelFontText(), null, Strings.LocalizationGroup()),
                Relation = relation2
            });
            list.Add(new SettingItemColor($"{Strings.LabelColorKey()}{Id}", LabelColor)
            {
                Text = loc._(Strings.LabelColorText(), null, Strings.LocalizationGroup()),
                Relation = relation2
            });
            // The integers 0 to 3 are cast back to STDForwardExtensionsType in ApplySettings, so
            // their order must follow the None, Line, Area, LineAndArea choices.
            List<SelectItem> items = new List<SelectItem>
            {
                new SelectItem(STDForwardExtensionsType.None.GetDescription(), 0),
                new SelectItem(STDForwardExtensionsType.Line.GetDescription(), 1),
                new SelectItem(STDForwardExtensionsType.Area.GetDescription(), 2),
                new SelectItem(STDForwardExtensionsType.LineAndArea.GetDescription(), 3)
            };
            list.Add(new SettingItemSelectorLocalized($"{Strings.ForwardExtensionsTypeKey()}{Id}", new SelectItem(ForwardExtensionsType.GetDescription(), (int)ForwardExtensionsType), items)
            {
                Text = loc._(Strings.ForwardExtensionsTypeText(), null, Strings.LocalizationGroup()),
                ValueChangingBehavior = SettingItemValueChangingBehavior.WithConfirmation,
                Relation = relation
            });
            // Reused for the extension count and the extension line style. These are visible when
            // the band is shown and the type is Line, Area or LineAndArea (values 1 to 3), that
            // is, anything but None.
            relation2 = new SettingItemRelationVisibility(new Dictionary<string, IEnumerable<object>>
            {
                {
                    $"{Strings.ShowKey()}{Id}",
                    new object[1] { true }
                },
                {
                    $"{Strings.ForwardExtensionsTypeKey()}{Id}",
                    [
                        items.GetItemByValue(1),
                        items.GetItemByValue(2),
                        items.GetItemByValue(3)
                    ]
                }
            })
            {
                MultipleRelationCondition = MultipleRelationCondition.And
            };
            // Limits the extension count to 1 through 10 in steps of 1.
            list.Add(new SettingItemInteger($"{Strings.ForwardExtensionsKey()}{Id}", ForwardExtensions)
            {
                Text = loc._(Strings.ForwardExtensionsText(), null, Strings.LocalizationGroup()),
                Minimum = 1,
                Increment = 1,
                Maximum = 10,
                Relation = relation2,
                ValueChangingBehavior = SettingItemValueChangingBehavior.WithConfirmation
            });
            list.Add(new SettingItemLineOptions($"{Strings.ForwardExtensionsLineStyleKey()}{Id}", ForwardExtensionsLineStyle)
            {
                Text = loc._(Strings.ForwardExtensionsLineStyleText(), null, Strings.LocalizationGroup()),
                Relation = relation2
            });
            // The extension fill color only makes sense when an area is drawn, so it shows for
            // Area (2) or LineAndArea (3) only.
            list.Add(new SettingItemColor($"{Strings.ForwardExtensionsAreaColorKey()}{Id}", ForwardExtensionsAreaColor)
            {
                Text = loc._(Strings.ForwardExtensionsAreaColorText(), null, Strings.LocalizationGroup()),
                Relation = new SettingItemRelationVisibility(new Dictionary<string, IEnumerable<object>>
                {
                    {
                        $"{Strings.ShowKey()}{Id}",
                        new object[1] { true }
                    },
                    {
                        $"{Strings.ForwardExtensionsTypeKey()}{Id}",
                        [
                            items.GetItemByValue(2),
                            items.GetItemByValue(3)
                        ]
                    }
                })
                {
                    MultipleRelationCondition = MultipleRelationCondition.And
                }
            });
            return list;
        }

        /// <summary>
        /// Reads this band's items by key and skips any key that is absent. The flags are only
        /// raised, never cleared, so a caller can pass the same flags to several bands and collect
        /// the combined result. A rebuild is requested only when a value really changed through
        /// user interaction. Pure style items request only a redraw.
        /// </summary>
        internal void ApplySettings(IList<SettingItem> items, ref bool needsRebuild, ref bool reserved, ref bool needsRedraw)
        {
            Dictionary<string, SettingItem> settings = new SettingsHolder(items);
            if (settings.TryGetValue($"{Strings.ShowKey()}{Id}", out var value))
            {
                bool flag = (bool)value.Value;
                if (flag != Show)
                {
                    Show = flag;
                    // Changing visibility asks for a rebuild only when the user toggled it. A
                    // redraw is requested in every case.
                    needsRebuild |= value.ValueChangingReason == SettingItemValueChangingReason.UserInteraction;
                    needsRedraw = true;
                }
            }

            if (settings.TryGetValue($"{Strings.ValueTypeKey()}{Id}", out value))
            {
                // The selector stores a SelectItem whose integer Value is cast to the enum.
                STDValueType sTDValueType = (STDValueType)((SelectItem)value.Value).Value;
                if (sTDValueType != valueType)
                {
                    needsRebuild |= value.ValueChangingReason == SettingItemValueChangingReason.UserInteraction;
                    needsRedraw = true;
                    valueType = sTDValueType;
                }
            }

            if (settings.TryGetValue($"{Strings.ValueKey()}{Id}", out value))
            {
                // Exact comparison, so any change, even of 0.001, counts. Here the redraw flag is
                // also raised only for user interaction.
                double newValue = (double)value.Value;
                if (newValue != Value)
                {
                    Value = newValue;
                    needsRebuild |= value.ValueChangingReason == SettingItemValueChangingReason.UserInteraction;
                    needsRedraw |= value.ValueChangingReason == SettingItemValueChangingReason.UserInteraction;
                }
            }

            // Applied on every call, even when unchanged, so a new pen and brush are created and a
            // redraw is requested each time.
            if (settings.TryGetValue($"{Strings.LineStyleKey()}{Id}", out value))
            {
                LineStyle = (LineOptions)value.Value;
                needsRedraw = true;
            }

            // The type test is needed because Checked exists only on SettingItemColor. An item of
            // another type is skipped entirely.
            if (settings.TryGetValue($"{Strings.AreaColorKey()}{Id}", out value) && value is SettingItemColor settingItemColor)
            {
                AreaColor = (Color)settingItemColor.Value;
                FillArea = settingItemColor.Checked;
                needsRedraw = true;
            }

            if (settings.TryGetValue($"{Strings.PriceMarkerKey()}{Id}", out value))
            {
                ShowPriceMarker = (bool)value.Value;
                needsRedraw = true;
            }

            if (settings.TryGetValue($"{Strings.ShowLabelKey()}{Id}", out value))
            {
                ShowLabel = (bool)value.Value;
                needsRedraw = true;
            }

            if (settings.TryGetValue($"{Strings.LabelTextKey()}{Id}", out value))
            {
                // An empty string makes Label fall back to the default label.
                customLabel = (string)value.Value;
                needsRedraw = true;
            }

            if (settings.TryGetValue($"{Strings.LabelFontKey()}{Id}", out value))
            {
                LabelFont = (Font)value.Value;
                needsRedraw = true;
            }

            if (settings.TryGetValue($"{Strings.LabelColorKey()}{Id}", out value))
            {
                LabelColor = (Color)value.Value;
                needsRedraw = true;
            }

            if (settings.TryGetValue($"{Strings.ForwardExtensionsTypeKey()}{Id}", out value))
            {
                STDForwardExtensionsType sTDForwardExtensionsType = (STDForwardExtensionsType)((SelectItem)value.Value).Value;
                if (sTDForwardExtensionsType != ForwardExtensionsType)
                {
                    // A rebuild is needed only when extensions appear or disappear. For example,
                    // None to Line by the user rebuilds, while Line to Area only redraws.
                    needsRebuild |= ((ForwardExtensionsType == STDForwardExtensionsType.None || sTDForwardExtensionsType == STDForwardExtensionsType.None) && value.ValueChangingReason == SettingItemValueChangingReason.UserInteraction);
                    needsRedraw |= value.ValueChangingReason == SettingItemValueChangingReason.UserInteraction;
                    // Assigned through the property so that ShowForwardExtensions follows the new
                    // type.
                    ForwardExtensionsType = sTDForwardExtensionsType;
                }
            }

            if (settings.TryGetValue($"{Strings.ForwardExtensionsKey()}{Id}", out value))
            {
                int newForwardExtensions = (int)value.Value;
                if (newForwardExtensions != ForwardExtensions)
                {
                    ForwardExtensions = newForwardExtensions;
                    needsRebuild |= value.ValueChangingReason == SettingItemValueChangingReason.UserInteraction;
                    needsRedraw |= value.ValueChangingReason == SettingItemValueChangingReason.UserInteraction;
                }
            }

            // Unlike the main line style, the redraw is requested here only when the user made the
            // change.
            if (settings.TryGetValue($"{Strings.ForwardExtensionsLineStyleKey()}{Id}", out value))
            {
                ForwardExtensionsLineStyle = (LineOptions)value.Value;
                needsRedraw |= value.ValueChangingReason == SettingItemValueChangingReason.UserInteraction;
            }

            if (settings.TryGetValue($"{Strings.ForwardExtensionsAreaColorKey()}{Id}", out value))
            {
                ForwardExtensionsAreaColor = (Color)value.Value;
                needsRedraw |= value.ValueChangingReason == SettingItemValueChangingReason.UserInteraction;
            }
        }

        /// <summary>
        /// Releases the line pen, line and area brushes, extension area brush, label brush and
        /// label font currently referenced. The null checks allow a call when a resource was never
        /// created.
        /// </summary>
        public void Dispose()
        {
            LinePen?.Dispose();
            LineBrush?.Dispose();
            AreaBrush?.Dispose();
            ForwardExtensionsAreaBrush?.Dispose();
            LabelBrush?.Dispose();
            LabelFont?.Dispose();
        }
    }
}
