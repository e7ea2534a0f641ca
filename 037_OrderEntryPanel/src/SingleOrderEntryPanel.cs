/*
 * Defines the single order entry panel plugin: its window setup, its size and its general
 * settings. DefaultSize grows with UnitSize but never goes below a minimum. GeneralSettings
 * converts between setting items and static shared state: the style instance, the local-orders
 * flag and the default template. Because this state is static, it applies to every panel.
 * SettingsForSymbolCache only passes through to the view model's static per-symbol cache.
 */
namespace OrderEntryPanel;

using System;
using System.Collections.Generic;
using System.Drawing;

using OrderEntryPanel.ViewModels;
using OrderEntryPanel.Views;

using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.OrderEntry;

public class SingleOrderEntryPanel : RegularOrderEntryPanel<
	SingleOrderEntryViewModel,
	SingleOrderEntryView>
{
	public static new PluginInfo GetInfo()
		=> new PluginInfo()
		{
			Name = Texts.SingleOrderEntryTitle,
			FolderName = Consts.SingleOrderEntryFolderName,
			Title = loc.key(Texts.OrderEntryScreenKey),
			ShortName = Texts.ShortName,
			TemplateName = Consts.SingleOrderEntryTemplateName,
			Group = PluginGroup.Dialog,
			SortIndex = 10,
			AllowSettings = true,
			HelpURL = Texts.SingleOrder_HelpURL,
			WindowParameters = new NativeWindowParameters(NativeWindowParameters.Panel)
			{
				AllowsTransparency = false,
				ResizeMode = NativeResizeMode.VerticalResize,
				AllowDrop = true,
				StickingEnabled = StickyWindowBehavior.FullSticky,
				BindingBehaviour = BindingBehaviour.BindingAndStaticSymbol,
				HeaderVisible = true,
				WindowDefaultPositionType = NativeWindowDefaultPositionType.BottomLeft,
				AllowFullScreenButton = false,
			},
			CustomProperties = new Dictionary<string, object>()
			{
				{ Consts.CustomPropertyDownloadSupported, true },
				{ Consts.CustomPropertyExportImportSupported, true },
			},
		};

	/// <summary>
	/// For a UnitSize of 200x150, the size is max(315,200) by max(450,550), which gives 315x550.
	/// For 400x250 it gives 400x750.
	/// </summary>
	public override Size DefaultSize
		=> new Size(Math.Max(315, this.UnitSize.Width), Math.Max(this.UnitSize.Height * 3, 550));

	public override bool AllowSaveTemplates
		=> false;

	public static IList<SettingItem> GeneralSettings
	{
		get
		{
			List<SettingItem> settings =
				[
					new SettingItemGroup(Texts.Style, SingleOrderEntryStyle.Instance.Settings)
					{
						VisibilityMode = VisibilityMode.AlwaysVisible,
					},
					new SettingItemBoolean(
						Texts.LocalOrdersAppliedSetting,
						OrderEntryViewModel.LocalOrdersApplied)
					{
						VisibilityMode = VisibilityMode.AlwaysVisible,
					},
				];

			// The default-template group is added only when a template exists, so the setter finds
			// that group only in that case.
			if (OrderEntryViewModel.IsDefaultTemplateExists)
			{
				settings.Add(new SettingItemGroup(
					Texts.DefaultTemplateSetting,
					OrderEntryViewModel.CreateDefaultTemplate().Settings)
				{
					VisibilityMode = VisibilityMode.AlwaysVisible,
				});
			}

			return settings;
		}

		set
		{
			// The style and template are applied only when their groups are present. If a group is
			// missing, its current value is kept.
			if (value.TryGetValue(Texts.Style, out IList<SettingItem>? s))
			{
				SingleOrderEntryStyle.Instance.Settings = s;
			}

			if (value.TryGetValue(Texts.DefaultTemplateSetting, out s))
			{
				OrderEntryViewModel.SetDefaultTemplateFrom(new OrderEntryTemplate() { Settings = s });
			}

			OrderEntryViewModel.LocalOrdersApplied =
				value.GetValueOrDefault<bool>(OrderEntryViewModel.LocalOrdersApplied, Texts.LocalOrdersAppliedSetting);
		}
	}

	public static IDictionary<Symbol, IList<SettingItem>> SettingsForSymbolCache
	{
		// The setter replaces the whole shared dictionary rather than merging into it.
		get => SingleOrderEntryViewModel.SettingsForSymbolCache;
		set => SingleOrderEntryViewModel.SettingsForSymbolCache = value;
	}
}
