/*
 * Edits the settings of a historical symbol in a screen window, then either updates an existing
 * symbol or creates and registers a new one. Initialize binds buttons and a settings container to
 * elements of the window's browser and wires their events. Populate then picks where the settings
 * come from, based on the plugin parameters. A symbol picked in the lookup plugin replaces the
 * settings on a background task, and single edits flow into the shared settings object. Apply
 * writes that object's XML into the historical symbol and closes the window, so Populate must run
 * before any edit or Apply reaches the settings field.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Serialization;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using App.Text;

namespace HistoricalSymbolsManagerScreenPlugin
{
  public sealed class HistoricalSymbolSettinsScreenPlugin : Plugin
  {
    private ButtonViewController selectSymbolButton;
    private SettingItemContainerViewController settingsContainer;
    private ButtonViewController applyButton;
    private ButtonViewController cancelButton;
    private Items.HistoricalSymbolSettings settings;
    private HistoricalSymbol historicalSymbol;
    private SymbolLookupViewControllerFiltration symbolFiltration;

    public static PluginInfo GetInfo() => new PluginInfo
    {
      Name = StringTable.PluginName(),
      Title = loc.key(StringTable.PluginTitle()),
      FolderName = StringTable.FolderName(),
      TemplateName = StringTable.TemplateName(),
      WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
      {
        ResizeMode = (NativeResizeMode) 0,
        CachingBehavior = (CachingBehavior) 1,
        HeaderVisible = true,
        WindowDefaultPositionType = (NativeWindowDefaultPositionType) 5
      }
    };

    public override Size DefaultSize => new Size(346, 471);

    public override void Initialize()
    {
      base.Initialize();
      // Built once and handed to every symbol lookup opened from this screen, limiting it to the
      // listed symbol and connection types.
      this.symbolFiltration = new SymbolLookupViewControllerFiltration()
      {
        FiltrationType = (SymbolLookupViewControllerFiltrationType) 0,
        SymbolTypelist = new List<SymbolType>()
        {
          (SymbolType) 9,
          (SymbolType) 6
        },
        ConnectionTypelist = new List<ConnectionType>()
        {
          (ConnectionType) 1,
          (ConnectionType) 2,
          (ConnectionType) 3
        }
      };
      // Each button is bound by element id to the window's browser, so the ids must match the
      // screen's template.
      this.selectSymbolButton = new ButtonViewController((IHtmlBindable) this.Window.Browser, StringTable.SelectSymbolButtonId());
      ((ViewController) this.selectSymbolButton).Initialize();
      this.selectSymbolButton.Click += this.OnSelectSymbolClick;
      this.settingsContainer = new SettingItemContainerViewController((IHtmlBindable) this.Window.Browser, StringTable.SettingsContainerId());
      // Pending items drive the Apply button's enabled state, while value changes feed edits into
      // the settings object.
      this.settingsContainer.PendingForApplyingItemsChanged += this.OnPendingItemsChanged;
      ((ViewController) this.settingsContainer).ValueChanged += new ViewControllerValueChangedHandler(this.OnSettingValueChanged);
      ((ViewController) this.settingsContainer).OwnerPlugin = (IPlugin) this;
      this.applyButton = new ButtonViewController((IHtmlBindable) this.Window.Browser, StringTable.ApplyButtonId());
      ((ViewController) this.applyButton).Initialize();
      this.applyButton.Click += this.OnApplyClick;
      this.cancelButton = new ButtonViewController((IHtmlBindable) this.Window.Browser, StringTable.CancelButtonId());
      ((ViewController) this.cancelButton).Initialize();
      this.cancelButton.Click += this.OnCancelClick;
    }

    public override void Populate(PluginParameters pluginParams = null)
    {
      base.Populate(pluginParams);
      // Cleared first so that a window populated again without a symbol parameter does not keep
      // the previous symbol, which would make Apply overwrite it instead of creating a new one.
      this.historicalSymbol = (HistoricalSymbol) null;
      HistoricalSymbol historicalSymbol = pluginParams?.GetParam(StringTable.HistoricalSymbolParam()) as HistoricalSymbol;
      if (historicalSymbol != null)
      {
        this.historicalSymbol = historicalSymbol;
        // An existing symbol starts with Apply disabled until an edit is pending, whereas default
        // settings leave it enabled so a new symbol can be created at once.
        this.settings = new Items.HistoricalSymbolSettings((Symbol) historicalSymbol);
        ((ViewController) this.applyButton).Enabled = false;
      }
      else
      {
        this.settings = Items.HistoricalSymbolSettings.GetDefault;
        ((ViewController) this.applyButton).Enabled = true;
      }
      // The container shows the same item list the settings object holds, so edits and
      // serialisation work on one set of items.
      this.settingsContainer.Settings = this.settings.Settings;
      ((ViewController) this.settingsContainer).Populate();
    }

    public override void Localize()
    {
      base.Localize();
      this.selectSymbolButton.Text = loc._(StringTable.SelectSymbolText(), null, StringTable.LocalizationGroup());
      this.applyButton.Text = loc._(StringTable.ApplyText(), null, StringTable.LocalizationGroup());
      this.cancelButton.Text = loc._(StringTable.CancelText(), null, StringTable.LocalizationGroup());
    }

    /// <summary>
    /// The lookup is opened through the window's dispatcher, and the returned bool is not used.
    /// </summary>
    private void OnSelectSymbolClick(object sender, EventArgs e) => ((INativeDispatcher) this.Window).InvokeAsync<bool>(new Func<bool>(this.OpenSymbolLookup));

    /// <summary>
    /// Apply is enabled only while at least one item is pending; for example, a count of zero
    /// disables it.
    /// </summary>
    private void OnPendingItemsChanged() => ((ViewController) this.applyButton).Enabled = this.settingsContainer.PendingForApplyingItems.Count > 0;

    private void OnSettingValueChanged(ViewController changed)
    {
      if (!(changed is SettingItemViewController viewController))
        return;
      // Hands over only the changed item: the settings update the items they are given, by name,
      // and keep the others.
      this.settings.Settings = new List<SettingItem>()
      {
        viewController.SettingItem
      };
    }

    private void OnApplyClick(object sender, EventArgs e)
    {
      
      // Manual items are applied before the settings are turned into XML.
      this.settingsContainer?.ApplyChangesForManualItems();
      if (this.historicalSymbol != null)
      {
        // An existing symbol is updated in place from the settings XML and is not registered
        // again.
        this.historicalSymbol.FromXElement(this.settings.ToXElement(),
          new DeserializationInfo(x => new HistoricalSymbol()));
      }
      else
      {
        // A new symbol is filled from the same XML, kept in the field and registered with the
        // core.
        HistoricalSymbol historicalSymbol = new HistoricalSymbol();
        historicalSymbol.FromXElement(this.settings.ToXElement(),
          new DeserializationInfo(x => new HistoricalSymbol()));
        this.historicalSymbol = historicalSymbol;
        Core.Instance.AddHistoricalSymbol(this.historicalSymbol);
      }
      // Apply and Cancel close the window with the same closing context.
      this.Window.Close((PluginClosingContext) 0);
    }

    private void OnCancelClick(object sender, EventArgs e) => this.Window.Close((PluginClosingContext) 0);

    private bool OpenSymbolLookup()
    {
      Action<IList<Symbol>> action = new Action<IList<Symbol>>(this.OnSymbolsSelected);
      Rectangle bounds = ((IBound) this.Window).Bounds;
      // Centres the lookup on this window and then moves it up by 205. For example, bounds at left
      // 100, top 50, width 346 and height 471 give x = 100 + 173 = 273 and y = 50 + 235 - 205 =
      // 80.
      Point location = new Point(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
      location.Y -= 205;

      // The lookup reports back through OnSymbolsSelected, starts with empty search text and
      // reuses the filtration built in Initialize.
      PluginParameters parameters = new PluginParameters()
        .Add(StringTable.CallbackParam(), action)
        .Add(StringTable.PositionTypeParam(), (NativeWindowDefaultPositionType) 4)
        .Add(StringTable.LocationParam(), location)
        .Add(StringTable.SearchTextParam(), string.Empty)
        .Add(StringTable.FiltrationParam(), this.symbolFiltration);
      Application.Instance.SendCommand((ApplicationCommand) new ApplicationCommandOpenPlugin()
      {
        Name = StringTable.SymbolLookupPluginName(),
        Parameters = parameters
      });
      return true;
    } 
    private void OnSymbolsSelected(IList<Symbol> symbols)
    {
      // Only the first selected symbol is used. A null or empty selection changes nothing.
      Symbol selected = symbols != null ? symbols.FirstOrDefault<Symbol>() : (Symbol) null;
      if (selected == null)
        return;
      Task.Factory.StartNew((Action) (() =>
      {
        // Fetches the full symbol by the selected id on that symbol's own connection, off the
        // calling thread. The fetched symbol then replaces the settings, is shown in the container
        // and enables Apply.
        Symbol symbol = Core.Instance.GetSymbol(new GetSymbolRequestParameters(){SymbolId = selected.Id}, ((BusinessObject) selected).ConnectionId, (NonFixedListDownload) 0);
        this.settings = new Items.HistoricalSymbolSettings(symbol);
        this.settingsContainer.Settings = this.settings.Settings;
        ((ViewController) this.applyButton).Enabled = true;
      }));
    }
  }
}
