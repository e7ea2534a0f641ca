/*
 * Builds the context menu entries that Initialize adds to the cell storage: three actions for the
 * watchlist selector, removing the selected symbols and clearing all of them, and two submenus
 * switching between grid and tree view and between live and demo source. The captions are assigned
 * later in Localize.
 */
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace MarketHeatMapPanel
{
	public partial class MaketHeatMapPanel
	{
		#region Toolbar Menues
		private NativeMenuItem cmiClearView;
		private NativeMenuItem cmiRemoveSymbol;
		private NativeMenuItem cmiWatchlist;

		private NativeMenuItem cmiGridView;
		private NativeMenuItem cmiTreeView;

		private NativeMenuItem cmiViewMode;

		private NativeMenuItem cmiSourceLive;
		private NativeMenuItem cmiSourceDemo;

		private NativeMenuItem cmiSourceMode;
        #endregion

		/// <summary>
		/// Must run before Initialize adds these items to cellStorage and before Localize, which
		/// uses every one of these fields without a null check.
		/// </summary>
		private void CreateContextMenuItems()
		{
			cmiWatchlist = new NativeMenuItem { Action = OnShowSourceMenu };
			cmiRemoveSymbol = new NativeMenuItem { Action = OnRemoveSymbol };
			cmiClearView = new NativeMenuItem { Action = OnClearView };

			cmiGridView = new NativeMenuItem { Action = OnSetGrid };
			cmiTreeView = new NativeMenuItem { Action = OnSetTree };

			cmiViewMode = new NativeMenuItem
			{
				Items = new List<NativeMenuItem>
				{
					{ cmiGridView },
					{ cmiTreeView }
				}
			};

			cmiSourceLive = new NativeMenuItem { Action = OnSelectLiveSource };
			cmiSourceDemo = new NativeMenuItem { Action = OnSelectDemoSource };

			cmiSourceMode = new NativeMenuItem
			{
				Items = new List<NativeMenuItem>
				{
					{ cmiSourceLive },
					{ cmiSourceDemo }
				}
			};
		}
	}
}
