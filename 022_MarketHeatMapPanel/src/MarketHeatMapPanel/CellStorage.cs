using System;
using System.Collections.Generic;
using System.Linq;
using a;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace MarketHeatMapPanel
{
	/// <summary>
	/// Holds the panel's cells in one renderer per view mode (grid, tree) and shows the renderer of the current mode;
	/// its context menu carries the panel's items ahead of the renderer's own.
	/// </summary>
	internal class CellStorage
	{
		private readonly Dictionary<EView, HeatMapRendererBase> renderers = new Dictionary<EView, HeatMapRendererBase>();
		private EView viewMode;

		public IList<NativeMenuItem> ContextMenuItems { get; } = new List<NativeMenuItem>();

		public event Action<NativeContextMenu> ContextMenuShowing;
		public event Action<RSymbol> EventOpenSymbol;
		public event Action EventShowSettings;

		public EView ViewMode
		{
			get => viewMode;
			set
			{
				viewMode = value;
				foreach (var renderer in renderers)
					renderer.Value.NativeControl.Visible = renderer.Value.Visible = renderer.Key == value;

				Update();
			}
		}

		private HeatMapRendererBase Current => renderers.TryGetValue(viewMode, out var renderer) ? renderer : null;

		/// <summary>
		/// The symbols of the cells selected in the shown renderer.
		/// </summary>
		public IList<RSymbol> SelectedItems => Current?.SelectedItems.Select(i => ((GridItem)i).DataContainer).ToList() ?? new List<RSymbol>();

		/// <summary>
		/// The colour settings of the shown renderer; a change goes to every renderer.
		/// </summary>
		public IList<SettingItem> Settings
		{
			get => Current?.Settings ?? new List<SettingItem>();
			set
			{
				foreach (var renderer in renderers.Values)
					renderer.Settings = value;
			}
		}

		public void RegisterRenderer(HeatMapRendererBase renderer, EView mode)
		{
			if (renderers.ContainsKey(mode))
				return;

			renderers[mode] = renderer;
			renderer.ContextMenuReady += OnContextMenuReady;
			renderer.ItemClicked += OnItemClicked;
			renderer.SettingsMenuClicked += OnSettingsMenuClicked;
		}

		public void Initialize()
		{
			foreach (var renderer in renderers.Values)
			{
				renderer.Initialize();
				renderer.OnThemeChanged();
			}
		}

		public void Add(RSymbol container)
		{
			foreach (var renderer in renderers.Values)
				renderer.AddContainer(container);
		}

		public void Delete(RSymbol container)
		{
			foreach (var renderer in renderers.Values)
				renderer.RemoveContainer(container);
		}

		/// <summary>
		/// Lays the cells out again from their current values.
		/// </summary>
		public void Update()
		{
			foreach (var renderer in renderers.Values)
				renderer.Redraw();
		}

		public void UpdateTheme()
		{
			foreach (var renderer in renderers.Values)
				renderer.OnThemeChanged();

			Update();
		}

		public void SetLayoutMargin(NativeThickness margin)
		{
			foreach (var renderer in renderers.Values)
				renderer.Layout.Margin = margin;
		}

		/// <summary>
		/// Opens the platform's symbol lookup to find a cell: the cell of the symbol picked is selected.
		/// </summary>
		public void ShowSearchControl()
		{
			Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
			{
				Name = o.쓭(),
				Parameters = new PluginParameters()
					.Add(o.쒖(), new Action<IList<Symbol>>(SelectCells))
					.Add(o.쓶(), NativeWindowDefaultPositionType.Cursor)
					.Add(o.쒽(), SelectionMode.Single),
			});
		}

		private void SelectCells(IList<Symbol> symbols)
		{
			var current = Current;
			if (current is null || symbols is null)
				return;

			var keys = symbols.Select(s => s.GetCacheKey()).ToList();
			foreach (var item in current.Items.OfType<GridItem>())
				item.IsSelected = item.DataContainer.Symbol is not null && keys.Contains(item.DataContainer.Symbol.GetCacheKey());

			current.BGisDirty();
		}

		/// <summary>
		/// Lets the renderers go: they no longer tell the storage of their menus, clicks and settings.
		/// </summary>
		public void Unlock()
		{
			foreach (var renderer in renderers.Values)
			{
				renderer.ContextMenuReady -= OnContextMenuReady;
				renderer.ItemClicked -= OnItemClicked;
				renderer.SettingsMenuClicked -= OnSettingsMenuClicked;
			}
		}

		private void OnContextMenuReady(NativeContextMenu menu)
		{
			menu.Items.InsertRange(0, ContextMenuItems);
			ContextMenuShowing?.Invoke(menu);
		}

		private void OnItemClicked(HeatMapRendererBase renderer, RSymbol container) => EventOpenSymbol?.Invoke(container);

		private void OnSettingsMenuClicked(HeatMapRendererBase renderer) => EventShowSettings?.Invoke();
	}
}
