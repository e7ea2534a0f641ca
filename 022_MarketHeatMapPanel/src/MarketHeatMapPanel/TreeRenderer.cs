/*
 * Lays heat-map tiles out as a treemap: each tile with a nonzero value gets an area proportional
 * to its absolute value. HeatMapSquarifier turns those areas into rectangles in list order. The
 * layout and the value range are rebuilt only when redraw is allowed or nothing has been laid out
 * yet. Other draws reuse the stored rectangles and recolor each tile from the current min and max.
 */
using System.Drawing;
using System.Linq;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;
using System;
using System.Collections.Generic;

namespace MarketHeatMapPanel
{
	internal class TreeRenderer : HeatMapRendererBase
	{
		private readonly List< GridItem > visibleItems;
		private List< Rectangle > itemRectangles;
		private double maxValue;
		private double minValue;
		
		/// <summary>
		/// Also true while no tile has been placed, so layout keeps being retried until one is.
		/// </summary>
		private bool NeedRedraw => AllowRedraw || visibleItems.Count == 0;
		
		public TreeRenderer( IRenderingNativeControl control ) : base( control )
		{
			visibleItems = new List< GridItem>();
			itemRectangles = new List< Rectangle >();
			maxValue = double.MinValue;
			minValue = double.MaxValue;
		}
		
		internal override void AddContainer( RSymbol dataContainer )
		{
			AddHeatMapItem( new GridCell( dataContainer ) );
		}
		
		protected override void Draw( Graphics gr )
		{
			var backgroundRectangle = new Rectangle( 0, 0, Bounds.Width, Bounds.Height );
			DrawBackGround( gr, backgroundRectangle );
			
			var contentRectangle = new Rectangle( (int)Padding.Left, (int)Padding.Top, Bounds.Width - (int)( Padding.Right + Padding.Left ), Bounds.Height - (int)( Padding.Bottom + Padding.Top ) );

			if( Items.Any() )
			{
				if( NeedRedraw )
				{
					var items = Items.ToList();
					var areas = new List< double >();

					itemRectangles.Clear();
					visibleItems.Clear();
					maxValue = double.MinValue;
					minValue = double.MaxValue;

					if( AllowSortCells )
					{
						// Sorts by absolute value, largest first, so the squarifier receives the
						// areas in descending order.
						items.Sort( ( left, right ) => Math.Abs( ((GridItem) right).GetValue() ).CompareTo( Math.Abs( ((GridItem) left).GetValue() ) ) );
					}

					// The total is taken over all items; e.g. values 3 and -1 in a 400x100 content
					// area give a total of 4 and areas of 30000 and 10000.
					var total = items.Sum( item => Math.Abs( ((GridItem) item).GetValue() ) );

					foreach( var i in items )
					{
						if( i is GridItem cell && i.Visible )
						{
							var value = cell.GetValue();
							if( double.IsNaN( value ) )
							{
								cell.ClientRectangle = Rectangle.Empty;
								continue;
							}

							// Zero values still count toward the color range before they are
							// skipped.
							minValue = Math.Min( minValue, value );
							maxValue = Math.Max( maxValue, value );

							if( value == 0 )
							{
								cell.ClientRectangle = Rectangle.Empty;
								continue;
							}
							
							cell.IsUserVisible = true;
							visibleItems.Add( cell );
							// Areas and visibleItems grow together, so rectangle i belongs to
							// visibleItems[i].
							areas.Add( ( Math.Abs( value ) / total ) * contentRectangle.Width * contentRectangle.Height );
						}
					}

					if( areas.Any() )
						itemRectangles = HeatMapSquarifier.Squarify( areas, contentRectangle );
				}

				for( var i = 0; i < visibleItems.Count; i++ )
				{
					var item = visibleItems[ i ];
					if( itemRectangles.Count < i ) break;
					var rectangle = itemRectangles[ i ];
					// Insets the squarified rectangle by the cell margin on each side.
					item.Arrange( rectangle.X + (int)CellMargin.Left, rectangle.Y + (int)CellMargin.Top, rectangle.Width - ( (int)CellMargin.Left + (int)CellMargin.Right ), rectangle.Height - ( (int)CellMargin.Top + (int)CellMargin.Bottom ), gr );
					item.Background = GetCellColor( item.GetValue(), minValue, maxValue );
					item.Draw( gr );
				}
			}
			base.Draw( gr );
			// Cleared after drawing so later frames reuse this layout until something allows a
			// redraw again.
			AllowRedraw = false;
		}
		public override void OnResize()
		{
			base.OnResize();
			Redraw();
		}
	}
}
