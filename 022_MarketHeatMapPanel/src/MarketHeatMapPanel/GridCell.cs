/*
 * Draws one heat-map tile's content: the symbol name sits just above the tile's vertical center
 * and the formatted value just below it, both centered horizontally. On each draw it measures both
 * texts against the tile to choose a font pair. It steps up to a larger pair or down to a smaller
 * one, starting from the theme's default pair. If even the chosen pair overflows the tile, both
 * strings are blanked. A theme change resets the default pair, which SelectFonts uses as its
 * measuring baseline.
 */
using System;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Resources;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;

namespace MarketHeatMapPanel
{
	internal class GridCell : GridItem
	{
		/// <summary>
		/// Centers text on both axes, so each DrawString point marks the middle of its line.
		/// </summary>
		private readonly StringFormat stringFormat;
		private Point center;
		
		public GridCell( RSymbol dataContainer ) : base( dataContainer )
		{
			stringFormat = new StringFormat{
				LineAlignment = StringAlignment.Center,
				Alignment = StringAlignment.Center,
			};
		}

		public override void DrawContent( Graphics graphics )
		{
			base.DrawContent( graphics );
			// Clips to the tile so glyphs cannot paint outside it; ResetClip at the end restores
			// the surface for the next item.
			graphics.SetClip( ClientRectangle );

			var symbolName = DataContainer.Symbol.Name;
			var valueText = GetValueText();
			var ( primaryFont, secondaryFont ) = SelectFonts( graphics, symbolName, valueText, ClientRectangle.Width, ClientRectangle.Height );
			var nameSize = graphics.MeasureString( symbolName, primaryFont );
			var valueSize = graphics.MeasureString( valueText, secondaryFont );

			// If the wider or taller of the two texts still exceeds the tile, both are cleared, so
			// the tile shows only its background color.
			if( ( ClientRectangle.Width < Math.Max( nameSize.Width, valueSize.Width ) ) || ( ClientRectangle.Height < Math.Max( nameSize.Height, valueSize.Height ) ) )
			{
				symbolName = valueText = string.Empty;
			}

			center.X = ClientRectangle.X + ClientRectangle.Width / 2;
			center.Y = ClientRectangle.Y + ClientRectangle.Height / 2;

			// With centered alignment, offsetting by half a text height puts the name's line just
			// above the center and the value's line just below it.
			graphics.DrawString( symbolName, primaryFont, enabledFontBrush, center.X, center.Y - nameSize.Height / 2, stringFormat );
			graphics.DrawString( valueText, secondaryFont, enabledFontBrush, center.X, center.Y + valueSize.Height / 2, stringFormat );

			graphics.ResetClip();
		}

		public override void OnThemeChanged()
		{
			base.OnThemeChanged();
			// Runs after the base so the base's colors and brushes already exist, then replaces
			// the base font pair with this tile's defaults.
			PrimaryFont = Fonts.UbuntuMedium10;
			SecondaryFont = Fonts.UbuntuMedium12;
		}

		private (Font, Font) SelectFonts( Graphics graphics, string name, string value, int width, int height )
		{
			var nameSize = graphics.MeasureString( name, PrimaryFont );
			var valueSize = graphics.MeasureString( value, SecondaryFont );

			// the default size can accommodate the data? we can use bigger font
			if( width > Math.Max( nameSize.Width, valueSize.Width ) && height > Math.Max( nameSize.Height, valueSize.Height ) )
			{
				// Grows the measured sizes by fixed margins to estimate the larger pair; e.g. a
				// default name of 40x15 and value of 30x18 become 50.9x17.5 and 87.5x25.5, so a
				// 120x40 tile gets the larger fonts.
				var largerNameSize = nameSize;
				largerNameSize.Height += 2.5f;
				largerNameSize.Width += 10.9f;
				var largerValueSize = valueSize;
				largerValueSize.Height += 7.5f;
				largerValueSize.Width += 57.5f;
				if( width > Math.Max( largerNameSize.Width, largerValueSize.Width ) && height > Math.Max( largerNameSize.Height, largerValueSize.Height ) )
				{
					return ( Fonts.UbuntuMedium12, Fonts.UbuntuMedium18 );
				}
			}
			else
			{
				// When the defaults do not fit, shrinks the measured sizes by fixed margins to
				// test whether the smaller pair would fit.
				var smallerNameSize = nameSize;
				smallerNameSize.Height -= 0.85f;
				smallerNameSize.Width -= 3.7f;
				var smallerValueSize = valueSize;
				smallerValueSize.Height -= 2.5f;
				smallerValueSize.Width -= 19.2f;
				if( width > Math.Max( smallerNameSize.Width, smallerValueSize.Width ) && height > Math.Max( smallerNameSize.Height, smallerValueSize.Height ) )
				{
					return ( Fonts.UbuntuMedium7, Fonts.UbuntuMedium10 );
				}
			}
			
			// Falls back to the defaults when neither estimate fits; DrawContent then blanks the
			// text if these overflow too.
			return ( PrimaryFont, SecondaryFont );
		}
	}
}
