/*
 * Base tile for the heat map: it binds one RSymbol and derives a numeric value and its display
 * text from the container's Source setting. It paints a colored rectangle with a hover or
 * selection outline, then hands off to DrawContent for subclasses. Draw first syncs Visible and
 * Enabled with the symbol's presence and state, so a tile with no symbol disappears and a Fake one
 * is drawn with the translucent background. Brushes and the pen are rebuilt in property setters
 * that OnThemeChanged fills, so it must run before the first Draw. The lot and abbreviation flags
 * are static and shared by every tile.
 */
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;

namespace MarketHeatMapPanel
{
	internal class GridItem : ToolBarRendererBaseItem
	{
		private RSymbol dataContainer;
		private bool isSelected;
		
		public RSymbol DataContainer
		{
			get => dataContainer;
			set => dataContainer = value;
		}
		
		public bool IsSelected
		{
			get => isSelected;
			set => isSelected = value;
		}
		
		private Color background;
		protected Brush backgroundBrush;
		protected Brush disabledBackgroundBrush;
		
		public Color Background
		{
			get => background;
			set
			{
				// Rebuilds the brushes only when the color actually changes, since the renderer
				// assigns Background on every draw; the disabled brush is the same color at alpha
				// 100.
				if( !background.Equals( value ) )
				{
					background = value;
					backgroundBrush = new SolidBrush( value );
					disabledBackgroundBrush = new SolidBrush( Color.FromArgb( 100, value ) );
				}
			}
		}
		
		private Font primaryFont;
		private Font secondaryFont;
		private Color enableFontColor;
		protected Brush enabledFontBrush;
		private Color disableFontColor;
		protected Brush disabledFontBrush;
		private Color hoverColor;
		private bool isUserVisible;
		/// <summary>
		/// Static, so one setting applies to the volume text of every tile.
		/// </summary>
		private static bool displayQuantityInLots;
		private static bool useAbbriviateVolume;
		protected Pen hoverPen; 

		public Font PrimaryFont
		{
			get => primaryFont;
			set => primaryFont = value;
		}
		
		public Font SecondaryFont
		{
			get => secondaryFont;
			set => secondaryFont = value;
		}
		
		public virtual Color EnableFontColor
		{
			get => enableFontColor;
			set
			{
				enableFontColor = value;
				enabledFontBrush = new SolidBrush( value );
			}
		}
		
		public Color DisableFontColor
		{
			get => disableFontColor;
			set
			{
				disableFontColor = value;
				disabledFontBrush = new SolidBrush( value );
			}
		}
		
		public Color HoverColor
		{
			get => hoverColor;
			set
			{
				hoverColor = value;
				hoverPen = new Pen( value );
			}
		}

		public bool IsUserVisible
		{
			get => isUserVisible;
			internal set => isUserVisible = value;
		}

		public static bool DisplayQuantityInLots
		{
			get => displayQuantityInLots;
			set => displayQuantityInLots = value;
		}

		public static bool UseAbbriviateVolume
		{
			get => useAbbriviateVolume;
			set => useAbbriviateVolume = value;
		}

		public double GetValue()
		{
			// Source is read as a HeatMapValueType; NaN values and any other source yield 0, which
			// callers treat as having no value.
			switch( (HeatMapValueType)DataContainer.Source )
			{
				case HeatMapValueType.ChangePercent:
				{
					if( !double.IsNaN( DataContainer.ChangePercentage ) )
						return DataContainer.ChangePercentage;
					break;
				}
				case HeatMapValueType.Volume:
				{
					if( !double.IsNaN( DataContainer.Volume ) )
						return DataContainer.Volume;
					break;
				}
			}

			return 0;
		}
		
		public string GetValueText()
		{
			var value = GetValue();
			var text = string.Empty;

			// Zero, including the 0 that GetValue returns for NaN, shows the no-value string
			// instead of a formatted number.
			if( value == 0 )
			{
				return Strings.NoValue();
			}
			 
			switch( (HeatMapValueType)DataContainer.Source )
			{
				case HeatMapValueType.ChangePercent:
				{
					// Only positive values get an explicit plus sign; the value formatted to two
					// decimals and the percent sign follow.
					if( value > 0 ) 
						text += Strings.PlusSign();
					text += value.Format( 2 );
					text += Strings.PercentSign();
					break;
				}
				case HeatMapValueType.Volume:
				{
					text = DataContainer.Symbol.FormatQuantity( value, DisplayQuantityInLots, UseAbbriviateVolume );
					break;
				}
			}
			return text;
		}

		private void UpdateState()
		{
			// Visibility follows whether the container currently has a symbol.
			if( Visible && DataContainer.Symbol == null )
			{
				Visible = false;
			}
			else if( !Visible && DataContainer.Symbol != null )
			{
				Visible = true;
			}
				
			if( Enabled )
			{
				// An enabled tile is disabled when its symbol is missing or Fake; the early return
				// skips the re-enable check in the same call.
				if( DataContainer.Symbol == null || DataContainer.Symbol.State == BusinessObjectState.Fake )
				{
					Enabled = false;
					return;
				}
			}
			// Re-enabling requires the Fine state, so any other state leaves a disabled tile
			// disabled.
			if( !Enabled && DataContainer.Symbol != null && DataContainer.Symbol.State == BusinessObjectState.Fine )
			{
				Enabled = true;
			}
		}
		public GridItem( RSymbol dataContainer ) => DataContainer = dataContainer;
		
		public override void Draw( Graphics gr )
		{
			UpdateState();
			if( !Visible )
				return;

			DrawCellBackground( gr );
			// The outline is drawn one pixel outside the client rectangle so it frames the fill
			// rather than covering it.
			if( State == ToolBarRendererBaseItemState.Hover || IsSelected )
			{
				gr.DrawRectangle( hoverPen, ClientRectangle.X - 1, ClientRectangle.Y - 1, ClientRectangle.Width + 1, ClientRectangle.Height + 1 );
			}
			DrawContent( gr );
		}

		public virtual void Arrange( int x, int y, int width, int height, Graphics graphics )
		{
			// Only the position comes from CalcClientRectangle; width and height are then set
			// directly, so an override of that method cannot change the size.
			CalcClientRectangle( x, y, graphics );
			ClientRectangle.Width = width;
			ClientRectangle.Height = height;
		}
		
		public override void OnThemeChanged()
		{
			base.OnThemeChanged();
			PrimaryFont = TradingPlatform.PresentationLayer.Plugins.Resources.Fonts.UbuntuBold17;
			SecondaryFont = TradingPlatform.PresentationLayer.Plugins.Resources.Fonts.UbuntuMedium10;
			EnableFontColor = Color.White;
			DisableFontColor = Color.FromArgb( 76, Color.Gray );
			HoverColor = Application.Instance.Themes.SelectedTheme.AccentHoverColor;
			Background = Color.Orange;
		}

		public virtual void DrawContent( Graphics graphics ) { }
		
		public virtual void DrawCellBackground( Graphics graphics )
		{
			// Disabled tiles use the translucent brush, so their color appears faded.
			if( Enabled )
			{
				graphics.FillRectangle( backgroundBrush, ClientRectangle );
				return;
			}

			graphics.FillRectangle( disabledBackgroundBrush, ClientRectangle );
		}
		
		public override void CalcClientRectangle( int x, int y, Graphics gr )
		{
			ClientRectangle.X = x;
			ClientRectangle.Y = y;
		}
	}
}
