/*
 * Pairs a TPO chart item with the rectangle it occupies on screen, as a mutable holder whose two
 * values are set through the constructor.
 */
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO
{
	public class TPOChartRendereDisplayedProfile
	{
		private Rectangle _rectangle;
		private TPOChartItem _profile;
		public Rectangle Rectangle
		{
			get
			{
				return _rectangle;
			}
			set
			{
				_rectangle = value;
			}
		}

		public TPOChartItem Profile
		{
			get
			{
				return _profile;
			}
			set
			{
				_profile = value;
			}
		}

		/// <summary>
		/// Arguments are stored as given, with no null check on profile, and either value can be
		/// replaced later through its setter.
		/// </summary>
		public TPOChartRendereDisplayedProfile(TPOChartItem profile, Rectangle rectangle)
		{
			Rectangle = rectangle;
			Profile = profile;
		}
	}
}
