/*
 * Builds the Power Trades panel on a native HTML control: a settings button, a visibility
 * checkbox, two numeric inputs and a view-mode dropdown, each bound by one of the ID keys. The
 * constructor creates and populates the controls and wires each change event to write straight
 * into the renderer settings set. The numeric inputs and the dropdown are created only when the
 * settings expose a matching item of the expected type, so those fields can stay null. Dispose
 * removes the change handlers and disposes whichever controls were created.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis;
using TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.PowerTrades;
using System;
using System.Collections.Generic;
using VolumeAnalysisPlugin;

#nullable disable
namespace VolumeAnalysisPlugin.PluginTypes.PowerTradesPluginType
{
  /// <summary>
  /// Element ids for the Power Trades controls. Through nameof, each value equals its field name.
  /// </summary>
  public static class ID
  {
    public static string SETTINGS = nameof (SETTINGS);
    public static string WINDOW = nameof (WINDOW);
    public static string VISIBLE = nameof (VISIBLE);
    public static string TOTAL_VOLUME = nameof (TOTAL_VOLUME);
    public static string TIME_INTERVAL = nameof (TIME_INTERVAL);
    public static string VIEW_MODE = nameof (VIEW_MODE);
  }
}

namespace ChartPanel
{
  internal sealed class PowerTradesPluginTypeViewController
    : IPluginType
  {
    private readonly IPowerTradesRendererSettingsSet 
      _settings;
    private readonly IHTMLNativeControl 
      _nativeControl;
    private readonly Chart 
      _chart;
    private SymbolVolumeType 
      _symbolVolumeType;
    private readonly ButtonViewController 
      _settingsButton;
    private readonly CheckBoxViewController 
      _visibleCheckBox;
    private readonly NumericViewController 
      _totalVolumeNumeric;
    private readonly NumericViewController 
      _timeIntervalNumeric;
    private readonly DropDownViewController 
      _viewModeDropDown;
    private bool 
      _isVisible;

    public SymbolVolumeType SymbolVolumeType
    {
      get => this._symbolVolumeType;
      set => this._symbolVolumeType = value;
    }

    /// <summary>
    /// Equal values are ignored, and any real change is written to PowerTradesEnabled in the
    /// settings.
    /// </summary>
    private bool IsVisible
    {
      get => this._isVisible;
      set
      {
        if (this._isVisible == value)
          return;
        this._isVisible = value;
        this._settings.PowerTradesEnabled = value;
      }
    }

    public PowerTradesPluginTypeViewController(
      IPowerTradesRendererSettingsSet settings,
      IHTMLNativeControl nativeControl,
      Chart chart)
    {
      this._settings = settings;
      this._nativeControl = nativeControl;
      this._chart = chart;
      this._settingsButton = new ButtonViewController((IHtmlBindable) this._nativeControl, VolumeAnalysisPlugin.PluginTypes.PowerTradesPluginType.ID.SETTINGS);
      this._settingsButton.Initialize();
      this._settingsButton.Populate();
      this._settingsButton.Click += new EventHandler(this.OnSettingsButtonClick);
      this._visibleCheckBox = new CheckBoxViewController((IHtmlBindable) this._nativeControl, VolumeAnalysisPlugin.PluginTypes.PowerTradesPluginType.ID.VISIBLE);
      this._visibleCheckBox.Initialize();
      this._visibleCheckBox.Populate();
      // The backing field is set directly so that loading the initial state does not write back to
      // the settings. The checkbox then shows that state.
      this._isVisible = settings.PowerTradesEnabled;
      this._visibleCheckBox.Checked = this.IsVisible;
      this._visibleCheckBox.Label = loc._("", (string) null, LocalizationCategory.Common);
      this._visibleCheckBox.ValueChanged += new ViewControllerValueChangedHandler(this.OnVisibleChanged);
      // The item is looked up by the settings property name. The as cast gives null when the item
      // is missing or is not a double setting, and then no control is built.
      SettingItemDouble settingItemDouble1 = settings.GetPowerTradesSettings().GetItemByName(nameof(IPowerTradesRendererSettingsSet.TotalVolume)) as SettingItemDouble;
      if (settingItemDouble1 != null)
      {
        this._totalVolumeNumeric = new NumericViewController((IHtmlBindable) this._nativeControl, VolumeAnalysisPlugin.PluginTypes.PowerTradesPluginType.ID.TOTAL_VOLUME);
        this.InitializeNumeric(this._totalVolumeNumeric, settingItemDouble1);
        this._totalVolumeNumeric.Populate();
        this._totalVolumeNumeric.ValueChanged += new ViewControllerValueChangedHandler(this.OnTotalVolumeChanged);
      }
      SettingItemDouble settingItemDouble2 = settings.GetPowerTradesSettings().GetItemByName(nameof(IPowerTradesRendererSettingsSet.TimeInterval)) as SettingItemDouble;
      if (settingItemDouble2 != null)
      {
        this._timeIntervalNumeric = new NumericViewController((IHtmlBindable) this._nativeControl, VolumeAnalysisPlugin.PluginTypes.PowerTradesPluginType.ID.TIME_INTERVAL);
        this.InitializeNumeric(this._timeIntervalNumeric, settingItemDouble2);
        this._timeIntervalNumeric.Populate();
        this._timeIntervalNumeric.ValueChanged += new ViewControllerValueChangedHandler(this.OnTimeIntervalChanged);
      }
      // This return ends the constructor when the ViewMode item is not a localized selector, so
      // the dropdown block must stay last.
      if (!(settings.GetVisualSettings().GetItemByName(nameof(IPowerTradesRendererSettingsSet.ViewMode)) is SettingItemSelectorLocalized))
        return;
      this._viewModeDropDown = new DropDownViewController((IHtmlBindable) this._nativeControl, VolumeAnalysisPlugin.PluginTypes.PowerTradesPluginType.ID.VIEW_MODE);
      this._viewModeDropDown.Initialize();
      // The combo values 0 to 3 are matched by SetValue against (int)ViewMode and cast back to
      // PowerTradesViewMode in OnViewModeChanged. Each value must therefore equal its enum
      // member's numeric value.
      this._viewModeDropDown.Items = new List<ComboItem>()
      {
        new ComboItem(loc._(PowerTradesViewMode.Full.GetDescription(), (string) null, LocalizationCategory.Common), (IComparable) 0),
        new ComboItem(loc._(PowerTradesViewMode.TableResult.GetDescription(), (string) null, LocalizationCategory.Common), (IComparable) 1),
        new ComboItem(loc._(PowerTradesViewMode.MarketDepth.GetDescription(), (string) null, LocalizationCategory.Common), (IComparable) 2),
        new ComboItem(loc._(PowerTradesViewMode.None.GetDescription(), (string) null, LocalizationCategory.Common), (IComparable) 3)
      };
      // The selection is set before the handler is attached, so this initial value is not written
      // back to the settings.
      this._viewModeDropDown.SetValue((IComparable) (int) this._settings.ViewMode);
      this._viewModeDropDown.ValueChanged += new ViewControllerValueChangedHandler(this.OnViewModeChanged);
      this._viewModeDropDown.Label = loc._("", (string) null, LocalizationCategory.Common);
      this._viewModeDropDown.Populate();
    }

    private void OnViewModeChanged(ViewController viewController)
    {
      // Nothing is written when there is no dropdown or no selected item.
      if (this._viewModeDropDown == null || this._viewModeDropDown.SelectedItem == null)
        return;
      this._settings.ViewMode = (PowerTradesViewMode) this._viewModeDropDown.SelectedItem.Value;
    }

    private void OnTotalVolumeChanged(ViewController viewController)
    {
      // The control holds a decimal, and the setting takes a double.
      this._settings.TotalVolume = (double) this._totalVolumeNumeric.Value;
    }

    private void OnTimeIntervalChanged(ViewController viewController)
    {
      this._settings.TimeInterval = (double) this._timeIntervalNumeric.Value;
    }

    private void OnVisibleChanged(ViewController viewController) => this.IsVisible = this._visibleCheckBox.Checked;

    /// <summary>
    /// Copies step, precision, bounds, current value and label from the setting into the control.
    /// If any step throws, the exception is logged and the control keeps whatever was set before
    /// the failure, and the caller still populates and subscribes it.
    /// </summary>
    private void InitializeNumeric(
      NumericViewController numeric,
      SettingItemDouble setting)
    {
      if (numeric == null || setting == null)
        return;
      try
      {
        // Initialize runs first, so the properties below are set on an initialized control.
        numeric.Initialize();
        numeric.Increment = (decimal) setting.Increment;
        numeric.DecimalPlaces = setting.DecimalPlaces;
        numeric.Maximum = (decimal) setting.Maximum;
        numeric.Minimum = (decimal) setting.Minimum;
        numeric.Value = Convert.ToDecimal(setting.Value);
        numeric.Label = setting.Text;
      }
      catch (Exception ex)
      {
        Core.Instance.Loggers.Log(ex, "");
      }
    }

    /// <summary>
    /// Asks the chart's command processor to open the volume analysis settings for the Power Trades
    /// renderer.
    /// </summary>
    private void OnSettingsButtonClick(object sender, EventArgs e) => this._chart.CommandProcessor.ExecuteCommand((IChartCommand) new OpenVolumeAnalysisSettingsChartCommand(this._chart, ChartPowerTradesRenderer.RENDERER_NAME));

    /// <summary>
    /// Sends a Populate action for the WINDOW element to the host control.
    /// </summary>
    public void Populate() => this._nativeControl.UpdateHtml(VolumeAnalysisPlugin.PluginTypes.PowerTradesPluginType.ID.WINDOW, HtmlAction.Populate);

    public void Dispose()
    {
      // Handlers are removed before each control is disposed. The null checks match the
      // conditional creation in the constructor.
      if (this._visibleCheckBox != null)
      {
        this._visibleCheckBox.ValueChanged -= new ViewControllerValueChangedHandler(this.OnVisibleChanged);
        ((BindableView)this._visibleCheckBox).Dispose();
      }
      ((BindableView) this._settingsButton)?.Dispose();
      if (this._totalVolumeNumeric != null)
      {
        this._totalVolumeNumeric.ValueChanged -= new ViewControllerValueChangedHandler(this.OnTotalVolumeChanged);
        ((BindableView)this._totalVolumeNumeric).Dispose();
      }
      if (this._timeIntervalNumeric != null)
      {
        this._timeIntervalNumeric.ValueChanged -= new ViewControllerValueChangedHandler(this.OnTimeIntervalChanged);
        ((BindableView)this._timeIntervalNumeric).Dispose();
      }
      // The dropdown is handled last, so an early return here skips nothing else.
      if (this._viewModeDropDown == null)
        return;
      this._viewModeDropDown.ValueChanged -= new ViewControllerValueChangedHandler(this.OnViewModeChanged);
      ((BindableView)this._viewModeDropDown).Dispose();
    }
  }
}
