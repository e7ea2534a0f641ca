/*
 * Holds the options of one forward-curve root while they are edited in the settings screen. The
 * screen keeps the same instance it is given. It reads Root and ConnectionID only for display, and
 * uses the Allow flags to decide which controls are visible. On Apply it writes SpotSymbol and
 * ShowFairPrice back into this object. RootItem lets the screen offer a default spot symbol once
 * that root's contracts have loaded.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

using ForwardCurvePanel.BusinessObjects;

namespace ForwardCurvePanel.AdditionalScreens
{
	internal sealed class CurveSettings
	{
		public bool AllowRoot
		{
			get
			{
				return this.allowRoot;
			}
			set
			{
				this.allowRoot = value;
			}
		}

		public bool AllowSpotSymbol
		{
			get
			{
				return this.allowSpotSymbol;
			}
			set
			{
				this.allowSpotSymbol = value;
			}
		}

		public bool AllowFairPrice
		{
			get
			{
				return this.allowFairPrice;
			}
			set
			{
				this.allowFairPrice = value;
			}
		}

		public string Root
		{
			get
			{
				return this.root;
			}
			set
			{
				this.root = value;
			}
		}

		public string ConnectionID
		{
			get
			{
				return this.connectionId;
			}
			set
			{
				this.connectionId = value;
			}
		}

		public Symbol SpotSymbol
		{
			get
			{
				return this.spotSymbol;
			}
			set
			{
				this.spotSymbol = value;
			}
		}

		public bool ShowFairPrice
		{
			get
			{
				return this.showFairPrice;
			}
			set
			{
				this.showFairPrice = value;
			}
		}

		/// <summary>
		/// Read by the settings screen's timer: the first expiry's spot symbol fills an empty
		/// lookup.
		/// </summary>
		public ForwardCurveRootItem RootItem
		{
			get
			{
				return this.rootItem;
			}
			set
			{
				this.rootItem = value;
			}
		}

		private bool allowRoot;

		private bool allowSpotSymbol;

		private bool allowFairPrice;

		private string root;

		private string connectionId;

		private Symbol spotSymbol;

		private bool showFairPrice;

		private ForwardCurveRootItem rootItem;
	}
}
