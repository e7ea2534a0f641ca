/*
 * Builds a row of text buttons on a toolbar renderer from a set of hot button descriptions, plus a
 * checkable context-menu entry for each button that shows or hides it. A click logs itself and
 * runs the button's action. It first asks for confirmation when the "Warning_required" application
 * setting is true and the description can build a confirmation text. Visibility and sort order are
 * read and restored through Settings, or edited in the "HotButtons" plugin, whose callback writes
 * order, row and visibility back. Each order change re-sorts the toolbar and rebuilds the menu,
 * and Initialize must run first because it creates both dictionaries the other members read.
 */
namespace OrdersPanel.Common;

using System;
using System.Collections.Generic;
using System.Linq;

using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers;
using TradingPlatform.PresentationLayer.Renderers.Table;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;



public class HotButtonsManager: IDisposable
{
	#region Constants

	public const string ID_BUTTONS_CONTAINER = "buttonsContainer";

	private const string HIDER_BUTTON = "hiderButton";
	#endregion

	#region Variables

	/// <summary>
	/// Keyed by the description dictionary key; only buttons whose ID matched a toolbar item get an
	/// entry.
	/// </summary>
	private Dictionary<string, NativeMenuItem> _hotButtonsTitlesContextMenuItems;

	/// <summary>
	/// Keyed by the description dictionary key, not by the button ID.
	/// </summary>
	private Dictionary<string, ToolBarRendererButtonItem> _hotButtonItems;

	private ToolBarRenderer _toolBarRenderer;

	private Table table;

	private HotButtonsDescription buttonsDescription;

	private string panelDescriptor;

	/// <summary>
	/// A fresh GUID per instance, passed as the Marker when the configuration plugin is opened.
	/// </summary>
	private readonly string id_panel;
	#endregion

	#region Properties

	private string PanelDescriptor
	{
		get => panelDescriptor;
		set => panelDescriptor = value;
	}
	/// <summary>
	/// The getter yields one boolean per menu entry, named by its key and holding its checked
	/// state, then one integer per toolbar item named "&lt;id&gt;_sortIndex".
	/// </summary>
	public IList<SettingItem> Settings
	{
		get
		{
			var settings = new List<SettingItem>();

			foreach (var hotButtonTitleContextMenuItem in _hotButtonsTitlesContextMenuItems)
				settings.Add(new SettingItemBoolean(hotButtonTitleContextMenuItem.Key,
					hotButtonTitleContextMenuItem.Value.Checked));

			new SettingItemGroup()
			{
				Name = "Sorting"
			};

			foreach (var item in _toolBarRenderer.Items)
			{
				settings.Add(new SettingItemInteger($"{item.Id}_sortIndex", item.SortIndex));
			}

			return settings;
		}
		set
		{
			// Values are cast directly, so names matching a menu key must carry a bool and
			// "_sortIndex" names an int.
			foreach (var advancedSetting in value)
			{
				if(_hotButtonsTitlesContextMenuItems.ContainsKey(advancedSetting.Name))
				{
					_hotButtonsTitlesContextMenuItems[advancedSetting.Name].Checked = (bool)advancedSetting.Value;
					_hotButtonItems[advancedSetting.Name].Visible = (bool)advancedSetting.Value;
				}


				foreach (var item in _toolBarRenderer.Items)
				{
					if (advancedSetting.Name == $"{item.Id}_sortIndex")
					{
						item.SortIndex = (int)advancedSetting.Value;
					}
				}
			}

			// Sorts once after all values are applied, which also rebuilds the menu in the new
			// order.
			UpdateOrderAndButtons();
		}
	}
	#endregion

	public HotButtonsManager(ToolBarRenderer toolBarRenderer, Table table, HotButtonsDescription buttonsDescription)
	{
		this._toolBarRenderer = toolBarRenderer;
		this.table = table;
		this.buttonsDescription = buttonsDescription;

		id_panel = Guid.NewGuid().ToString();
	}

	/// <summary>
	/// Buttons must exist before the menu is built, because the menu builder walks the toolbar
	/// items to find matches.
	/// </summary>
	public void Initialize(string panelDescriptor)
	{
		AddHotButtonsButtons(buttonsDescription.HotButtons);
		AddHotButtonsContextMenuItems(buttonsDescription.HotButtons);

		PanelDescriptor = panelDescriptor;
	}

