/*
 * Renders the scalper ladder's price column, one row per model item. Each row shows the formatted
 * price, optionally the last trade size, and colored highlights for the session high and low, the
 * previous settlement, VWAP, marked prices, the day high-low zone, the hovered new-order cell and
 * the open position. Colors and flags come from the Settings property and OnThemeChanged, and Draw
 * reads them each frame together with the shared mouse-order and position state passed to the
 * constructor. Marked prices are kept per symbol: the symbol-change callback installed by the
 * constructor swaps the active set, and mouse clicks and menu actions toggle, add or clear entries
 * in it. Dragging the column shifts the ladder when auto-centering is off.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Scalper.Indicators
{
	using System;
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Linq;
	using TradingPlatform.PresentationLayer.Renderers;
	using TradingPlatform.PresentationLayer.Renderers.Chart;
	using TradingPlatform.PresentationLayer.Renderers.LadderView;
	using TradingPlatform.BusinessLayer;
	using TradingPlatform.BusinessLayer.Native;
	using TradingPlatform.PresentationLayer.Renderers.Scalper.Model;
	using TradingPlatform.PresentationLayer.Plugins;

	internal sealed class ScalperTradeData: ScalperIndicatorBase
	{
		private const string HighLabel = "H:";
		private const string LowLabel = "L:";
		private const string VwapLabel = ":V";
		private const string SettlementLabel = "S:";

		#region Fields
		private bool highLowVisible;
		private bool prevSettlementPriceVisible;
		private StringFormat labelFormat;

		private ColorResource highFontColor;
		private ColorResource lowFontColor;

		private ColorResource highColor;
		private ColorResource lowColor;

		private ColorResource markedColor;
		private ColorResource markedFontColor;


		private ColorResource prevSettlementPriceFontColor;
		private ColorResource prevSettlementPriceColor;

		private ColorResource vwapBackStyle;
		private ColorResource vwapFontStyle;

		private Color positionLongColor;
		private Color positionShortColor;

		private int positionWidth;

		/// <summary>
		/// Rebuilt by UpdatePositionPens whenever the position color or width changes; Draw picks
		/// one of the two by the position side.
		/// </summary>
		private Pen positionLongPen;
		private Pen positionShortPen;

		private bool positionVisible;

		private bool showLastTradeSize;
		private RecentLastTradeSizeType lastTradeVisualType;

		private ScalperTypes.ValueSide lastTradeAlignment;
		/// <summary>
		/// Mouse event at which the last drag shift was applied. ProcessMouseMove measures row
		/// movement from its Y, so it acts as a moving anchor during a drag.
		/// </summary>
		private BusinessLayer.Native.NativeMouseEventArgs dragMouseArgs;
		private bool isDragging;

		/// <summary>
		/// Draw reads the hovered order price and its pen from this state, and the position price
		/// and side from positionState.
		/// </summary>
		private readonly ScalperTypes.MouseOrderState mouseOrderState;
		private readonly ScalperTypes.PositionState positionState;

		/// <summary>
		/// Active set for the current symbol. After OnSymbolChanged it is the same object stored in
		/// markedPricesBySymbol, so adds and removes made through it also appear in the dictionary
		/// and in the saved settings.
		/// </summary>
		private HashSet<double> markedPrices;
		
		/// <summary>
		/// Written out as groups by the Settings getter and merged back by its setter.
		/// </summary>
		private readonly Dictionary<Symbol, HashSet<double>> markedPricesBySymbol;

		/// <summary>
		/// Updated by ProcessMouseMove only while the pointer is inside the column. The
		/// modifier-click toggle and the add-to-marked menu item both use it.
		/// </summary>
		private double mouseOverPrice;

		/// <summary>
		/// The zone brushes are derived in the color setters below. A null brush means the zone
		/// leaves that part of the cell as it was.
		/// </summary>
		private bool dayHighLowZoneVisible;
		private Color dayHighLowZoneBackColor;
		protected Brush dayHighLowZoneBackBrush;
		private Color dayHighLowZoneForeColor;
		protected Brush dayHighLowZoneForeBrush;
		#endregion


		#region Indicator Properties
		public override string ColumnId => Column_Id.Scalper_TradeData; 

		/// <summary>
		/// Invoked by ProcessMouseDown on a multi-click inside the column, unless the press was
		/// already taken as a modifier toggle.
		/// </summary>
		public Action DoubleClickAction;

		#region High Low
		public bool HighLowVisible
		{
			get => highLowVisible;
			set => highLowVisible = value;
		}

		public bool PrevSettlementPriceVisible
		{
			get => prevSettlementPriceVisible;
			set => prevSettlementPriceVisible = value;
		}

		private ColorResource HighFontColor
		{
			get => highFontColor;
			set => highFontColor = value;
		}

		private ColorResource LowFontColor
		{
			get => lowFontColor;
			set => lowFontColor = value;
		}

		private ColorResource HighColor
		{
			get => highColor;
			set => highColor = value;
		}

		private ColorResource LowColor
		{
			get => lowColor;
			set => lowColor = value;
		}

		private ColorResource MarkedColor
		{
			get => markedColor;
			set => markedColor = value;
		}

		private ColorResource MarkedFontColor
		{
			get => markedFontColor;
			set => markedFontColor = value;
		}

		private ColorResource PrevSettlementPriceFontColor
		{
			get => prevSettlementPriceFontColor;
			set => prevSettlementPriceFontColor = value;
		}

		private ColorResource PrevSettlementPriceColor
		{
			get => prevSettlementPriceColor;
			set => prevSettlementPriceColor = value;
		}

		private ColorResource VwapBackStyle
		{
			get => vwapBackStyle;
			set => vwapBackStyle = value;
		}

		private ColorResource VwapFontStyle
		{
			get => vwapFontStyle;
			set => vwapFontStyle = value;
		}
		#endregion

		#region Position
		/// <summary>
		/// Each of the three position setters rebuilds both pens, so changing one color also
		/// recreates the other side's pen.
		/// </summary>
		private Color PositionLongColor
		{
			get => positionLongColor;
			set
			{
				positionLongColor = value;
				UpdatePositionPens();
			}
		}

		private Color PositionShortColor
		{
			get => positionShortColor;
			set
			{
				positionShortColor = value;
				UpdatePositionPens();
			}
		}

		private int PositionWidth
		{
			get => positionWidth;
			set
			{
				positionWidth = value;
				UpdatePositionPens();
			}
		}

		public bool PositionVisible
		{
			get => positionVisible;
			set => positionVisible = value;
		}
		#endregion

		#region Last
		/// <summary>
		/// The setters are private, so after construction only the Settings setter changes these
		/// last-trade options.
		/// </summary>
		public bool ShowLastTradeSize
		{
			get => showLastTradeSize;
			private set => showLastTradeSize = value;
		}

		public RecentLastTradeSizeType LastTradeVisualType
		{
			get => lastTradeVisualType;
			private set => lastTradeVisualType = value;
		}

		public ScalperTypes.ValueSide LastTradeAlignment
		{
			get => lastTradeAlignment;
			private set => lastTradeAlignment = value;
		}
		#endregion

		#region UpdatePositionPens
		/// <summary>
		/// Inset alignment keeps the frame inside the rectangle passed to DrawRectangle, so a wider
		/// pen grows inward instead of spilling into neighboring rows.
		/// </summary>
		private void UpdatePositionPens()
		{
			positionLongPen = new Pen(PositionLongColor, PositionWidth)
			{
				Alignment = PenAlignment.Inset
			};
			positionShortPen = new Pen(positionShortColor, PositionWidth)
			{
				Alignment = PenAlignment.Inset
			};
		}
		#endregion

		#region High Low Zone
		public bool DayHighLowZoneVisible
		{
			get => dayHighLowZoneVisible;
			set => dayHighLowZoneVisible = value;
		}

		public Color DayHighLowZoneBackColor
		{
			get => dayHighLowZoneBackColor;
			protected set
			{
				dayHighLowZoneBackColor = value;

				// Color.Empty maps to a null brush, and Draw then skips the zone background
				// instead of filling the cell with an empty color.
				if(value.IsEmpty)
					dayHighLowZoneBackBrush = null;
				else
					dayHighLowZoneBackBrush = new SolidBrush(dayHighLowZoneBackColor);
			}
		}

		public Color DayHighLowZoneForeColor
		{
			get => dayHighLowZoneForeColor;
			protected set
			{
				dayHighLowZoneForeColor = value;

				// Same rule for the font: an empty color leaves the row's text brush unchanged
				// inside the zone.
				if(value.IsEmpty)
					dayHighLowZoneForeBrush = null;
				else
					dayHighLowZoneForeBrush = new SolidBrush(dayHighLowZoneForeColor);
			}
		}
		#endregion

		#endregion

		/// <summary>
		/// Defaults are cumulative last-trade size, high/low styling and position frame on, and the
		/// zone off. Every color resource starts empty until OnThemeChanged or the settings setter
		/// fills it.
		/// </summary>
		public ScalperTradeData(ScalperGeneralSettings settings, TradingPlatform.PresentationLayer.Renderers.LadderView.Model.Level2ModelBase model, IModifierKeys modifierKeys, 
			ScalperTypes.MouseOrderState mouseOrderState, ScalperTypes.PositionState positionState)
			:base(settings, model, modifierKeys)
		{
			this.mouseOrderState = mouseOrderState;
			this.positionState = positionState;

			this.LastTradeVisualType = RecentLastTradeSizeType.Cumulative;

			this.IsSupportedUseHeaderLikeTotal = false;
			this.LastVisible = true;
			this.ShowAskLevel = true;
			this.ShowBidLevel = true;
			this.ShowSpread = true;

			this.HighLowVisible = true;

			this.DayHighLowZoneVisible = false;

			this.PositionVisible = true;

			this.HighFontColor = new ColorResource();
			this.LowFontColor = new ColorResource();

			this.HighColor = new ColorResource();
			this.LowColor = new ColorResource();

			this.PrevSettlementPriceColor = new ColorResource();
			this.PrevSettlementPriceFontColor = new ColorResource();

			this.MarkedFontColor = new ColorResource();
			this.MarkedColor = new ColorResource();

			this.VwapBackStyle = new ColorResource();
			this.VwapFontStyle = new ColorResource();

			this.markedPrices = new HashSet<double>();
			this.markedPricesBySymbol = new Dictionary<Symbol, HashSet<double>>();

			// Goes through the property, so the first pair of position pens is built here, before
			// any theme color is set.
			this.PositionWidth = 1;

			// This is an assignment, not a subscription, so this indicator becomes the model's
			// single symbol-change handler and the active marked set follows each symbol switch.
			this.DomModel.IsSymbolChanged = this.OnSymbolChanged;

			this.EnabledTotal = false;
		}

		public override void Draw(Graphics gr)
		{
			// The base pass runs before the guard, so it happens even when DomModel is null or the
			// column is hidden.
			base.Draw(gr);

			if(this.DomModel == null || !Visible)
				return;

			Font font = ContentFont ?? ScalperFonts.MainTextFont;
			for(int i = 0; i < DomModel.Items.Count; i++)
			{
				var item = DomModel.Items[i];

				// Rows are stacked by index at a fixed height. With Rectangle.Y of 20 and
				// Tick_HeightPixel of 18, row 3 starts at 20 + 3 * 18 = 74.
				int y = Rectangle.Y + i * DomModel.Tick_HeightPixel;
				Rectangle rect = new Rectangle(Rectangle.X, y, Rectangle.Width, DomModel.Tick_HeightPixel);

				string txt = DomModel.Symbol.FormatPrice(item.Price, Level2Model);
				// The size is attached only to the row whose price equals the model's corrected
				// last price exactly.
				if(ShowLastTradeSize && Level2Model.CorrectLastPrice == item.Price)
				{
					double val = 0;
					bool hasVal = true;
					// Cumulative mode reads the last cached level at this price and shows no size
					// when the cache has no entry; the other mode shows CurrentSize.
					if(LastTradeVisualType == RecentLastTradeSizeType.Cumulative)
					{
						if(!Level2Model.RecentCumulativeLevelsCache.TryGetLevels(item.Price, out var infoDepthLevels))
							hasVal = false;
						else
							val = infoDepthLevels.Last.Cumulative;
					}
					else
						val = Level2Model.CurrentSize;

					string strVolume = $"{lp.Text_VolumePrefix}{val}{lp.Text_VolumeSuffix}";

					if(!hasVal)
						strVolume = string.Empty;

					// Left alignment puts the size text before the price; any other side appends
					// it after the price.
					if(LastTradeAlignment == ScalperTypes.ValueSide.Left)
						txt = strVolume + txt;
					else
						txt = txt + strVolume;
				}

				int txtWidth = (int)gr.MeasureString(txt, font).Width;
				// MaxTextWidth only grows, with 6 pixels of padding, so the widest row drawn so
				// far sets the value.
				MaxTextWidth = Math.Max(MaxTextWidth, txtWidth + 6);

				// Brushes are resolved in rising priority, and each later step overwrites the
				// earlier one: default text brush, day zone, marked price, DefaultCalculate
				// result, then the high, low, settlement or VWAP styling.
				Brush fnt = TextBrush, back = null;
				Pen delta = null;
				// The zone test is inclusive at both ends, so the rows at exactly CurrentLow and
				// CurrentHigh are inside it.
				if(DayHighLowZoneVisible && item.Price >= DomModel.CurrentLow && item.Price <= DomModel.CurrentHigh)
				{
					if(dayHighLowZoneBackBrush != null)
						back = dayHighLowZoneBackBrush;

					if(dayHighLowZoneForeBrush != null)
						fnt = dayHighLowZoneForeBrush;
				}

				if(markedPrices.Contains(item.Price))
				{
					back = MarkedColor.Brush;
					fnt = MarkedFontColor.Brush;
				}

				string vwap = string.Empty;
				string last = string.Empty;

				bool isLast = item.AdditionalType.HasFlag(ScalperDataItemAdditionalType.Last);
				var results = DefaultCalculate(item);
				if(results.FontBrush != null)
					fnt = results.FontBrush;

				if(results.CellBrush != null)
					back = results.CellBrush;

				if(results.BracketPen != null)
					delta = results.BracketPen;

				// Level styling is skipped when DefaultCalculate reports Empty or the item has no
				// extra flags. Only one color set applies, checked in the order high, low,
				// settlement, VWAP. The VWAP label is added on its own, so a high row that is also
				// VWAP gets both labels.
				if(results.Type != ScalperCalculationType.Empty && item.AdditionalType != ScalperDataItemAdditionalType.None)
				{
					bool isVwap = item.AdditionalType.HasFlag(ScalperDataItemAdditionalType.Vwap);
					if(item.AdditionalType.HasFlag(ScalperDataItemAdditionalType.High) && HighLowVisible)
					{
						// vwap holds the left-side label text for high, low or settlement; last
						// holds the right-side VWAP label.
						vwap = lp.Text_High;
						back = HighColor.Brush;
						fnt = HighFontColor.Brush;
					}
					else if(item.AdditionalType.HasFlag(ScalperDataItemAdditionalType.Low) && HighLowVisible)
					{
						vwap = lp.Text_Low;
						back = LowColor.Brush;
						fnt = LowFontColor.Brush;
					}
					else if(item.AdditionalType.HasFlag(ScalperDataItemAdditionalType.PrevSettlementPrice) && PrevSettlementPriceVisible)
					{
						vwap = lp.Text_PrevSettlementPriceLabel;
						back = PrevSettlementPriceColor.Brush;
						fnt = PrevSettlementPriceFontColor.Brush;
					}
					else if(isVwap)
					{
						back = VwapBackStyle.Brush;
						fnt = VwapFontStyle.Brush;
					}

					if(isVwap)
						last = lp.Text_VwapLabel;
				}

				// The background is filled before the text so the text stays on top.
				if(back != null)
					gr.FillRectangle(back, rect);

				gr.DrawString(txt, font, fnt, rect, strFormatPrice);

				if(!string.IsNullOrEmpty(vwap))
				{
					int vwapWidth = (int)gr.MeasureString(vwap, font).Width;
					// The left label ends where a centered price starts. For a cell width of 100,
					// a price width of 40 and a label width of 12, indent = (100 - 40) / 2 - 12 =
					// 18, so the label spans 18 to 30. Labels with indent 3 or less are not drawn.
					int indent = (rect.Width - txtWidth) / 2 - vwapWidth;
					if(indent > 3)
					{
						Rectangle rectCell = new Rectangle(rect.X + indent, rect.Y, vwapWidth + 2, rect.Height);
						gr.DrawString(vwap, font, fnt, rectCell, labelFormat);
					}
				}

				if(!string.IsNullOrEmpty(last))
				{
					int lastWidth = (int)gr.MeasureString(last, font).Width;
					// The right label starts where a centered price ends. For a width of 100 and a
					// price width of 40, indent is 30, so the label starts at Right - 30, which is
					// X + 70.
					int indent = (rect.Width - txtWidth) / 2;
					if(indent > 3)
					{
						Rectangle rectCell = new Rectangle(rect.Right - indent, rect.Y, lastWidth + 2, rect.Height);
						gr.DrawString(last, font, fnt, rectCell, labelFormat);
					}
				}

				double mouseOnPrice = mouseOrderState.MouseOnPrice;
				// NaN means there is no hovered order price; exact equality selects the single
				// matching row.
				if(!double.IsNaN(mouseOnPrice) && mouseOnPrice == item.Price)
				{
					var r = new Rectangle(rect.X + 1, rect.Y + 1, rect.Width - 2, rect.Height - 2);
					gr.DrawRectangle(mouseOrderState.NewOrderRectanglePen, r);
				}

				if(PositionVisible)
				{
					var posPrice = positionState.PositionPrice;
					if(!double.IsNaN(posPrice) && posPrice == item.Price)
					{
						// Both pens share PositionWidth, so the long pen's width stands for either
						// side. A 1-pixel pen trims 2 pixels so its right and bottom edges stay
						// inside the cell.
						int indent = this.positionLongPen.Width > 1 ? 1 : 2;
						var r = new Rectangle(rect.X + 1, rect.Y + 1, rect.Width - indent, rect.Height - indent);
						gr.DrawRectangle(positionState.PositionSide == Side.Buy ? this.positionLongPen : positionShortPen, r);
					}
				}

				// The delta profile is drawn only on the last-trade row, and only when
				// DefaultCalculate returned a bracket pen.
				if(isLast && delta != null)
					DrawDeltaProfile(gr, rect, delta);
			}
		}

		/// <summary>
		/// Every call overwrites the high, low, settlement, marked, VWAP, position and zone
		/// background colors with theme colors, including colors loaded from settings. The zone
		/// font color is not touched here. labelFormat is also created here, and Draw uses it for
		/// the side labels.
		/// </summary>
		public override void OnThemeChanged()
		{
			base.OnThemeChanged();

			BackColor = Plugins.Application.Instance.Themes.SelectedTheme.PrimaryBackColor;

			// No wrapping, with ellipsis trimming, so a label wider than its cell is cut with an
			// ellipsis.
			this.labelFormat = new StringFormat
			{
				Alignment = StringAlignment.Near,
				LineAlignment = StringAlignment.Center,
				Trimming = StringTrimming.EllipsisCharacter,
				FormatFlags = StringFormatFlags.NoWrap
			};

			this.HighColor.Color = Plugins.Application.Instance.Themes.SelectedTheme.AccentColor;
			this.LowColor.Color = Plugins.Application.Instance.Themes.SelectedTheme.AccentColor;
			this.PrevSettlementPriceColor.Color = Plugins.Application.Instance.Themes.SelectedTheme.AccentColor;

			this.HighFontColor.Color = Plugins.Application.Instance.Themes.SelectedTheme.AccentTextColor;
			this.LowFontColor.Color = Plugins.Application.Instance.Themes.SelectedTheme.AccentTextColor;
			this.PrevSettlementPriceFontColor.Color = Plugins.Application.Instance.Themes.SelectedTheme.AccentTextColor;

			// These go through the position setters, so the pens are rebuilt once per assignment.
			this.PositionLongColor = Plugins.Application.Instance.Themes.SelectedTheme.WarningColor;
			this.PositionShortColor = Plugins.Application.Instance.Themes.SelectedTheme.WarningColor;

			this.MarkedColor.Color = Plugins.Application.Instance.Themes.SelectedTheme.WarningColor;
			this.MarkedFontColor.Color = Plugins.Application.Instance.Themes.SelectedTheme.SecondaryBackColor;

			this.VwapBackStyle.Color = Plugins.Application.Instance.Themes.SelectedTheme.WarningColor;
			this.VwapFontStyle.Color = Plugins.Application.Instance.Themes.SelectedTheme.SecondaryBackColor;

			this.DayHighLowZoneBackColor = Plugins.Application.Instance.Themes.SelectedTheme.SecondaryBackColor;
		}

		public override void Localize()
		{
			base.Localize();
			DefaultHeaderText = loc._(Column_Id.Scalper_TradeData, null, lp.ScalperGroup);
		}

		#region Settings
		/// <summary>
		/// Extends the base list. Each item's name is the key the setter looks up, so a name must
		/// be the same in both places for its value to survive a save and load.
		/// </summary>
		public override IList<SettingItem> Settings
		{
			get
			{
				var list = base.Settings;

				#region Marked
				SettingItemSeparatorGroup separatorGroupMarked = new SettingItemSeparatorGroup(loc._(lp.Text_Marked, null, lp.ScalperGroup), 200);

				list.Add(new SettingItemPairColor(SettingNames.MarkedColors, new PairColor(MarkedFontColor.Color,
						MarkedColor.Color, loc._(lp.Text_Font, null, lp.ScalperGroup), loc._(lp.Text_Background, null, lp.ScalperGroup)), 43)
				{
					Text = loc._(lp.MarkedRow, null, lp.ScalperGroup),
					SeparatorGroup = separatorGroupMarked
				});
				#endregion

				#region Last Trade
				// The enability relation keeps display type and alignment visible but disabled
				// while ShowLastTradeSize is off. The position, high-low and zone relations below
				// hide their items instead.
				SettingItemRelationEnability relationVisability = new SettingItemRelationEnability(SettingNames.ShowLastTradeSize, new object[] { true });

				SettingItemSeparatorGroup separatorGroupLastTrade = new SettingItemSeparatorGroup(loc._(lp.Text_LastTrade, null, lp.ScalperGroup), 300);

				list.Add(new SettingItemBoolean(SettingNames.ShowLastTradeSize, ShowLastTradeSize, 0) 
				{ 
					Text = lp.Text_LastPrice, 
					SeparatorGroup = separatorGroupLastTrade 
				});

				list.Add(new SettingItemSelectorLocalized(SettingNames.LastTradeVisualType, new SelectItem("", (int)LastTradeVisualType), 
					new List<SelectItem> 
					{ 
						new SelectItem(lp.Text_Executed, (int)RecentLastTradeSizeType.Cumulative), 
						new SelectItem(lp.RecentLastExecutedSizeType_LastExecutedSize, (int)RecentLastTradeSizeType.OnlyLast),
					}, 0) 
				{ 
					Text = loc._(lp.DisplayType, null, lp.ScalperGroup), 
					Relation = relationVisability, 
					SeparatorGroup = separatorGroupLastTrade 
				});

				list.Add(new SettingItemSelectorLocalized(SettingNames.LastTradeAlignment, new SelectItem("", (int)LastTradeAlignment), 
					new List<SelectItem> 
					{ 
						new SelectItem(lp.Text_Left, (int)ScalperTypes.ValueSide.Left), 
						new SelectItem(lp.Text_Right, (int)ScalperTypes.ValueSide.Right), 
					}, 0) 
				{ 
					Text = lp.Text_ValueSide, 
					Relation = relationVisability, 
					SeparatorGroup = separatorGroupLastTrade 
				});
				#endregion

				#region Position Bracket

				SettingItemRelationVisibility relationVisablityBracket = new SettingItemRelationVisibility(SettingNames.PositionVisible, new object[] { true });
				SettingItemSeparatorGroup bracketSeparatorGroup = new SettingItemSeparatorGroup(loc._(lp.Text_PositionView, null, lp.ScalperGroup), 300);

				list.Add(new SettingItemBoolean(SettingNames.PositionVisible, PositionVisible, 55) 
				{ 
					Text = loc._(lp.Text_Position, null, lp.ScalperGroup), 
					SeparatorGroup = bracketSeparatorGroup 
				});

				// The editor limits the width to 1 through 5 in steps of 1.
				list.Add(new SettingItemInteger(SettingNames.PositionWidth, PositionWidth, 0)
				{
					Text = loc._(lp.Width, null, lp.ScalperGroup),
					SortIndex = 60,
					SeparatorGroup = bracketSeparatorGroup,
					Relation = relationVisablityBracket,
					Minimum = 1,
					Maximum = 5,
					Increment = 1,
				});

				list.Add(new SettingItemColor(SettingNames.PositionLongColor, PositionLongColor, 0)
				{
					Text = loc._(lp.Text_LongColor, null, lp.ScalperGroup),
					SortIndex = 70,
					SeparatorGroup = bracketSeparatorGroup,
					Relation = relationVisablityBracket,
				});

				list.Add(new SettingItemColor(SettingNames.PositionShortColor, PositionShortColor, 0)
				{
					Text = loc._(lp.Text_ShortColor, null, lp.ScalperGroup),
					SortIndex = 75,
					SeparatorGroup = bracketSeparatorGroup,
					Relation = relationVisablityBracket,
				});
				#endregion

				#region HighLow Price
				SettingItemRelationVisibility relationVisabilityLevels = new SettingItemRelationVisibility(SettingNames.HighLowVisible, new object[] { true });
				SettingItemSeparatorGroup highSeparatorGroup = new SettingItemSeparatorGroup(loc._(lp.Text_HighPrice, null, lp.ScalperGroup), 400);
				SettingItemSeparatorGroup lowSeparatorGroup = new SettingItemSeparatorGroup(loc._(lp.Text_PrevSettlementPrice, null, lp.ScalperGroup), 405);

				SettingItemRelationVisibility relationVisabilityPrevSettlementPrice = new SettingItemRelationVisibility(SettingNames.PrevSettlementPriceVisible, new object[] { true });

				list.Add(new SettingItemBoolean(SettingNames.HighLowVisible, HighLowVisible, 80) 
				{ 
					Text = loc._(lp.Text_HighLow, null, lp.ScalperGroup), 
					SeparatorGroup = highSeparatorGroup 
				});

				list.Add(new SettingItemBoolean(SettingNames.PrevSettlementPriceVisible, PrevSettlementPriceVisible, 85)
				{
					Text = loc._(lp.Text_ShowPrevSettlementPrice, null, lp.ScalperGroup),
					SeparatorGroup = lowSeparatorGroup
				});

				// These two items read from and write straight into Level2Model, not into fields
				// of this class.
				list.Add(new SettingItemBoolean(SettingNames.HighLowBySession, Level2Model.CalculateHighLowBySession, 85)
				{
					Text = loc._(lp.Text_Session, null, lp.ScalperGroup),
					SeparatorGroup = highSeparatorGroup
				});

				// The history type is shown only while the session high-low toggle is on.
				list.Add(new SettingItemSelectorLocalized(SettingNames.HighLowBySessionHistoryType, new SelectItem("", (int)Level2Model.HighLowBySessionHistoryType),
					new List<SelectItem>
					{
						new SelectItem(loc._(lp.Text_HistoryDefault, null, lp.ScalperGroup), (int)ChartHistoryType.Default),
						new SelectItem(loc._(lp.Text_LastTradingDay, null, lp.ScalperGroup), (int)ChartHistoryType.LastTradingDay),
						new SelectItem(loc._(lp.Text_LastTradingDays, null, lp.ScalperGroup), (int)ChartHistoryType.LastTradingDays),
						new SelectItem(loc._(lp.Text_Broker, null, lp.ScalperGroup), (int)ChartHistoryType.Broker),
						new SelectItem(loc._(lp.Text_Terminal, null, lp.ScalperGroup), (int)ChartHistoryType.Terminal),
						new SelectItem(loc._(lp.Text_LastHour, null, lp.ScalperGroup), (int)ChartHistoryType.LastHour),
					}, 0)
				{
					Text = loc._(lp.Text_HistoryType, null, lp.ScalperGroup),
					SortIndex = 86,
					SeparatorGroup = highSeparatorGroup,
					Relation = new SettingItemRelationVisibility(SettingNames.HighLowBySession, new object[] { true })
				});

				list.Add(new SettingItemPairColor(SettingNames.HighColors, new PairColor(HighFontColor.Color,
						HighColor.Color, loc._(lp.Text_Font, null, lp.ScalperGroup), loc._(lp.Text_Background, null, lp.ScalperGroup)), 90)
				{
					Text = loc._(lp.Text_HighColors, null, lp.ScalperGroup),
					SeparatorGroup = highSeparatorGroup,
					Relation = relationVisabilityLevels
				});

				list.Add(new SettingItemPairColor(SettingNames.LowColors, new PairColor(LowFontColor.Color,
						LowColor.Color, loc._(lp.Text_Font, null, lp.ScalperGroup), loc._(lp.Text_Background, null, lp.ScalperGroup)), 100)
				{
					Text = loc._(lp.Text_LowColors, null, lp.ScalperGroup),
					SeparatorGroup = highSeparatorGroup,
					Relation = relationVisabilityLevels
				});

				list.Add(new SettingItemPairColor(SettingNames.PrevSettlementPriceColors, new PairColor(PrevSettlementPriceFontColor.Color,
						PrevSettlementPriceColor.Color, loc._(lp.Text_Font, null, lp.ScalperGroup), loc._(lp.Text_Background, null, lp.ScalperGroup)), 101)
				{
					Text = loc._(lp.Text_PrevSettlementPrice, null, lp.ScalperGroup),
					SeparatorGroup = lowSeparatorGroup,
					Relation = relationVisabilityPrevSettlementPrice
				});

				SettingItemRelationVisibility relationVisabilityDayHighLowZone = new SettingItemRelationVisibility(SettingNames.DayHighLowZoneVisible, new object[] { true });
				list.Add(new SettingItemBoolean(SettingNames.DayHighLowZoneVisible, DayHighLowZoneVisible, 105) 
				{ 
					Text = loc._(lp.Text_DayHighLowZone, null, lp.ScalperGroup), 
					SeparatorGroup = highSeparatorGroup 
				});

				list.Add(new SettingItemPairColor(SettingNames.DayHighLowZoneColors, new PairColor(DayHighLowZoneForeColor,
						DayHighLowZoneBackColor, loc._(lp.Text_Font, null, lp.ScalperGroup), loc._(lp.Text_Background, null, lp.ScalperGroup)), 110) 
				{ 
					Text = loc._(lp.Text_DayHighLowZoneColors, null, lp.ScalperGroup), 
					SeparatorGroup = highSeparatorGroup,
					AllowDisableColor1 = false,
					AllowDisableColor2 = false,
					Relation = relationVisabilityDayHighLowZone
				});
				#endregion

				#region Vwap
				SettingItemSeparatorGroup separatorGroupVwap = new SettingItemSeparatorGroup(loc._(lp.Text_Vwap, null, lp.ScalperGroup), 100);

				// The VWAP colors sit inside a nested group, and the setter unwraps them with a
				// second SettingsHolder.
				list.Add(new SettingItemGroup(SettingNames.VwapGroup, new List<SettingItem> 
				{ 
					new SettingItemPairColor(SettingNames.VwapColors, new PairColor(VwapFontStyle.Color,
							VwapBackStyle.Color, loc._(lp.Text_Font, null, lp.ScalperGroup), loc._(lp.Text_Background, null, lp.ScalperGroup)), 0)
					{
						SeparatorGroup = separatorGroupVwap,
						Text = loc._(lp.Text_VwapColors, null, lp.ScalperGroup)
					}
				}, 0));
				#endregion

				// Each symbol becomes a group made of a symbol item and then one double item per
				// price, named by the price's ToString. A symbol with marks 101.5 and 102 yields
				// the items Symbol, "101.5" and "102".
				List<SettingItem> values = new List<SettingItem>();
				foreach(var pair in markedPricesBySymbol)
				{
					List<SettingItem> pairItems = new List<SettingItem>()
					{
						new SettingItemSymbol(SettingNames.Symbol, pair.Key, 0)
					};

					foreach(var value in pair.Value)
						pairItems.Add(new SettingItemDouble(value.ToString(), value, 0));

					var itemGrp = new SettingItemGroup(string.Empty, pairItems, 0);
					values.Add(itemGrp);
				}

				// The per-symbol groups are offered through a combobox-style group.
				var groupItem = new SettingItemGroup(SettingNames.MarkedPrices, values, 0)
				{ 
					VisibilityMode = VisibilityMode.Combobox 
				};
				list.Add(groupItem);

				return list;
			}
			set
			{
				// A key is applied only when present, so a partial list leaves the other values as
				// they are. Values are cast directly and must carry the types the getter wrote.
				SettingsHolder settingsHolder = new SettingsHolder(value);

				if(settingsHolder.TryGetValue(SettingNames.HighLowVisible, out var setting))
					HighLowVisible = (bool)setting.Value;
				if(settingsHolder.TryGetValue(SettingNames.PrevSettlementPriceVisible, out setting))
					PrevSettlementPriceVisible = (bool)setting.Value;

				if(settingsHolder.TryGetValue(SettingNames.ShowLastTradeSize, out setting))
					ShowLastTradeSize = (bool)setting.Value;

				if(settingsHolder.TryGetValue(SettingNames.LastTradeVisualType, out setting))
					LastTradeVisualType = (RecentLastTradeSizeType)((SelectItem)setting.Value).Value;

			if (settingsHolder.TryGetValue(SettingNames.LastTradeAlignment, out setting))
				LastTradeAlignment = (ScalperTypes.ValueSide)((SelectItem)setting.Value).Value;

				if (settingsHolder.TryGetValue(SettingNames.HighLowBySession, out setting))
					Level2Model.CalculateHighLowBySession = (bool)setting.Value;
				if(settingsHolder.TryGetValue(SettingNames.HighLowBySessionHistoryType, out setting))
					Level2Model.HighLowBySessionHistoryType = (ChartHistoryType)((SelectItem)setting.Value).Value;

				if(settingsHolder.TryGetValue(SettingNames.DayHighLowZoneVisible, out setting))
					DayHighLowZoneVisible = (bool)setting.Value;

				if(settingsHolder.TryGetValue(SettingNames.PositionVisible, out setting))
					PositionVisible = (bool)setting.Value;

				// PositionWidth and both colors go through their setters, which rebuild the
				// position pens.
				if(settingsHolder.TryGetValue(SettingNames.PositionWidth, out setting))
					PositionWidth = (int)setting.Value;

				if(settingsHolder.TryGetValue(SettingNames.PositionLongColor, out setting))
					PositionLongColor = (Color)setting.Value;

				if(settingsHolder.TryGetValue(SettingNames.PositionShortColor, out setting))
					PositionShortColor = (Color)setting.Value;

				if(settingsHolder.TryGetValue(SettingNames.HighColors, out setting))
				{
					var pairColor = (PairColor)setting.Value;
					HighFontColor.Color = pairColor.Color1;
					HighColor.Color = pairColor.Color2;
				}

				if(settingsHolder.TryGetValue(SettingNames.LowColors, out setting))
				{
					var pairColor = (PairColor)setting.Value;
					LowFontColor.Color = pairColor.Color1;
					LowColor.Color = pairColor.Color2;
				}

				if(settingsHolder.TryGetValue(SettingNames.PrevSettlementPriceColors, out setting))
				{
					var pairColor = (PairColor)setting.Value;
					PrevSettlementPriceFontColor.Color = pairColor.Color1;
					PrevSettlementPriceColor.Color = pairColor.Color2;
				}

				if(settingsHolder.TryGetValue(SettingNames.MarkedColors, out setting))
				{
					var pairColor = (PairColor)setting.Value;
					MarkedFontColor.Color = pairColor.Color1;
					MarkedColor.Color = pairColor.Color2;
				}

				// Read by name with as-casts, so a missing or differently typed zone item is
				// ignored. Setting the two properties rebuilds the zone brushes, and an empty
				// color clears its brush.
				var item = SettingItemExtensions.GetItemByName(value, SettingNames.DayHighLowZoneColors) as SettingItemPairColor;
				if(item != null)
				{
					var pairColor = item.Value as PairColor;
					if(pairColor != null)
					{
						DayHighLowZoneForeColor = pairColor.Color1;
						DayHighLowZoneBackColor = pairColor.Color2;
					}
				}

				if(settingsHolder.TryGetValue(SettingNames.VwapGroup, out setting))
				{
					var groupValues = setting.Value as IList<SettingItem>;
					if(groupValues != null)
					{
						var sh = new SettingsHolder(groupValues);
						if(sh.TryGetValue(SettingNames.VwapColors, out setting))
						{
							var pairColor = (PairColor)setting.Value;
							VwapFontStyle.Color = pairColor.Color1;
							VwapBackStyle.Color = pairColor.Color2;
						}
					}
				}

				// Entries merge into the existing dictionary: listed symbols get a fresh set and
				// unlisted symbols keep theirs. Within a group, the item named Symbol gives the
				// key and every other item is read as a price. Groups without a symbol are
				// dropped.
				if(settingsHolder.TryGetValue(SettingNames.MarkedPrices, out setting) && setting is SettingItemGroup)
				{
					var grpValue = setting.Value as List<SettingItem>;
					foreach(var grpItem in grpValue)
					{
						if(!(grpItem is SettingItemGroup group))
							continue;

						Symbol key = null;
						HashSet<double> valuesKey = new HashSet<double>();

						var vals = group.Value as IList<SettingItem>;
						foreach(var valueItem in vals)
						{
							if(valueItem.Name == SettingNames.Symbol)
								key = valueItem.Value as Symbol;
							else
								valuesKey.Add((double)valueItem.Value);
						}

						if(key != null)
							markedPricesBySymbol[key] = valuesKey;
					}

					// The active set switches only if the current symbol was among those restored;
					// otherwise markedPrices keeps its previous object.
					if(DomModel.Symbol != null && markedPricesBySymbol.ContainsKey(DomModel.Symbol))
						markedPrices = markedPricesBySymbol[DomModel.Symbol];
				}

				// The base applies its own settings last, after this class has taken its values.
				base.Settings = value;
			}
		}

		#endregion

		#region Mouse Context Menu
		/// <summary>
		/// Tolerates a null base list and appends a separator and an item that clears the active
		/// symbol's marks.
		/// </summary>
		public override IEnumerable<NativeMenuItem> GetMouseMenu()
		{
			var baseItems = base.GetMouseMenu();
			List<NativeMenuItem> items = baseItems?.ToList() ?? new List<NativeMenuItem>();
			items.Add(new NativeMenuSeparator());
			items.Add(new NativeMenuItem
			{
				Text = loc._(lp.Text_DelMarked, null, lp.ScalperGroup),
				Action = OnDeleteMarkedClick
			});

			return items;
		}

		/// <summary>
		/// Shows the vertical resize cursor for the whole drag, wherever the pointer is.
		/// </summary>
		public override TradingPlatform.PresentationLayer.Plugins.NativeCursors GetCursor(Point location)
		{
			if(this.isDragging)
				return PresentationLayer.Plugins.NativeCursors.SizeNS;

			return base.GetCursor(location);
		}

		/// <summary>
		/// The order of checks matters. A modifier left click toggles a mark, then a multi-click
		/// fires DoubleClickAction, then a plain press starts a drag unless auto-centering is on,
		/// and only after that does the base handle the press. Presses outside the column return
		/// false at once.
		/// </summary>
		public override bool ProcessMouseDown(ScalperMouseNativeEventArgs e)
		{
			if(!Rectangle.Contains(e.Location))
				return false;

			// The toggle needs the left button, ModifierKeys equal to 1 and a hovered price that
			// is not NaN. Clicking a marked price unmarks it; clicking an unmarked price marks it.
			if(e.Button == BusinessLayer.Native.NativeMouseButtons.Left && (int)ModifierKeys == 1 && !double.IsNaN(this.mouseOverPrice))
			{
				if(this.markedPrices.Contains(this.mouseOverPrice))
					this.markedPrices.Remove(this.mouseOverPrice);
				else
					this.markedPrices.Add(this.mouseOverPrice);

				return true;
			}

			if(e.Clicks > 1)
			{
				this.DoubleClickAction?.Invoke();
				return true;
			}

			if(this.DomModel.AutoCenteringMode != TradingPlatform.PresentationLayer.Renderers.LadderView.AutoCenteringMode.AutoCentering)
			{
				// Requests mouse capture so that moves outside the column still arrive, and stores
				// this press as the drag anchor.
				e.NeedMouseCapture = true;
				this.dragMouseArgs = e;
				this.isDragging = true;
				return true;
			}

			return base.ProcessMouseDown(e);
		}

		/// <summary>
		/// Any release ends a drag, even one outside the column, before the base processes it.
		/// </summary>
		public override bool ProcessMouseUp(ScalperMouseNativeEventArgs e)
		{
			this.isDragging = false;
			return base.ProcessMouseUp(e);
		}

		public override bool ProcessMouseMove(ScalperMouseNativeEventArgs e)
		{
			// Scroll animation is paused while the pointer is over the column and resumes once it
			// leaves.
			this.DomModel.PauseScrollAnimation = Rectangle.Contains(e.Location);
			if(this.isDragging)
			{
				// Both the anchor Y and the current Y become row indices. An anchor at index 5 and
				// a pointer at index 8 give needMove 3, so ShiftDown(3). The anchor moves only
				// when a shift happens, so movement smaller than a row adds up until a full row is
				// crossed.
				int was = this.DomModel.PixelToIndex(Rectangle.Y, this.dragMouseArgs.Y);
				int to = this.DomModel.PixelToIndex(Rectangle.Y, e.Y);
				int needMove = to - was;
				if(needMove > 0)
				{
					this.DomModel.ShiftDown(Math.Abs(needMove));
					e.NeedRecalculateItems = true;
					e.NeedRedraw = true;

					this.dragMouseArgs = e;
					return true;
				}
				else if(needMove < 0)
				{
					this.DomModel.ShiftUp(Math.Abs(needMove));
					e.NeedRecalculateItems = true;
					e.NeedRedraw = true;

					this.dragMouseArgs = e;
					return true;
				}

				// No whole row crossed yet, so nothing is shifted or redrawn and the anchor stays
				// put.
				return false;
			}

			if(Rectangle.Contains(e.Location))
			{
				// Hovering inside the column only records the price and returns false without
				// calling the base.
				mouseOverPrice = Level2Model.PixelToPrice(Rectangle.Y, e.Y);
				return false;
			}

			return base.ProcessMouseMove(e);
		}

		#region Context Menu Actions
		/// <summary>
		/// NaN is ignored, and the HashSet makes repeated adds of the same price harmless.
		/// </summary>
		internal void AddMarked(double price)
		{
			if(double.IsNaN(price))
				return;

			this.markedPrices.Add(price);
		}

		internal void ClearMarked()
		{
			this.markedPrices.Clear();
		}

		/// <summary>
		/// The Tag captures mouseOverPrice when the menu is built, so the add action uses that
		/// price even if the pointer moves before the click. Clear is enabled only while the active
		/// set has entries.
		/// </summary>
		internal IEnumerable<NativeMenuItem> GetMarkedMenuItems()
		{
			List<NativeMenuItem> rec = new List<NativeMenuItem>();

			rec.Add(new NativeMenuItem 
			{ 
				Text = loc._(lp.Text_MarkedMenu, null, lp.ScalperGroup),
				Items = new List<NativeMenuItem>
				{
					new NativeMenuItem
					{
						Text = $"{loc._(lp.AddToMarked, null, lp.ScalperGroup)} {mouseOverPrice}{lp.Text_PriceSuffix}",
						Tag = this.mouseOverPrice,
						Action = OnAddMarkedClick
					},
					new NativeMenuItem
					{
						Text = loc._(lp.Text_ClearMarked, null, lp.ScalperGroup),
						Action = OnClearMarkedClick,
						Enabled = this.markedPrices.Count > 0
					}
				},
			});

			return rec;
		}

		/// <summary>
		/// On the first visit to a symbol, an empty set is created and stored in both places at
		/// once. Later visits reuse the stored set, so each symbol's marks survive switching away
		/// and back.
		/// </summary>
		private void OnSymbolChanged(Symbol symbol)
		{
			if(!this.markedPricesBySymbol.ContainsKey(symbol))
			{
				this.markedPricesBySymbol[symbol] = this.markedPrices = new HashSet<double>();
				return;
			}

			this.markedPrices = this.markedPricesBySymbol[symbol];
		}

		/// <summary>
		/// Both the delete item and the clear item empty only the active symbol's set.
		/// </summary>
		private void OnDeleteMarkedClick(NativeMenuItem sender)
		{
			this.ClearMarked();
		}

		private void OnAddMarkedClick(NativeMenuItem sender)
		{
			// The type pattern skips any Tag that is not a double, so nothing is added in that
			// case.
			if(sender.Tag is double d)
			{
				this.AddMarked(d);
			}
		}

		private void OnClearMarkedClick(NativeMenuItem sender)
		{
			this.ClearMarked();
		}
		#endregion

		#endregion
	}
}
