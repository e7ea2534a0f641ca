/*
 * Holds the display settings of a volume profile histogram and converts them to and from the
 * platform's generic SettingItem list. Each color property setter rebuilds its matching Pen or
 * SolidBrush at once, so drawing code reads ready-made objects through the internal properties
 * rather than building them per frame. The Settings getter builds a fresh editor list from the
 * current values and wires visibility relations between items; the setter reads a returned list
 * back, key by key, through SettingNames. GetLocalizedSettings wraps the getter for a specific
 * SymbolVolumeType, and OnThemeChanged, which the constructor calls last, resets every
 * theme-dependent color.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Renderers;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.Chart.Utils
{
    /// <summary>
    /// Volume profile indicator settings
    /// </summary>
    public partial class VolumeProfileHistogramSettings : ICustomizable, IThemeChanged
    {
        #region Fields

        /// <summary>
        /// Defaults set in these initializers only last until the constructor runs, because the
        /// constructor assigns several of the same values again through the properties.
        /// </summary>
        bool showProfile = true;
        /// <summary>
        /// The constructor replaces this Trades default with VolumeAnalysisField.Volume, so a new
        /// instance starts on Volume.
        /// </summary>
        VolumeAnalysisField field = VolumeAnalysisField.Trades;
        HistogramPosition position = HistogramPosition.Left;
        LabelPosition labelPosition;
        LabelToBarPosition labelsToBarPosition;
        VolumeProfileStyle style = VolumeProfileStyle.Histogram;
        VolumeProfileColoringMode coloringMode = VolumeProfileColoringMode.ByDataType;
        float labelOffset;
        bool showSideLine;
        bool showTotalInfo;
        bool showDataTypeLabel = true;
        Color totalFontColor;
        Font totalFont;
        bool useCustomTotalFontColor;

        bool highlightMaxValue;
        bool highlightMaxValue2;
        /// <summary>
        /// Expressed in percent; the settings editor limits it to 0 through 100, but the property
        /// setter accepts any int.
        /// </summary>
        int maximumAllowedDeviationFromPOCPercent = 100;//%
        /// <summary>
        /// Counted in ticks; the settings editor requires at least 1, while the property setter
        /// itself does not check the value.
        /// </summary>
        int minimumDeviationPOCTicks = 1;

        Color maxBackColor;
        Color maxTextColor;

        Color maxBackColor2;
        Color maxTextColor2;

        Color positiveColor;
        Color negativeColor;
        Color deltaDefaultColor;

        Color volumeColor;
        Color tradeColor;

        Color gridColor;
        /// <summary>
        /// Public and replaced as a whole by CreateGridPen each time GridColor, GridStyle or
        /// GridWidth changes; it stays null until one of those setters has run, which
        /// OnThemeChanged does through GridColor.
        /// </summary>
        public Pen gridPen;
        int gridWidth = 1;
        public LineStyle gridStyle;

        double valueAreaPerc;
        VolumeProfileValueAreaView valueAreaView;
        bool showVARays;
        bool drawMaxValueUntilIntersection;
        bool drawVAUntilIntersection;
        bool drawGrid;
        VolumeProfileOutOfValueAreaColoringMode outOfValueAreaColoringMode = VolumeProfileOutOfValueAreaColoringMode.Shadow;
        /// <summary>
        /// Both ColorResource objects are created here and kept for the life of the instance; the
        /// Settings setter and OnThemeChanged change their Color in place instead of replacing
        /// them.
        /// </summary>
        ColorResource outOfValueAreaCustomBackColor = new ColorResource();
        ColorResource outOfValueAreaCustomTextColor = new ColorResource();
        bool showPOCRay;
        LineOptions valueAreaLineOptions;

        Color labelFontColor;
        Color labelBackColor;

        /// <summary>
        /// Cached drawing objects, each rebuilt by the setter of its matching color property; they
        /// are null until that setter has run once, which the constructor ensures through
        /// OnThemeChanged.
        /// </summary>
        Pen maxTextPen;
        Pen maxTextPen2;
        Pen maxBackPen;
        Pen maxBackPen2;
        SolidBrush maxBackBrush;
        SolidBrush maxBackBrush2;

        Pen positivePen;
        Pen negativPen;
        Pen deltaDefaultPen;
        Pen volumePen;
        Pen tradePen;
        Pen valueAreaPen;
        Pen customPen;

        SolidBrush valueAreaSolidBrush;
        Pen valueAreaBordersPen;

        Brush fontBrush;
        Brush labelBackBrush;
        #endregion Fields

        #region Properties

        /// <summary>
        /// Field
        /// </summary>
        public VolumeAnalysisField Field
        {
            get => field;
            set
            {
                field = value;
            }
        }
        /// <summary>
        /// Position
        /// </summary>
        public HistogramPosition Position
        {
            get => position;
            set
            {
                position = value;
            }
        }
        /// <summary>
        /// LabelPosition
        /// </summary>
        public LabelPosition LabelPosition
        {
            get => labelPosition;
            set
            {
                labelPosition = value;
            }
        }
        /// <summary>
        /// LabelToBarPosition
        /// </summary>
        public LabelToBarPosition LabelToBarPosition
        {
            get => labelsToBarPosition;
            set
            {
                labelsToBarPosition = value;
            }
        }
        /// <summary>
        /// Style
        /// </summary>
        public VolumeProfileStyle Style
        {
            get => style;
            set
            {
                style = value;
            }
        }
        /// <summary>
        /// ColoringMode
        /// </summary>
        public VolumeProfileColoringMode ColoringMode
        {
            get => coloringMode;
            set
            {
                coloringMode = value;
            }
        }
        /// <summary>
        /// LabelOffset
        /// </summary>
        public float LabelOffset
        {
            get => labelOffset;
            set
            {
                labelOffset = value;
            }
        }
        /// <summary>
        /// ShowSideLine
        /// </summary>
        public bool ShowSideLine
        {
            get => showSideLine;
            set
            {
                showSideLine = value;
            }
        }
        /// <summary>
        /// ShowTotalInfo
        /// </summary>
        public bool ShowTotalInfo
        {
            get => showTotalInfo;
            set
            {
                showTotalInfo = value;
            }
        }


        /// <summary>
        /// ShowDataTypeLabel
        /// </summary>
        public bool ShowDataTypeLabel
        {
            get => showDataTypeLabel;
            set
            {
                showDataTypeLabel = value;
            }
        }
        /// <summary>
        /// TotalFontColor
        /// </summary>
        public Color TotalFontColor
        {
            get => totalFontColor;
            set
            {
                totalFontColor = value;
            }
        }
        /// <summary>
        /// TotalFont
        /// </summary>
        public Font TotalFont
        {
            get => totalFont;
            set
            {
                totalFont = value;
            }
        }
        /// <summary>
        /// UseCustomTotalFontColor
        /// </summary>
        public bool UseCustomTotalFontColor
        {
            get => useCustomTotalFontColor;
            set
            {
                useCustomTotalFontColor = value;
            }
        }
        /// <summary>
        /// ShowProfile
        /// </summary>
        public bool ShowProfile
        {
            get => showProfile;
            set
            {
                showProfile = value;
            }
        }

        /// <summary>
        /// HighlightMaxValue
        /// </summary>
        public bool HighlightMaxValue
        {
            get => highlightMaxValue;
            set
            {
                highlightMaxValue = value;
            }
        }
        /// <summary>
        /// HighlightMaxValue2
        /// </summary>
        public bool HighlightMaxValue2
        {
            get => highlightMaxValue2;
            set
            {
                highlightMaxValue2 = value;
            }
        }
        /// <summary>
        /// MaximumAllowedDeviationFromPOCPercent
        /// </summary>
        public int MaximumAllowedDeviationFromPOCPercent
        {
            get => maximumAllowedDeviationFromPOCPercent;
            set
            {
                maximumAllowedDeviationFromPOCPercent = value;
            }
        }
        /// <summary>
        /// MinimumDeviationPOCTicks
        /// </summary>
        public int MinimumDeviationPOCTicks
        {
            get => minimumDeviationPOCTicks;
            set
            {
                minimumDeviationPOCTicks = value;
            }
        }
        /// <summary>
        /// DrawMaxValueUntilIntersection
        /// </summary>
        public bool DrawMaxValueUntilIntersection
        {
            get => drawMaxValueUntilIntersection;
            set
            {
                drawMaxValueUntilIntersection = value;
            }
        }
        /// <summary>
        /// DrawVAUntilIntersection
        /// </summary>
        public bool DrawVAUntilIntersection
        {
            get => drawVAUntilIntersection;
            set
            {
                drawVAUntilIntersection = value;
            }
        }
        /// <summary>
        /// DrawGrid
        /// </summary>
        public bool DrawGrid
        {
            get => drawGrid;
            set => drawGrid = value;
        }
        /// <summary>
        /// GridColor
        /// </summary>
        public Color GridColor
        {
            get => gridColor;
            set
            {
                gridColor = value;
                // Rebuilding here keeps gridPen in step with the color; the pen always takes all
                // three current grid values, not only the one that changed.
                CreateGridPen();
            }
        }
        /// <summary>
        /// GridStyle
        /// </summary>
        public LineStyle GridStyle
        {
            get => gridStyle;
            set
            {
                gridStyle = value;
                CreateGridPen();
            }
        }
        /// <summary>
        /// GridWidth
        /// </summary>
        public int GridWidth
        {
            get => gridWidth;
            set
            {
                gridWidth = value;
                CreateGridPen();
            }
        }

        /// <summary>
        /// Builds a new pen from the current color and width, then hands it to ProcessPen together
        /// with gridStyle; the return value of ProcessPen is not kept, so gridPen refers to the pen
        /// object created on the previous line.
        /// </summary>
        void CreateGridPen()
        {
            gridPen = new Pen(gridColor, gridWidth);
            TradingPlatform.PresentationLayer.Renderers.Chart.Utils.ProcessPen(gridPen, gridStyle);
        }

        /// <summary>
        /// ValueAreaPerc
        /// </summary>
        public double ValueAreaPerc
        {
            get => valueAreaPerc;
            set
            {
                valueAreaPerc = value;
            }
        }
        /// <summary>
        /// ShowValueArea
        /// </summary>
        public bool ShowValueArea => ValueAreaView != VolumeProfileValueAreaView.None;

        /// <summary>
        /// ShowValueAreaBorders
        /// </summary>
        public bool ShowValueAreaBorders => (ValueAreaView == VolumeProfileValueAreaView.BordersOnly) || (ValueAreaView == VolumeProfileValueAreaView.FullView);

        /// <summary>
        /// ValueAreaView
        /// </summary>
        public VolumeProfileValueAreaView ValueAreaView
        {
            get => valueAreaView;
            set
            {
                valueAreaView = value;
            }
        }
        /// <summary>
        /// OutOfValueAreaColoringMode
        /// </summary>
        public VolumeProfileOutOfValueAreaColoringMode OutOfValueAreaColoringMode
        {
            get => outOfValueAreaColoringMode;
            set
            {
                outOfValueAreaColoringMode = value;
            }
        }

        /// <summary>
        /// OutOfValueAreaCustomBackColor
        /// </summary>
        public ColorResource OutOfValueAreaCustomBackColor
        {
            get => outOfValueAreaCustomBackColor;
            set
            {
                outOfValueAreaCustomBackColor = value;
            }
        }
        /// <summary>
        /// OutOfValueAreaCustomTextColor
        /// </summary>
        public ColorResource OutOfValueAreaCustomTextColor
        {
            get => outOfValueAreaCustomTextColor;
            set
            {
                outOfValueAreaCustomTextColor = value;
            }
        }
        /// <summary>
        /// Show POC ray
        /// </summary>
        public bool ShowPOCRay
        {
            get => showPOCRay;
            set
            {
                showPOCRay = value;
            }
        }
        /// <summary>
        /// Show VA rays
        /// </summary>
        public bool ShowVARays
        {
            get => showVARays;
            set
            {
                showVARays = value;
            }
        }

        /// <summary>
        /// Color of high volume rectangle
        /// </summary>
        public Color MaxBackColor
        {
            get => maxBackColor;
            set
            {
                maxBackColor = value;

                // The back color is used both as a pen and as a fill: the brush is taken from the
                // new pen's Brush property, and the as cast leaves maxBackBrush null if that brush
                // is not a SolidBrush.
                this.maxBackPen = new Pen(this.maxBackColor);
                this.maxBackBrush = this.maxBackPen.Brush as SolidBrush;
            }
        }
        /// <summary>
        /// Color of high volume text
        /// </summary>
        public Color MaxTextColor
        {
            get => maxTextColor;
            set
            {
                maxTextColor = value;
                this.maxTextPen = new Pen(this.maxTextColor);
            }
        }

        /// <summary>
        /// Color of high volume rectangle
        /// </summary>
        public Color MaxBackColor2
        {
            get => maxBackColor2;
            set
            {
                maxBackColor2 = value;

                // Same pairing as MaxBackColor: the second highlight gets its own pen and a
                // SolidBrush taken from that pen.
                this.maxBackPen2 = new Pen(this.maxBackColor2);
                this.maxBackBrush2 = this.maxBackPen2.Brush as SolidBrush;
            }
        }
        /// <summary>
        /// Color of high volume text
        /// </summary>
        public Color MaxTextColor2
        {
            get => maxTextColor2;
            set
            {
                maxTextColor2 = value;
                this.maxTextPen2 = new Pen(this.maxTextColor2);
            }
        }

        /// <summary>
        /// Color of positive delta
        /// </summary>
        public Color PositiveColor
        {
            get => positiveColor;
            set
            {
                positiveColor = value;
                this.positivePen = new Pen(this.positiveColor);
            }
        }

        /// <summary>
        /// Color of negative delta
        /// </summary>
        public Color NegativeColor
        {
            get => negativeColor;
            set
            {
                negativeColor = value;
                this.negativPen = new Pen(this.negativeColor);
            }
        }

        /// <summary>
        /// DeltaDefaultColor
        /// </summary>
        public Color DeltaDefaultColor
        {
            get => deltaDefaultColor;
            set
            {
                deltaDefaultColor = value;
                this.deltaDefaultPen = new Pen(this.deltaDefaultColor);
            }
        }

        /// <summary>
        /// Color of volume
        /// </summary>
        public Color VolumeColor
        {
            get => volumeColor;
            set
            {
                volumeColor = value;
                this.volumePen = new Pen(this.volumeColor);
            }
        }

        /// <summary>
        /// Color of trade
        /// </summary>
        public Color TradeColor
        {
            get => tradeColor;
            set
            {
                tradeColor = value;
                this.tradePen = new Pen(this.tradeColor);
            }
        }

        /// <summary>
        /// Color of Value Area
        /// </summary>
        public LineOptions ValueAreaLineOptions
        {
            get => valueAreaLineOptions;
            set
            {
                valueAreaLineOptions = value;
                // One LineOptions value feeds three drawing objects: a plain one-pixel pen of its
                // color, a border pen using its color, width and line style after ProcessPen, and
                // a solid fill brush of the same color.
                this.valueAreaPen = new Pen(value.Color);
                this.valueAreaBordersPen = TradingPlatform.PresentationLayer.Renderers.Chart.Utils.ProcessPen(new Pen(value.Color, value.Width), value.LineStyle);
                this.valueAreaSolidBrush = new SolidBrush(value.Color);
            }
        }

        /// <summary>
        /// LabelFontColor
        /// </summary>
        public Color LabelFontColor
        {
            get => labelFontColor;
            set
            {
                labelFontColor = value;
                // The brush is built from the property getter, which at this point already returns
                // the value just stored.
                this.fontBrush = new SolidBrush(this.LabelFontColor);
            }

        }
        /// <summary>
        /// LabelBackColor
        /// </summary>
        public Color LabelBackColor
        {
            get => labelBackColor;
            set
            {
                labelBackColor = value;
                this.labelBackBrush = new SolidBrush(this.LabelBackColor);
            }
        }

        /// <summary>
        /// Drawing code in the same assembly reads the cached objects here; the private setters are
        /// not called by any member shown, so the color setters above, which write the backing
        /// fields, are the way these values change.
        /// </summary>
        internal Pen MaxTextPen { get => maxTextPen; private set => maxTextPen = value; }
        internal Pen MaxBackPen { get => maxBackPen; private set => maxBackPen = value; }
        internal Pen MaxTextPen2 { get => maxTextPen2; private set => maxTextPen2 = value; }
        internal Pen MaxBackPen2 { get => maxBackPen2; private set => maxBackPen2 = value; }
        internal SolidBrush MaxBackBrush { get => maxBackBrush; private set => maxBackBrush = value; }
        internal SolidBrush MaxBackBrush2 { get => maxBackBrush2; private set => maxBackBrush2 = value; }
        internal Pen PositivePen { get => positivePen; private set => positivePen = value; }
        internal Pen NegativPen { get => negativPen; private set => negativPen = value; }
        internal Pen DeltaDefaultPen { get => deltaDefaultPen; private set => deltaDefaultPen = value; }
        internal Pen VolumePen { get => volumePen; private set => volumePen = value; }
        internal Pen TradePen { get => tradePen; private set => tradePen = value; }
        internal Pen ValueAreaPen { get => valueAreaPen; private set => valueAreaPen = value; }
        internal Pen CustomPen { get => customPen; private set => customPen = value; }
        internal SolidBrush ValueAreaSolidBrush { get => valueAreaSolidBrush; private set => valueAreaSolidBrush = value; }
        internal Pen ValueAreaBordersPen { get => valueAreaBordersPen; private set => valueAreaBordersPen = value; }
        internal Brush FontBrush { get => fontBrush; private set => fontBrush = value; }
        internal Brush LabelBackBrush { get => labelBackBrush; private set => labelBackBrush = value; }


        #endregion Properties

        #region ICustomizable Members

        /// <summary>
        /// Indicator settings
        /// </summary>
        public IList<SettingItem> Settings
        {
            get
            {
                // Each read builds a new list, so items obtained from earlier reads are separate
                // objects and do not follow later changes to this instance.
                List<SettingItem> items = new List<SettingItem>();

                // Items are grouped by separator groups numbered 10, 20, 30, 40 and 50; the number
                // given here is the group's second constructor argument, and groups with the same
                // object share a section.
                SettingItemSeparatorGroup sepGroup = new SettingItemSeparatorGroup(string.Empty, 10);

                // Field choices are built for the default SymbolVolumeType; GetLocalizedSettings
                // swaps this list for one made for a real volume type.
                var vaLength = VolumeAnalysisUtils.GetLocalizedVAFieldTypes(default(SymbolVolumeType), false, false, useDateTime: true);


                // need to init here  - so localization is possible
                VolumeAnalysisUtils.CorrectVAFields(VolumeAnalysisUtils.VolumeGroup);
                VolumeAnalysisUtils.CorrectVAFields(VolumeAnalysisUtils.TradeGroup);
                VolumeAnalysisUtils.CorrectVAFields(VolumeAnalysisUtils.DeltaGroup);

                // The selected value is the field cast to int; the setter casts it back, so
                // SelectItem values here must keep the enum's numeric values.
                items.Add(new SettingItemSelectorLocalized(SettingNames.FIELD, new SelectItem("Value", (int)Field), vaLength)
                {
                    Text = "VA Field".GetLocalized(),
                    SeparatorGroup = sepGroup
                });

                #region Main
                // Only Right and Left are offered; the current Position is selected by its int
                // value.
                items.Add(new SettingItemSelectorLocalized(SettingNames.POSITION, new SelectItem("Value", (int)Position), new List<SelectItem>() {new SelectItem("RightSide", (int)(HistogramPosition.Right)),
                                                                                                                                                      new SelectItem("LeftSide", (int)(HistogramPosition.Left))})
                {
                    Text = "Position".GetLocalized(),
                    SeparatorGroup = sepGroup
                });

                // The entry labelled None stores LabelPosition.Short, so choosing it in the editor
                // sets LabelPosition to Short.
                items.Add(new SettingItemSelectorLocalized(SettingNames.LABEL_POS, new SelectItem("Value", (int)this.LabelPosition), new List<SelectItem>()
                                                            {new SelectItem("None", (int)(LabelPosition.Short)),
                                                             new SelectItem("LeftSide", (int)(LabelPosition.Left)),
                                                             new SelectItem("RightSide", (int)(LabelPosition.Right))
                                                            })
                {
                    Text = "LabelPosition".GetLocalized(),
                    SeparatorGroup = sepGroup
                });

                // Each option text comes from the enum member's description, localized, and its
                // value is the member cast to int for the round trip through the setter.
                items.Add(new SettingItemSelectorLocalized(SettingNames.COLORING_MODE, new SelectItem("Value", (int)coloringMode), new List<SelectItem>() { new SelectItem(VolumeProfileColoringMode.ByVolume.GetDescription().GetLocalized(), (int)VolumeProfileColoringMode.ByVolume),
                                                    new SelectItem(VolumeProfileColoringMode.ByDelta.GetDescription().GetLocalized(), (int)VolumeProfileColoringMode.ByDelta),
                                                    new SelectItem(VolumeProfileColoringMode.ByTrades.GetDescription().GetLocalized(), (int)VolumeProfileColoringMode.ByTrades),
                                                    new SelectItem(VolumeProfileColoringMode.ByDataType.GetDescription().GetLocalized(), (int)VolumeProfileColoringMode.ByDataType) })
                {
                    Text = "ColoringMode".GetLocalized(),
                    SeparatorGroup = sepGroup
                });

                SettingItemSeparatorGroup colorsSepGroup = new SettingItemSeparatorGroup(string.Empty, 20);

                // The pair keeps the text color first and the background second; the setter reads
                // Color1 into LabelFontColor and Color2 into LabelBackColor in that order.
                items.Add(new SettingItemPairColor(SettingNames.LABEL_STYLE, new PairColor(LabelFontColor, LabelBackColor, "Text".GetLocalized(), "Background".GetLocalized()), 0)
                {
                    Text = "Label".GetLocalized(),
                    SeparatorGroup = colorsSepGroup
                });

                // Watches the coloring mode and field items; when either changes, RelationDelegate
                // decides whether the volume, trade and delta color items are shown.
                var visibilityRelation = new SettingItemRelation(
                    new Dictionary<string, IEnumerable<object>>
                    {
                        [SettingNames.COLORING_MODE] = null,
                        [SettingNames.FIELD] = null,
                    },
                    RelationDelegate);

                // The text keeps a literal {0} placeholder; only GetLocalizedSettings fills it
                // with the localized name of the volume field for a given volume type.
                items.Add(new SettingItemColor(SettingNames.VOLUME_COLOR, VolumeColor, 0)
                {
                    Text = "{0} " + "Color".GetLocalized(),
                    SeparatorGroup = colorsSepGroup,
                    ColorText = "Background".GetLocalized(),
                    Relation = visibilityRelation
                });

                items.Add(new SettingItemColor(SettingNames.TRADE_COLOR, TradeColor, 0)
                {
                    Text = "{0} " + "Color".GetLocalized(),
                    SeparatorGroup = colorsSepGroup,
                    ColorText = "Background".GetLocalized(),
                    Relation = visibilityRelation
                });

                // Color1 is the positive delta color and Color2 the negative one, matching how the
                // setter assigns PositiveColor and NegativeColor.
                items.Add(new SettingItemPairColor(SettingNames.DELTA_COLORS, new PairColor(PositiveColor, NegativeColor, "Delta +".GetLocalized(), "Delta -".GetLocalized()), 0)
                {
                    Text = "Delta Colors".GetLocalized(),
                    SeparatorGroup = colorsSepGroup,
                    Relation = visibilityRelation
                });

                #endregion Main

                #region Profile display
                SettingItemSeparatorGroup sepGroup2 = new SettingItemSeparatorGroup(string.Empty, 30);

                items.Add(new SettingItemBoolean(SettingNames.SHOW_PROFILE, ShowProfile, 0)
                {
                    Text = "Show Volume Profile".GetLocalized(),

                    SeparatorGroup = sepGroup2
                });
                #endregion Profile display

                #region Grid
                SettingItemSeparatorGroup gridSepGroup = new SettingItemSeparatorGroup(string.Empty, 50);

                // Grid color, style, width and on/off state travel in one LineOptions; its
                // checkbox carries DrawGrid, which the setter reads back from Enabled.
                items.Add(new SettingItemLineOptions(SettingNames.GRID_OPTIONS, new LineOptions
                {
                    Color = GridColor,
                    LineStyle = GridStyle,
                    Width = GridWidth,
                    WithCheckBox = true,
                    Enabled = DrawGrid,
                })
                {
                    Text = "Grid".GetLocalized(),
                    SortIndex = 110,
                    SeparatorGroup = gridSepGroup
                });
                #endregion Grid

                #region Max value
                // Ties visibility of the ray and until-intersection items to the MAX_COLOR item;
                // Rel decides using this instance's HighlightMaxValue, not the item's current
                // checkbox state.
                var showRayRelation = new SettingItemRelation(
                    new Dictionary<string, IEnumerable<object>>
                    {
                        [SettingNames.MAX_COLOR] = new List<object>() { },
                    },
                    Rel);

                // The checkbox on this pair color item carries HighlightMaxValue; the setter reads
                // it from Checked after the colors.
                items.Add(new SettingItemPairColor(SettingNames.MAX_COLOR, new PairColor(MaxTextColor, MaxBackColor, "Text".GetLocalized(), "Background".GetLocalized()), 0)
                {
                    Text = "Highlith VA Max".GetLocalized(),
                    WithCheckBox = true,
                    Checked = HighlightMaxValue,
                    SeparatorGroup = sepGroup2
                });

                items.Add(new SettingItemBoolean(SettingNames.DRAW_VALUE_AREA_MAX_VALUE_UNTIL_INTERSECTION, DrawMaxValueUntilIntersection, 0)
                {
                    Text = "Draw VA Max until intersection".GetLocalized(),
                    SeparatorGroup = sepGroup2,
                    Relation = showRayRelation
                });

                items.Add(new SettingItemBoolean(SettingNames.SHOW_POC_RAY, ShowPOCRay, 0)
                {
                    Text = "Show POC ray".GetLocalized(),
                    SeparatorGroup = sepGroup2,
                    Relation = showRayRelation
                });


                // Items using this relation depend on the HIGHTLIGHTMAXVALUE2 boolean item with
                // the value true; that item itself has no relation and is always listed.
                var pocRelation = new SettingItemRelationVisibility(SettingNames.HIGHTLIGHTMAXVALUE2, true);

                items.Add(new SettingItemBoolean(SettingNames.HIGHTLIGHTMAXVALUE2, HighlightMaxValue2, 0)
                {
                    Text = "Highlith Recalculated Max".GetLocalized(),
                    SeparatorGroup = sepGroup2,
                });

                items.Add(new SettingItemPairColor(SettingNames.MAX_COLOR2, new PairColor(MaxTextColor2, MaxBackColor2, "Text".GetLocalized(), "Background".GetLocalized()), 0)
                {
                    Text = "POC Style".GetLocalized(),
                    WithCheckBox = false,
                    SeparatorGroup = sepGroup2,
                    Relation = pocRelation
                });

                // The editor range here, 0 to 100, is the only place the percent value is bounded.
                items.Add(new SettingItemInteger(SettingNames.MAX_ALLOWED_DEVIATION_POC_PERCENT, MaximumAllowedDeviationFromPOCPercent, 0)
                {
                    Text = "POC Percentage".GetLocalized(),
                    SeparatorGroup = sepGroup2,
                    Minimum = 0,
                    Maximum = 100,
                    Relation = pocRelation
                });

                items.Add(new SettingItemInteger(SettingNames.MIN_DEVIATION_POC_TICKS, MinimumDeviationPOCTicks, 0)
                {
                    Text = "POC ticks distance".GetLocalized(),
                    SeparatorGroup = sepGroup2,
                    Minimum = 1,
                    Relation = pocRelation
                });
                #endregion Max value

                #region Value Area

                // The values 0 to 3 are written as literals, and the setter casts the chosen value
                // straight to VolumeProfileValueAreaView, so their order must match the enum's
                // numbers.
                var l1 = new List<SelectItem>(){ new SelectItem(VolumeProfileValueAreaView.None.GetDescription().GetLocalized(),0),
                                                 new SelectItem(VolumeProfileValueAreaView.BordersOnly.GetDescription().GetLocalized(), 1),
                                                 new SelectItem(VolumeProfileValueAreaView.AreaOnly.GetDescription().GetLocalized(), 2),
                                                 new SelectItem(VolumeProfileValueAreaView.FullView.GetDescription().GetLocalized(), 3)};

                // Shown for every view except the one with value 0, that is for values 1, 2 and 3.
                var valuesRelation = new SettingItemRelationVisibility(SettingNames.VALUE_AREA_VIEW, l1.Where(a => !a.Value.Equals(0)).ToArray());
                // Indexes 2 and 3 of l1 are the AreaOnly and FullView entries, so this relation
                // covers the views that fill the area.
                var stylesRelation = new SettingItemRelationVisibility(SettingNames.VALUE_AREA_VIEW, l1[2], l1[3]);

                items.Add(new SettingItemSelectorLocalized(SettingNames.VALUE_AREA_VIEW, new SelectItem("Value", (int)ValueAreaView), l1)
                {
                    Text = "Style".GetLocalized(),
                    SeparatorGroup = sepGroup2
                });

                items.Add(new SettingItemDouble(SettingNames.VALUE_AREA_PERC, ValueAreaPerc, 0)
                {
                    Minimum = 1,
                    Maximum = 100,
                    Increment = 1,
                    Text = "Value Area".GetLocalized(),
                    SeparatorGroup = sepGroup2,
                    Relation = valuesRelation
                });

                // Excludes values 0 and 2, leaving BordersOnly (1) and FullView (3): the border,
                // ray and until-intersection items are offered only when borders are drawn.
                var fr = l1.Where(a => !a.Value.Equals(0) && !a.Value.Equals(2)).ToArray();
                var visibilityRelation2 = new SettingItemRelationVisibility(SettingNames.VALUE_AREA_VIEW, fr);

                items.Add(new SettingItemLineOptions(SettingNames.VALUE_AREA_LINE_OPTIONS, ValueAreaLineOptions, 0)
                {
                    Text = "Border".GetLocalized(),
                    SeparatorGroup = sepGroup2,
                    Relation = visibilityRelation2
                });

                items.Add(new SettingItemBoolean(SettingNames.SHOW_VA_RAYS, ShowVARays, 0)
                {
                    Text = "Show VA rays".GetLocalized(),
                    SeparatorGroup = sepGroup2,
                    Relation = visibilityRelation2
                });

                items.Add(new SettingItemBoolean(SettingNames.DRAW_VALUE_AREA_UNTIL_INTERSECTION, DrawVAUntilIntersection, 0)
                {
                    Text = "Draw VA until intersection".GetLocalized(),
                    SeparatorGroup = sepGroup2,
                    Relation = visibilityRelation2
                });

                // Values are the coloring mode members cast to int, and the current mode is picked
                // from this list by value.
                var readOnlyOptions = new List<SelectItem>()
                {
                    new SelectItem("None",(int)VolumeProfileOutOfValueAreaColoringMode.None),
                    new SelectItem("Shadow",(int)VolumeProfileOutOfValueAreaColoringMode.Shadow),
                    new SelectItem("Custom",(int)VolumeProfileOutOfValueAreaColoringMode.Custom),
                };

                var customPairColorRelation = new SettingItemRelationVisibility(SettingNames.OUT_OF_VALUE_AREA_COLORING_MODE, l1[2]);

                items.Add(new SettingItemSelectorLocalized(SettingNames.OUT_OF_VALUE_AREA_COLORING_MODE, readOnlyOptions.GetItemByValue((int)OutOfValueAreaColoringMode), readOnlyOptions)
                {
                    Text = "Inside VA Style".GetLocalized(),
                    SeparatorGroup = sepGroup2,
                    Relation = stylesRelation
                });

                // Text color first and background second; the setter writes Color1 into
                // OutOfValueAreaCustomTextColor and Color2 into OutOfValueAreaCustomBackColor.
                items.Add(new SettingItemPairColor(SettingNames.OUT_OF_VALUE_AREA_CUSTOM_COLORS, new PairColor(OutOfValueAreaCustomTextColor.Color, OutOfValueAreaCustomBackColor.Color,
                    "Text", "Background"), 0)
                {
                    Text = "{0} " + "Color".GetLocalized(),
                    SeparatorGroup = sepGroup2,
                    Relation = customPairColorRelation
                });

                #endregion ValueArea

                #region TotalInfo
                var sepGroup3 = new SettingItemSeparatorGroup(string.Empty, 40);

                // This switcher is the key item of the total information section; the items after
                // it depend on its value through relationParameters.
                items.Add(new SettingItemBooleanSwitcher(SettingNames.SHOW_TOTAL_INFO, ShowTotalInfo, 0)
                {
                    Text = "Show total information at top".GetLocalized(),
                    SeparatorGroup = sepGroup3
                });

                var relationParameters = new SettingItemRelationVisibility(SettingNames.SHOW_TOTAL_INFO, true);

                items.Add(new SettingItemBoolean(SettingNames.FIELD_TYPE_LABEL, ShowDataTypeLabel, 0)
                {
                    Text = "Show field type".GetLocalized(),
                    SeparatorGroup = sepGroup3,
                    Relation = relationParameters

                });

                items.Add(new SettingItemBoolean(SettingNames.USE_CUSTOM_TOTAL_FONT_COLOR, UseCustomTotalFontColor, 0)
                {
                    Text = "Use custom font color".GetLocalized(),
                    SeparatorGroup = sepGroup3,
                    Relation = relationParameters

                });

                // A second level of dependency: the font color item follows the custom color
                // checkbox, which itself follows SHOW_TOTAL_INFO.
                var rel = new SettingItemRelationVisibility(SettingNames.USE_CUSTOM_TOTAL_FONT_COLOR, true);

                items.Add(new SettingItemColor(SettingNames.TOTAL_FONT_COLOR, TotalFontColor, 0)
                {
                    Text = "Total font color".GetLocalized(),
                    SeparatorGroup = sepGroup3,
                    Relation = rel

                });

                items.Add(new SettingItemFont(SettingNames.TOTAL_FONT, TotalFont, 0)
                {
                    Text = "Total font".GetLocalized(),
                    SeparatorGroup = sepGroup3,
                    Relation = relationParameters
                });
                #endregion TotalInfo

                return items;
            }
            set
            {
                // Every key is optional: a missing item leaves its property unchanged, so a
                // partial list only updates what it contains.
                var dict = new SettingsHolder(value);
                SettingItem item;

                if (dict.TryGetValue(SettingNames.FIELD, out item))
                {
                    // Selector items must hold a SelectItem whose Value is a boxed int; the value
                    // is then cast to the enum, so a number outside the enum is stored as is.
                    Field = (VolumeAnalysisField)(int)(item.Value as SelectItem).Value;
                }

                if (dict.TryGetValue(SettingNames.LABEL_POS, out item))
                {
                    LabelPosition = (LabelPosition)(int)(item.Value as SelectItem).Value;
                }

                if (dict.TryGetValue(SettingNames.POSITION, out item))
                {
                    Position = (HistogramPosition)(int)(item.Value as SelectItem).Value;
                }

                if (dict.TryGetValue(SettingNames.COLORING_MODE, out item))
                {
                    ColoringMode = (VolumeProfileColoringMode)(int)(item.Value as SelectItem).Value;
                }

                if (dict.TryGetValue(SettingNames.VALUE_AREA_VIEW, out item))
                {
                    ValueAreaView = (VolumeProfileValueAreaView)(int)(item.Value as SelectItem).Value;
                }

                if (dict.TryGetValue(SettingNames.OUT_OF_VALUE_AREA_COLORING_MODE, out item))
                {
                    OutOfValueAreaColoringMode = (VolumeProfileOutOfValueAreaColoringMode)(int)(item.Value as SelectItem).Value;
                }

                // Looked up by name on the incoming list and matched by item type, so an item of
                // another type under this name is ignored rather than cast.
                if (value.GetItemByName(SettingNames.OUT_OF_VALUE_AREA_CUSTOM_COLORS) is SettingItemPairColor pairColorItem)
                {
                    // The ColorResource objects are changed in place, so anything already holding
                    // them sees the new colors.
                    OutOfValueAreaCustomTextColor.Color = pairColorItem.Value.Color1;
                    OutOfValueAreaCustomBackColor.Color = pairColorItem.Value.Color2;
                }

                if (dict.TryGetValue(SettingNames.SHOW_TOTAL_INFO, out item))
                {
                    ShowTotalInfo = (bool)item.Value;
                }

                if (dict.TryGetValue(SettingNames.FIELD_TYPE_LABEL, out item))
                {
                    ShowDataTypeLabel = (bool)item.Value;
                }

                if (dict.TryGetValue(SettingNames.TOTAL_FONT_COLOR, out item))
                {
                    TotalFontColor = (Color)item.Value;
                }

                if (dict.TryGetValue(SettingNames.USE_CUSTOM_TOTAL_FONT_COLOR, out item))
                {
                    UseCustomTotalFontColor = (bool)item.Value;
                }

                if (dict.TryGetValue(SettingNames.TOTAL_FONT, out item))
                {
                    TotalFont = (Font)item.Value;
                }

                // HIGHLIGHT_MAX_VALUE is read first; if the list also has MAX_COLOR, that item's
                // Checked state overwrites HighlightMaxValue a few steps later.
                if (dict.TryGetValue(SettingNames.HIGHLIGHT_MAX_VALUE, out item))
                {
                    HighlightMaxValue = (bool)item.Value;
                }

                if (dict.TryGetValue(SettingNames.DELTA_COLORS, out item))
                {
                    var pc = (PairColor)item.Value;
                    // Each assignment goes through a property setter, which also rebuilds the
                    // positive and negative pens.
                    PositiveColor = pc.Color1;
                    NegativeColor = pc.Color2;
                }

                if (dict.TryGetValue(SettingNames.MAX_COLOR, out item))
                {
                    var pc = (PairColor)item.Value;

                    MaxTextColor = pc.Color1;
                    MaxBackColor = pc.Color2;
                    // The as cast needs the MAX_COLOR item to be a SettingItemPairColor, as the
                    // getter creates it; its checkbox becomes the final HighlightMaxValue.
                    HighlightMaxValue = (item as SettingItemPairColor).Checked;
                }

                if (dict.TryGetValue(SettingNames.MAX_COLOR2, out item))
                {
                    var pc = (PairColor)item.Value;
                    MaxTextColor2 = pc.Color1;
                    MaxBackColor2 = pc.Color2;
                }

                if (dict.TryGetValue(SettingNames.HIGHTLIGHTMAXVALUE2, out item))
                {
                    HighlightMaxValue2 = (bool)item.Value;
                }

                if (dict.TryGetValue(SettingNames.MAX_ALLOWED_DEVIATION_POC_PERCENT, out item))
                {
                    MaximumAllowedDeviationFromPOCPercent = (int)item.Value;
                }

                if (dict.TryGetValue(SettingNames.MIN_DEVIATION_POC_TICKS, out item))
                {
                    MinimumDeviationPOCTicks = (int)item.Value;
                }

                if (dict.TryGetValue(SettingNames.VOLUME_COLOR, out item))
                {
                    VolumeColor = (Color)item.Value;
                }

                if (dict.TryGetValue(SettingNames.TRADE_COLOR, out item))
                {
                    TradeColor = (Color)item.Value;
                }

                if (dict.TryGetValue(SettingNames.LABEL_STYLE, out item))
                {
                    var labelStyle = (PairColor)item.Value;
                    LabelFontColor = labelStyle.Color1;
                    LabelBackColor = labelStyle.Color2;
                }

                if (dict.TryGetValue(SettingNames.SHOW_POC_RAY, out item))
                {
                    ShowPOCRay = (bool)item.Value;
                }

                if (dict.TryGetValue(SettingNames.SHOW_VA_RAYS, out item))
                {
                    ShowVARays = (bool)item.Value;
                }

                if (dict.TryGetValue(SettingNames.SHOW_PROFILE, out item))
                {
                    ShowProfile = (bool)item.Value;
                }

                if (dict.TryGetValue(SettingNames.DRAW_VALUE_AREA_MAX_VALUE_UNTIL_INTERSECTION, out item))
                {
                    DrawMaxValueUntilIntersection = (bool)item.Value;
                }

                if (dict.TryGetValue(SettingNames.DRAW_VALUE_AREA_UNTIL_INTERSECTION, out item))
                {
                    DrawVAUntilIntersection = (bool)item.Value;
                }

                if (dict.TryGetValue(SettingNames.VALUE_AREA_PERC, out item))
                {
                    // The item value must be a boxed double, matching the SettingItemDouble the
                    // getter creates.
                    ValueAreaPerc = (double)item.Value;
                }

                if (value.GetItemByName(SettingNames.VALUE_AREA_LINE_OPTIONS) is SettingItemLineOptions valueAreaLOSI)
                {
                    ValueAreaLineOptions = (LineOptions)valueAreaLOSI.Value;
                }

                // The color item is read after VALUE_AREA_LINE_OPTIONS, so it overrides the color
                // from the line options. It sets the color on the LineOptions object and then
                // assigns it through the ValueAreaLineOptions setter, so valueAreaPen,
                // valueAreaBordersPen and valueAreaSolidBrush use the new color.
                if (value.GetItemByName(SettingNames.VALUE_AREA_COLOR) is SettingItemColor valueAreaCSI)
                {
                    ValueAreaLineOptions.Color = (Color)valueAreaCSI.Value;
                    ValueAreaLineOptions = ValueAreaLineOptions;
                }

                if (dict.TryGetValue(SettingNames.GRID_OPTIONS, out item))
                {
                    // GridColor, GridStyle and GridWidth each rebuild gridPen, so three pens are
                    // made here and only the last one, with all three new values, is kept.
                    var x = (LineOptions)item.Value;
                    GridColor = x.Color;
                    GridStyle = x.LineStyle;
                    GridWidth = x.Width;
                    DrawGrid = x.Enabled;
                }

                // A boolean borders item is mapped onto ValueAreaView after the selector was read,
                // so it wins over it. For example, AreaOnly with true becomes FullView, FullView
                // with false becomes AreaOnly, and BordersOnly or None stay as they are.
                if (dict.TryGetValue(SettingNames.SHOW_VALUE_AREA_BORDERS, out item))
                {
                    if ((bool)item.Value)
                    {
                        if (ValueAreaView == VolumeProfileValueAreaView.AreaOnly)
                        {
                            ValueAreaView = VolumeProfileValueAreaView.FullView;
                        }
                    }
                    else
                    {
                        if (ValueAreaView == VolumeProfileValueAreaView.FullView)
                        {
                            ValueAreaView = VolumeProfileValueAreaView.AreaOnly;
                        }
                    }
                }

                // Runs last, so false forces None over any view set above; true leaves the view as
                // it was.
                if (dict.TryGetValue(SettingNames.SHOW_VALUE_AREA, out item))
                {
                    if (!(bool)item.Value)
                    {
                        ValueAreaView = VolumeProfileValueAreaView.None;
                    }
                }
            }
        }


        /// <summary>
        /// Shared by the volume, trade and delta color items. It reads ColoringMode and Field from
        /// this instance, sets the dependent item's visibility, and returns whether that visibility
        /// changed; items with other names return false untouched.
        /// </summary>
        bool RelationDelegate(SettingItemRelationParameters relationParameters)
        {
            bool changed = false;

            try
            {
                bool res = false;

                switch (relationParameters.DependentItem.Name)
                {
                    // Shown when coloring by volume, or when coloring by data type and the current
                    // field is in VolumeGroup; with ByTrades or ByDelta it is hidden whatever the
                    // field.
                    case SettingNames.VOLUME_COLOR:
                        res = ColoringMode == VolumeProfileColoringMode.ByVolume || (ColoringMode == VolumeProfileColoringMode.ByDataType
                            && VolumeAnalysisUtils.VolumeGroup.Contains(Field));

                        break;
                    case SettingNames.TRADE_COLOR:
                        // For example ByDataType with a field in TradeGroup shows this item;
                        // ByVolume hides it even for a trade field.
                        res = ColoringMode == VolumeProfileColoringMode.ByTrades || (ColoringMode == VolumeProfileColoringMode.ByDataType
                            && VolumeAnalysisUtils.TradeGroup.Contains(Field));

                        break;
                    case SettingNames.DELTA_COLORS:
                        res = ColoringMode == VolumeProfileColoringMode.ByDelta || (ColoringMode == VolumeProfileColoringMode.ByDataType
                            && VolumeAnalysisUtils.DeltaGroup.Contains(Field));

                        break;
                    default:
                        return false;
                }

                // Compared before assigning, so changed is true only when the visibility actually
                // flips.
                changed = relationParameters.DependentItem.Visible != res;

                relationParameters.DependentItem.Visible = res;

                // Update is called only when the item becomes or stays visible; hidden items are
                // not refreshed.
                if (res)
                    relationParameters.DependentItem.Update();
            }
            catch
            { }

            return changed;
        }

        /// <summary>
        /// Get settings for specified volume data type
        /// </summary>
        /// <param name="volumeType"></param>
        /// <returns></returns>
        public IList<SettingItem> GetLocalizedSettings(SymbolVolumeType volumeType)
        {
            // Starts from a fresh Settings list and adjusts it for the given volume type; items
            // missing from the list or of another type are skipped by the pattern checks.
            var result = Settings;

            // A new relation is built for this list and assigned again to the three color items,
            // replacing the ones the getter set.
            var visibilityRelation = new SettingItemRelation(
                new Dictionary<string, IEnumerable<object>>
                {
                    [SettingNames.COLORING_MODE] = null,
                    [SettingNames.FIELD] = null,
                },
                RelationDelegate);

            if (result.GetItemByName(SettingNames.FIELD) is SettingItemSelectorLocalized itemField)
            {
                // The field choices are rebuilt for the actual volume type, replacing the list
                // built for the default type in the getter.
                itemField.Items = VolumeAnalysisUtils.GetLocalizedVAFieldTypes(volumeType, false, false, useDateTime: true);
            }

            if (result.GetItemByName(SettingNames.VOLUME_COLOR) is SettingItemColor itemVolume)
            {
                itemVolume.Relation = visibilityRelation;
                // Fills the {0} placeholder left in the getter's text with the localized name of
                // the Volume field for this volume type.
                itemVolume.Text = string.Format("{0} " + "Color".GetLocalized(),
                    VolumeAnalysisUtils.GetLocalized(VolumeAnalysisField.Volume, volumeType));
            }

            if (result.GetItemByName(SettingNames.TRADE_COLOR) is SettingItemColor itemTrades)
            {
                itemTrades.Relation = visibilityRelation;
                itemTrades.Text = string.Format("{0} " + "Color".GetLocalized(),
                    VolumeAnalysisUtils.GetLocalized(VolumeAnalysisField.Trades, volumeType));
            }

            if (result.GetItemByName(SettingNames.DELTA_COLORS) is SettingItemPairColor itemDelta)
            {
                itemDelta.Relation = visibilityRelation;
            }

            return result;
        }
        #endregion ICustomizable Members

        #region IThemeChanged Members
        /// <summary>
        /// Takes every theme-dependent color from the selected theme and assigns it through the
        /// property setters, so all cached pens and brushes are rebuilt; user choices for these
        /// colors are replaced.
        /// </summary>
        public void OnThemeChanged()
        {
            MaxTextColor = Application.Instance.Themes.SelectedTheme.WarningColor;
            MaxBackColor = Application.Instance.Themes.SelectedTheme.WarningColor;

            MaxTextColor2 = Application.Instance.Themes.SelectedTheme.SuccessColor;
            MaxBackColor2 = Application.Instance.Themes.SelectedTheme.SuccessColor;

            // Color.FromArgb with 255 keeps the theme color's RGB but makes it fully opaque,
            // whatever alpha the theme color had.
            PositiveColor = Color.FromArgb(255, Application.Instance.Themes.SelectedTheme.SuccessColor);
            NegativeColor = Color.FromArgb(255, Application.Instance.Themes.SelectedTheme.DangerColor);
            DeltaDefaultColor = Color.FromArgb(255, Application.Instance.Themes.SelectedTheme.AccentColor);

            TradeColor = Color.FromArgb(255, Application.Instance.Themes.SelectedTheme.WarningColor);
            VolumeColor = Color.FromArgb(255, Application.Instance.Themes.SelectedTheme.AccentColor);

            LabelFontColor = Application.Instance.Themes.SelectedTheme.PrimaryTextColor;
            // Alpha 200 out of 255 leaves the label background slightly see-through.
            LabelBackColor = Color.FromArgb(200, Application.Instance.Themes.SelectedTheme.SecondaryBackColor);

            // A new LineOptions replaces the current one, so the width and line style of the value
            // area border return to 1 and Solid along with the color.
            ValueAreaLineOptions = new LineOptions
            {
                Width = 1,
                LineStyle = LineStyle.Solid,
                Color = Application.Instance.Themes.SelectedTheme.AccentColor,
                WithCheckBox = false,
            };

            // The grid pen is rebuilt with this color and the current grid width and style, which
            // are not reset here.
            GridColor = Application.Instance.Themes.SelectedTheme.DisabledTextColor;

            // Changed in place on the existing ColorResource objects, as the Settings setter does.
            OutOfValueAreaCustomBackColor.Color = Application.Instance.Themes.SelectedTheme.PrimaryBackColor;
            OutOfValueAreaCustomTextColor.Color = Application.Instance.Themes.SelectedTheme.PrimaryTextColor;

            TotalFontColor = Color.FromArgb(255, Application.Instance.Themes.SelectedTheme.AccentColor);
            // A new Font object is created on every theme change.
            TotalFont = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular);

            // CustomPen is set only here; no other member shown assigns it.
            this.CustomPen = new Pen(Color.Empty);
        }
        #endregion IThemeChanged Members

        /// <summary>
        /// ctor
        /// </summary>
        public VolumeProfileHistogramSettings()
        {
            // Defaults go through the properties, and OnThemeChanged runs last; until then the
            // cached pens and brushes are null, so it must stay at the end.
            Field = VolumeAnalysisField.Volume;
            this.LabelPosition = LabelPosition.Left;
            Position = HistogramPosition.Left;
            Style = VolumeProfileStyle.Histogram;
            ValueAreaView = VolumeProfileValueAreaView.FullView;
            ColoringMode = VolumeProfileColoringMode.ByDataType;
            LabelOffset = 0F;
            ShowSideLine = true;
            ShowTotalInfo = false;

            HighlightMaxValue = true;
            // 70 lies inside the 1 to 100 range the editor allows for this value.
            ValueAreaPerc = 70;
            ShowProfile = true;
            DrawGrid = false;

            OnThemeChanged();
        }

        /// <summary>
        /// Shows or hides the dependent item according to this instance's HighlightMaxValue and
        /// refreshes it; errors are logged instead of thrown, and the result is false in every case
        /// because changed is never set.
        /// </summary>
        private bool Rel(SettingItemRelationParameters relationParameters)
        {
            bool changed = false;

            try
            {
                relationParameters.DependentItem.Visible = HighlightMaxValue;
                relationParameters.DependentItem.Update();
            }
            catch (Exception ex)
            {
                TradingPlatform.BusinessLayer.Core.Instance.Loggers.Log(ex);
            }

            return changed;
        }

        public partial class SettingNames
        {
            /// <summary>
            /// Keys shared by the getter and setter; the ones made with nameof equal the property
            /// names, so renaming such a property changes the key string both sides use.
            /// </summary>
            public const string MAX_COLOR = "MaxColor";
            public const string LABEL_STYLE = "LabelStyle";
            public const string SHOW_VALUE_AREA = nameof(ShowValueArea);
            public const string VALUE_AREA_VIEW = nameof(ValueAreaView);
            public const string VALUE_AREA_PERC = nameof(ValueAreaPerc);
            public const string SHOW_VALUE_AREA_BORDERS = nameof(ShowValueAreaBorders);
            public const string VALUE_AREA_LINE_OPTIONS = nameof(ValueAreaLineOptions);
            public const string HIGHTLIGHTMAXVALUE2 = nameof(HighlightMaxValue2);
            public const string MAX_COLOR2 = "MaxColor2";
            public const string MAX_ALLOWED_DEVIATION_POC_PERCENT = nameof(MaximumAllowedDeviationFromPOCPercent);
            public const string MIN_DEVIATION_POC_TICKS = nameof(MinimumDeviationPOCTicks);
            public const string DRAW_VALUE_AREA_UNTIL_INTERSECTION = "DrawValueAreaUntilIntersection";
            public const string OUT_OF_VALUE_AREA_CUSTOM_COLORS = "OutOfValueAreaCustomColors";
            public const string OUT_OF_VALUE_AREA_COLORING_MODE = nameof(OutOfValueAreaColoringMode);
            public const string SHOW_VA_RAYS = nameof(ShowVARays);
        }
    }
}