	/// <summary>
	/// Detaches the objects from the toolbar and its menu only; both dictionaries keep their
	/// entries.
	/// </summary>
	internal void RemoveButtons(List<string> namesList)
	{
		foreach (var buttonName in namesList)
		{
			if (_hotButtonsTitlesContextMenuItems.ContainsKey(buttonName))
				_toolBarRenderer.ContextMenuItems.Remove(_hotButtonsTitlesContextMenuItems[buttonName]);

			if (_hotButtonItems.ContainsKey(buttonName))
				_toolBarRenderer.RemoveItem(_hotButtonItems[buttonName]);
		}
	}

	public void Dispose() => _toolBarRenderer.Dispose();
	public void Populate()
	{
	}

	/// <summary>
	/// Refreshes the descriptions first, then copies each Enabled flag and re-applies texts through
	/// Localize.
	/// </summary>
	public void UpdateHotButtonsEnability()
	{
		buttonsDescription.UpdateHotButtons();
		UpdateHotButtonsEnability(buttonsDescription.HotButtons);

		Localize();
	}
	/// <summary>
	/// The Tag carries the button's ID, which is used here as the key into _hotButtonItems.
	/// </summary>
	private void ShowHideHotButton(NativeMenuItem nativeMenuItem)
	{
		var buttonName = nativeMenuItem.Tag.ToString();

		_hotButtonItems[buttonName].Visible = nativeMenuItem.Checked;
	}
	private void AddHotButtonsButtons(Dictionary<string, HotButtonDescription> hotButtons)
	{
		_hotButtonItems = [];

		foreach (var hotButton in hotButtons)
		{
			var toolBarButton = new ToolBarRendererButtonItem
			{
				ContentType = ToolBarRendererButtonItemContentType.Text,
				Text = hotButton.Value.Text,
				Tooltip = hotButton.Value.ToolTip,
				Visible = hotButton.Value.Visible,
				Enabled = hotButton.Value.Enabled,
				Font = Resources.Fonts.UbuntuBold10,
				Padding = 5
			};

			toolBarButton.Height = 20;
			toolBarButton.TextCorrectionY = -2;

			toolBarButton.Id = hotButton.Value.ID;
			toolBarButton.SkipMouseDoubleClick = true;
			// The handler captures the description object, so its Action and confirmation builder
			// are read at click time.
			toolBarButton.OnMouseClick += (ToolBarRendererBaseItem item) =>
			{
				Core.Instance.Loggers.Log(
					$"{PanelDescriptor}_Hot_button_{hotButton.Value.Text}",
					LoggingLevel.System);
				DoWithConfirmation(hotButton.Value.Action, hotButton.Value.BuildConfirmation);
			};

			_toolBarRenderer.AddItem(toolBarButton);

			_hotButtonItems.Add(hotButton.Key, toolBarButton);
		}
	}

	private void AddHotButtonsContextMenuItems(Dictionary<string, HotButtonDescription> hotButtons)
	{
		_hotButtonsTitlesContextMenuItems = [];
		// Clearing first makes repeated calls rebuild the menu from scratch, with "Advanced" and a
		// separator on top and entries following toolbar order.
		_toolBarRenderer.ContextMenuItems.Clear();
		_toolBarRenderer.ContextMenuItems.Add(new NativeMenuItem { Text = "Advanced", Action = EditConfiguration });
		_toolBarRenderer.ContextMenuItems.Add(new NativeMenuSeparator());

		foreach (var toolBarButtonItem in _toolBarRenderer.Items)
		{
			var hotButton = hotButtons.FirstOrDefault(x => x.Value.ID == toolBarButtonItem.Id);
			// FirstOrDefault on a dictionary returns a default pair whose Value is null when no ID
			// matches, and such items get no entry.
			if(hotButton.Value != null)
			{
				var hotButtonTitleContextMenuItem = new NativeMenuItem
				{
					Text = hotButton.Value.Text,
					IsCheckable = true,
					Checked = toolBarButtonItem.Visible,
					Tag = hotButton.Value.ID,
					Action = ShowHideHotButton,
					ClickType = NativeMenuClickType.Left,
					TooltipKey = hotButton.Value.ToolTip
				};

				_hotButtonsTitlesContextMenuItems.Add(hotButton.Key, hotButtonTitleContextMenuItem);
				_toolBarRenderer.ContextMenuItems.Add(hotButtonTitleContextMenuItem);
			}
		}
	}
	/// <summary>
	/// Every description key must have a button, otherwise the dictionary indexer throws.
	/// </summary>
	private void UpdateHotButtonsEnability(Dictionary<string, HotButtonDescription> hotButtons)
	{
		foreach (var hotButtonDescription in hotButtons)
		{
			_hotButtonItems[hotButtonDescription.Key].Enabled = hotButtonDescription.Value.Enabled;
		}
	}
	public void Localize()
	{
		foreach (var hotButton in buttonsDescription.HotButtons)
		{
			if (_hotButtonItems.ContainsKey(hotButton.Key))
			{
				var text = loc._(hotButton.Value.Text);
				_hotButtonItems[hotButton.Key].Tooltip = loc._(hotButton.Value.ToolTip);
				// If Text translates to "Buy" and Info is "2", the button shows "BUY 2", while the
				// menu entry keeps "Buy".
				_hotButtonItems[hotButton.Key].Text = text.ToUpper() + " " + hotButton.Value.Info;

				if(_hotButtonsTitlesContextMenuItems.ContainsKey(hotButton.Key))
					_hotButtonsTitlesContextMenuItems[hotButton.Key].Text = text;
			}
		}
	}
	public void DoWithConfirmation(Action action, Func<string>? buildConfirmation)
	{
		// A missing or non-bool setting, or a null builder, runs the action at once.
		if (Application.Instance.Settings.GetSettingValue("Warning_required") is bool required
			&& required
			&& buildConfirmation != null)
		{
			AskConfirmation(action, buildConfirmation);
		}
		else
		{
			action.Invoke();
		}
	}
	private void AskConfirmation(Action action, Func<string> buildConfirmation)
	{
		var messageBoxParameters = new MessageBoxParameters
		{
			Message = loc._(buildConfirmation.Invoke()),
			Buttons = MessageBoxButton.YesNo,
			AllowShowNextTime = true,
			NotShowNextTime = false
		};
		messageBoxParameters.Callback = (result) =>
		{
			// Written on every answer, Yes or No; ticking "don't show next time" stores false and
			// turns off later confirmations application-wide.
			Application.Instance.Settings.SetSettingValue("Warning_required", !messageBoxParameters.NotShowNextTime);

			if (result == MessageBoxResult.Yes)
				action();
		};
		Application.Instance.Notifications.ShowMessageBox(messageBoxParameters);
	}

	/// <summary>
	/// Sends new item objects holding each button's id, name, row and visibility, so the live
	/// buttons change only when OnConfigCompleted applies the result.
	/// </summary>
	private void EditConfiguration(NativeMenuItem nativeMenuItem)
	{
		var hotButtonsManagerParameters = new PluginParameters();

		hotButtonsManagerParameters.Add("ActionAfterConfigCompleted", new Action<IEnumerable<IVisualPriority>>(OnConfigCompleted));

		var hotButtonsItems = new List<IVisualPriority>();
		foreach (var hotButton in _toolBarRenderer.Items.Where(x => x is ToolBarRendererButtonItem))
			hotButtonsItems.Add(new ToolBarRendererBaseItem() {Id = hotButton.Id, Name=hotButton.Name, RowIndex = hotButton.RowIndex, Visible = hotButton.Visible });

		hotButtonsManagerParameters.Add("Items", hotButtonsItems);
		hotButtonsManagerParameters.Add("SelectedIndex", 1);
		hotButtonsManagerParameters.Add("WithAllFields", true);

		Application.Instance.SendCommand(
			new ApplicationCommandOpenPlugin()
			{
				Name = "HotButtons",
				Marker = id_panel,
				Parameters = hotButtonsManagerParameters
			});
	}

	/// <summary>
	/// Puts the buttons in the order of the given ids (a caller's saved order); buttons not named keep their place after them.
	/// </summary>
	public void SortButtons(List<string> buttonIds)
	{
		foreach (var item in _toolBarRenderer.Items)
		{
			var index = buttonIds.IndexOf(item.Id);
			// With ids ["b","a"], b gets 0 and a gets 1, while an unnamed item with SortIndex 3
			// gets 2+3=5, so unnamed items follow the named ones in their old relative order.
			item.SortIndex = index >= 0 ? index : buttonIds.Count + item.SortIndex;
		}

		UpdateOrderAndButtons();
	}

	private void UpdateOrderAndButtons()
	{
		// The comparer orders by SortIndex alone, so items with equal indices are left to
		// SortItems.
		_toolBarRenderer.SortItems((x, y) => x.SortIndex.CompareTo(y.SortIndex));
		AddHotButtonsContextMenuItems(buttonsDescription.HotButtons);
	}
	private void OnConfigCompleted(IEnumerable<IVisualPriority> priorities)
	{
		if (priorities == null) return;

		foreach (var priority in priorities.ToList())
		{
			// Find returns null for an id that is not on the toolbar, so every id returned by the
			// plugin must name an existing item.
			var item = _toolBarRenderer.Items.Find(x => x.Id == priority.Id);

			item.SortIndex = priority.SortIndex;
			item.RowIndex = priority.RowIndex;
			item.Visible = priority.Visible;
		}

		UpdateOrderAndButtons();
	}
}
