/*
 * Builds a small tooltip-style popup of browser-hosted controls that edits a DomSurfaceSettings
 * object and a chart model's custom tick size. The host must call Initialize first, which creates
 * each view controller, subscribes its change handler and sets its range. Populate then receives
 * the settings, an open-settings callback and the chart model, and copies their values into the
 * controls. After that, each change handler writes one control's value back into the shared
 * settings object or chart model. The two size-mode dropdowns also decide which size inputs are
 * shown, and Dispose unsubscribes the handlers and releases the controllers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.Model;
using ValueSliderViewController = ChartPanel.Controls.DecimalSliderViewController;

namespace ChartPanel.AdditionalScreens.OrderFlowSurfaceScreen
{
    public class DomSurfaceQuickSettingsScreen : Plugin
    {
        private const string QuickPanelId = "quickPanel";
        private const string DomLevelsContrastId = "domLevelsContrast";
        private const string DomLevelCountId = "domLevelCount";
        private const string TradesMarkerSizeId = "tradesMarkerSize";
        private const string TradesMarkerOpacityId = "tradesMarkerOpacity";
        private const string TradesSizeModeId = "tradesSizeMode";
        private const string TradesSizeId = "tradesSize";
        private const string MinimalTradesSizeId = "minimalTradesSize";
        private const string Level2SizeModeId = "level2SizeMode";
        private const string Level2MinSizeId = "level2MinSize";
        private const string Level2MaxSizeId = "level2MaxSize";
        private const string Level2LowerCutOffId = "level2LowerCutOff";
        private const string Level2UpperCutOffId = "level2UpperCutOff";
        private const string SettingsId = "settings";
        private const string AutoCustomStepId = "autocustomstep";
        private const string CustomStepId = "customStep";

        private SliderViewController _domLevelsContrastViewController;
        private NumericViewController _domLevelsCountViewController;
        private ValueSliderViewController _tradesMarkerSizeViewController;
        private SliderViewController _tradesMarkerOpacityViewController;
        private DropDownViewController _tradesSizeModeViewController;
        private NumericViewController _tradesSizeViewController;
        private NumericViewController _minimalTradesSizeViewController;
        private DropDownViewController _level2SizeModeViewController;
        private NumericViewController _level2MinSizeViewController;
        private NumericViewController _level2MaxSizeViewController;
        private ValueSliderViewController _level2LowerCutOffViewController;
        private ValueSliderViewController _level2UpperCutOffViewController;
        private ButtonViewController _settingsButtonViewController;
        /// <summary>
        /// Settings object handed in through Populate and edited in place by the change handlers;
        /// until it is set, every settings handler and both visibility updaters do nothing.
        /// </summary>
        private DomSurfaceSettings _settings;
        /// <summary>
        /// Chart model whose UseCustomTickSize and CustomTickSize are read in Populate and written
        /// by the custom-step handlers; it is only assigned when Populate gets all three
        /// parameters.
        /// </summary>
        private ChartMvcModel _chartMvcModel;
        private CheckBoxViewController _autoCustomStepViewController;
        private NumericViewController _customStepViewController;
        /// <summary>
        /// Callback from the Populate parameters that the settings button invokes; it stays null if
        /// Populate returned before reaching it.
        /// </summary>
        private Action<string, ICustomizable> _openSettingsAction;

        /// <summary>
        /// Set only while Populate copies values into the controls; it is checked only by the two
        /// custom-step handlers, so their writes to the chart model are skipped during loading.
        /// </summary>
        private bool _loading;

        /// <summary>
        /// Describes the plugin window: it opens at the mouse position, cannot be resized, is
        /// cached, behaves as a tooltip and is kept out of the taskbar.
        /// </summary>
        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = a.bj.쑻쓍(),
                TemplateName = a.bj.쑻쓞(),
                FolderName = a.bj.쓈(),
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.Mouse,
                    ResizeMode = NativeResizeMode.NoResize,
                    CachingBehavior = CachingBehavior.Cached,
                    WindowBehavior = NativeWindowBehavior.Tooltip,
                    ShowInTaskbar = false
                }
            };
        }

        /// <summary>
        /// Fixed size of the popup, 212 wide by 560 high, which matches the no-resize window mode
        /// set in GetInfo.
        /// </summary>
        public override Size DefaultSize
        {
            get
            {
                return new Size(212, 560);
            }
        }

        /// <summary>
        /// Each control follows the same order: construct it on the window's browser, Initialize
        /// it, subscribe its handler, set its range or items, then Populate it so the range reaches
        /// the page. Current values are set later, in Populate.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            _domLevelsContrastViewController = new SliderViewController(base.Window.Browser, a.bj.쑻쓐(), a.bj.쑻쓄());
            _domLevelsContrastViewController.Initialize();

            _domLevelsContrastViewController.ValueChanged += OnDomLevelsContrastChanged;

            // With 100 steps the step index is used directly as the contrast value, so Populate
            // and the handler move ints from 0 to 100 straight in and out of CurrentStep.
            _domLevelsContrastViewController.StepsCount = 100UL;
            _domLevelsContrastViewController.Populate();

            _domLevelsCountViewController = new NumericViewController(base.Window.Browser, a.bj.쑻쒲());
            _domLevelsCountViewController.Initialize();

            _domLevelsCountViewController.ValueChanged += OnDomLevelsCountChanged;

            // The level count is limited to between 1 and 10000 by the numeric control.
            _domLevelsCountViewController.Minimum = 1M;
            _domLevelsCountViewController.Maximum = 10000M;
            _domLevelsCountViewController.Populate();

            _tradesMarkerSizeViewController = new ValueSliderViewController(base.Window.Browser, a.bj.쑻쒟(), a.bj.쑻쓄());
            _tradesMarkerSizeViewController.Initialize();

            _tradesMarkerSizeViewController.ValueChanged += OnTradesMarkerSizeChanged;

            // The marker size slider works in real values, from 5 to 100 in steps of 1, so
            // CurrentValue rather than CurrentStep carries the size.
            _tradesMarkerSizeViewController.FromValue = 5M;
            _tradesMarkerSizeViewController.ToValue = 100M;
            _tradesMarkerSizeViewController.Increment = 1M;
            _tradesMarkerSizeViewController.Populate();

            _tradesMarkerOpacityViewController = new SliderViewController(base.Window.Browser, a.bj.쑻쒫(), a.bj.쑻쓄());
            _tradesMarkerOpacityViewController.Initialize();

            _tradesMarkerOpacityViewController.ValueChanged += OnTradesMarkerOpacityChanged;

            _tradesMarkerOpacityViewController.StepsCount = 100UL;
            _tradesMarkerOpacityViewController.Populate();

            _tradesSizeModeViewController = new DropDownViewController(base.Window.Browser, a.bj.쑻쓳());
            _tradesSizeModeViewController.Initialize();

            _tradesSizeModeViewController.ValueChanged += OnTradesSizeModeChanged;

            // The dropdown items carry the integer value of each size-mode enum member, which
            // Populate and the handler convert back to the enum.
            _tradesSizeModeViewController.Items = GetTradesSizeModeItems();
            _tradesSizeModeViewController.Populate();

            _tradesSizeViewController = new NumericViewController(base.Window.Browser, a.bj.쑻쒑());
            _tradesSizeViewController.Initialize();

            _tradesSizeViewController.ValueChanged += OnTradesSizeChanged;

            _tradesSizeViewController.Minimum = 0M;
            // The decimal constructor with scale 10 builds 1 × 10^-10, i.e. 0.0000000001, so with
            // 10 decimal places the size can be stepped at that resolution.
            _tradesSizeViewController.Increment = new Decimal(1, 0, 0, false, (byte)10);
            _tradesSizeViewController.DecimalPlaces = 10;
            _tradesSizeViewController.Populate();

            _minimalTradesSizeViewController = new NumericViewController(base.Window.Browser, a.bj.쑻쓌());
            _minimalTradesSizeViewController.Initialize();

            _minimalTradesSizeViewController.ValueChanged += OnMinimalTradesSizeChanged;

            _minimalTradesSizeViewController.Minimum = 0M;
            _minimalTradesSizeViewController.Increment = new Decimal(1, 0, 0, false, (byte)10);
            _minimalTradesSizeViewController.DecimalPlaces = 10;
            _minimalTradesSizeViewController.Populate();

            _level2SizeModeViewController = new DropDownViewController(base.Window.Browser, a.bj.쑻쓑());
            _level2SizeModeViewController.Initialize();

            _level2SizeModeViewController.ValueChanged += OnLevel2SizeModeChanged;

            _level2SizeModeViewController.Items = GetLevel2SizeModeItems();
            _level2SizeModeViewController.Populate();

            _level2MinSizeViewController = new NumericViewController(base.Window.Browser, a.bj.쑻쒐());
            _level2MinSizeViewController.Initialize();

            _level2MinSizeViewController.ValueChanged += OnLevel2MinSizeChanged;

            _level2MinSizeViewController.Minimum = 0M;
            _level2MinSizeViewController.Increment = new Decimal(1, 0, 0, false, (byte)10);
            _level2MinSizeViewController.DecimalPlaces = 10;
            _level2MinSizeViewController.Populate();

            _level2MaxSizeViewController = new NumericViewController(base.Window.Browser, a.bj.쑻쓷());
            _level2MaxSizeViewController.Initialize();

            _level2MaxSizeViewController.ValueChanged += OnLevel2MaxSizeChanged;

            _level2MaxSizeViewController.Minimum = 0M;
            _level2MaxSizeViewController.Increment = new Decimal(1, 0, 0, false, (byte)10);
            _level2MaxSizeViewController.DecimalPlaces = 10;
            _level2MaxSizeViewController.Populate();

            // VisibilityElementId is set to the same id used for the control, so toggling Visible
            // in UpdateLevel2SizeVisibility shows or hides this slider's own element.
            _level2LowerCutOffViewController = new ValueSliderViewController(base.Window.Browser, a.bj.쑻쓵(), a.bj.쑻쓄())
            {
                VisibilityElementId = a.bj.쑻쓵()
            };
            _level2LowerCutOffViewController.Initialize();

            _level2LowerCutOffViewController.ValueChanged += OnLevel2LowerCutOffChanged;

            // The lower cut-off runs from 0 to 80 and the upper from 80 to 100, so the two sliders
            // meet at 80 and the lower value cannot exceed the upper through these controls.
            _level2LowerCutOffViewController.Increment = 1M;
            _level2LowerCutOffViewController.FromValue = 0M;
            _level2LowerCutOffViewController.ToValue = 80M;
            _level2LowerCutOffViewController.CurrentValue = 0M;
            _level2LowerCutOffViewController.Populate();

            _level2UpperCutOffViewController = new ValueSliderViewController(base.Window.Browser, a.bj.쑻쒢(), a.bj.쑻쓄())
            {
                VisibilityElementId = a.bj.쑻쒢()
            };
            _level2UpperCutOffViewController.Initialize();

            _level2UpperCutOffViewController.ValueChanged += OnLevel2UpperCutOffChanged;

            _level2UpperCutOffViewController.Increment = 1M;
            _level2UpperCutOffViewController.FromValue = 80M;
            _level2UpperCutOffViewController.ToValue = 100M;
            _level2UpperCutOffViewController.CurrentValue = 80M;
            _level2UpperCutOffViewController.Populate();

            // Unlike the other controls, the checkbox is populated before its handler is
            // subscribed.
            _autoCustomStepViewController = new CheckBoxViewController(base.Window.Browser, a.bj.쑻쓡());
            _autoCustomStepViewController.Initialize();
            _autoCustomStepViewController.Populate();
            _autoCustomStepViewController.ValueChanged += OnAutoCustomStepChanged;
            _customStepViewController = new NumericViewController(base.Window.Browser, a.bj.쑻쓒());
            _customStepViewController.Initialize();
            // Scale 8 gives 0.00000001, used as both the smallest allowed custom step and the
            // increment, shown with 8 decimal places.
            _customStepViewController.Minimum = new Decimal(1, 0, 0, false, (byte)8);
            _customStepViewController.Increment = new Decimal(1, 0, 0, false, (byte)8);
            _customStepViewController.DecimalPlaces = 8;
            _customStepViewController.Populate();
            _customStepViewController.ValueChanged += OnCustomStepChanged;
            // The button only raises Click, which opens the full settings through the callback
            // received in Populate.
            _settingsButtonViewController = new ButtonViewController(base.Window.Browser, a.bj.쑻쓹());
            _settingsButtonViewController.Initialize();
            _settingsButtonViewController.Click += OnSettingsButtonClick;
        }

        /// <summary>
        /// The three parameters are read in order, settings, open-settings callback, chart model,
        /// and a missing or wrongly typed one returns at once. Fields read before that point keep
        /// their new values, but the controls are then left without loaded values.
        /// </summary>
        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);
            if (args?.GetParam(a.bj.쓛()) is DomSurfaceSettings domSurfaceSettings)
            {
                _settings = domSurfaceSettings;
            }
            else
            {
                return;
            }
            if (args?.GetParam(a.bj.쑻쓪()) is Action<string, ICustomizable> action)
            {
                _openSettingsAction = action;
            }
            else
            {
                return;
            }
            if (args?.GetParam(a.bj.쑻쓘()) is ChartMvcModel chartMvcModel)
            {
                _chartMvcModel = chartMvcModel;
            }
            else
            {
                return;
            }
            try
            {
                // The try/finally makes sure _loading is reset even if copying a value throws, so
                // the custom-step handlers are not left disabled.
                _loading = true;

                // Settings ints are cast to ulong for the sliders; for example a contrast of 40
                // becomes step 40 of the 100 steps set in Initialize.
                _domLevelsContrastViewController.CurrentStep = (ulong)_settings.DomLevelsContrast;
                _domLevelsCountViewController.Value = _settings.DomLevelsCount;

                _tradesMarkerSizeViewController.CurrentValue = (ulong)_settings.TradeMarkerSize;

                _tradesMarkerOpacityViewController.CurrentStep = (ulong)_settings.TradeMarkerOpacity;

                _tradesSizeViewController.Value = (decimal)_settings.CustomTradeSize;
                _minimalTradesSizeViewController.Value = (decimal)_settings.MinimalTradeSize;

                // The dropdown item is found by comparing its boxed int with the settings enum
                // cast to int; a mode with no matching item falls back to the first item, Delta.
                var comboItem = GetTradesSizeModeItems().FirstOrDefault((TradingPlatform.PresentationLayer.Plugins.ViewControllers.ComboItem item)
                    => item.Value.Equals((int)_settings.TradesSizeMode));
                if (comboItem != null)
                {
                    _tradesSizeModeViewController.SelectedItem = comboItem;
                }
                else
                {
                    _tradesSizeModeViewController.SelectedItem = GetTradesSizeModeItems().First();
                }
                // Called after the mode is known so the custom trade size input is shown only in
                // Custom mode.
                UpdateTradesSizeVisibility();

                var comboItem2 = GetLevel2SizeModeItems().FirstOrDefault((TradingPlatform.PresentationLayer.Plugins.ViewControllers.ComboItem comboItem)
                    => comboItem.Value.Equals((int)_settings.Level2SizeMode));
                if (comboItem2 != null)
                {
                    _level2SizeModeViewController.SelectedItem = comboItem2;
                }
                else
                {
                    _level2SizeModeViewController.SelectedItem = GetLevel2SizeModeItems().First();
                }
                // The min/max sizes and cut-offs are loaded before UpdateLevel2SizeVisibility
                // picks which pair to show for the loaded mode.
                _level2MinSizeViewController.Value = (decimal)_settings.CustomLevel2MinSize;
                _level2MaxSizeViewController.Value = (decimal)_settings.CustomLevel2MaxSize;
                _level2LowerCutOffViewController.CurrentValue = (ulong)_settings.Level2LowerCutOff;
                _level2UpperCutOffViewController.CurrentValue = (ulong)_settings.Level2UpperCutOff;
                UpdateLevel2SizeVisibility();
                _autoCustomStepViewController.Checked = _chartMvcModel.UseCustomTickSize;
                // A NaN custom tick size, meaning none has been set on the model, is shown as 1
                // instead of being cast to decimal.
                _customStepViewController.Value = double.IsNaN(_chartMvcModel.CustomTickSize) ? 1M : (decimal)_chartMvcModel.CustomTickSize;
            }
            finally
            {
                _loading = false;
            }
        }

        /// <summary>
        /// Each controller is checked for null, so localizing before Initialize has created them
        /// skips those labels. The three UpdateHtml calls set the text of page elements directly
        /// rather than through a controller.
        /// </summary>
        public override void Localize()
        {
            base.Localize();
            if (_domLevelsCountViewController != null)
            {
                _domLevelsCountViewController.Label = TradingPlatform.BusinessLayer.loc._(a.bj.쑻쓜(), null, a.bj.쑻쒻());
            }
            if (_level2SizeModeViewController != null)
            {
                _level2SizeModeViewController.Label = TradingPlatform.BusinessLayer.loc._(a.bj.쑻쒗(), null, a.bj.쑻쒻());
                // Localize on the dropdowns is given the plugin's folder name, which the items'
                // localized captions are presumably looked up against.
                _level2SizeModeViewController.Localize(base.PluginInfo.FolderName);
            }
            if (_tradesSizeModeViewController != null)
            {
                _tradesSizeModeViewController.Label = TradingPlatform.BusinessLayer.loc._(a.bj.쑻쒳(), null, a.bj.쑻쒻());
                _tradesSizeModeViewController.Localize(base.PluginInfo.FolderName);
            }
            base.Window.Browser.UpdateHtml(a.bj.쑻쒴(), HtmlAction.InnerText, TradingPlatform.BusinessLayer.loc._(a.bj.쑻쒸(), null, a.bj.쑻쒻()));
            base.Window.Browser.UpdateHtml(a.bj.쑻쒋(), HtmlAction.InnerText, TradingPlatform.BusinessLayer.loc._(a.bj.쑻쒆(), null, a.bj.쑻쒻()));
            base.Window.Browser.UpdateHtml(a.bj.쑻쒱(), HtmlAction.InnerText, TradingPlatform.BusinessLayer.loc._(a.bj.쑻쓩(), null, a.bj.쑻쒻()));
            if (_customStepViewController != null)
            {
                _customStepViewController.Label = TradingPlatform.BusinessLayer.loc._(a.bj.쑻쒅(), null, a.bj.쑻쒻());
            }
        }

        /// <summary>
        /// Each handler is removed before its controller is disposed, so a late value change cannot
        /// call back into this screen.
        /// </summary>
        public override void Dispose()
        {
            if (_domLevelsContrastViewController != null)
            {
                _domLevelsContrastViewController.ValueChanged -= OnDomLevelsContrastChanged;
                _domLevelsContrastViewController.Dispose();
            }
            if (_domLevelsCountViewController != null)
            {
                _domLevelsCountViewController.ValueChanged -= OnDomLevelsCountChanged;
                _domLevelsCountViewController.Dispose();
            }
            if (_tradesMarkerSizeViewController != null)
            {
                _tradesMarkerSizeViewController.ValueChanged -= OnTradesMarkerSizeChanged;
                _tradesMarkerSizeViewController.Dispose();
            }
            if (_tradesMarkerOpacityViewController != null)
            {
                _tradesMarkerOpacityViewController.ValueChanged -= OnTradesMarkerOpacityChanged;
                _tradesMarkerOpacityViewController.Dispose();
            }
            if (_tradesSizeModeViewController != null)
            {
                _tradesSizeModeViewController.ValueChanged -= OnTradesSizeModeChanged;
                _tradesSizeModeViewController.Dispose();
            }
            if (_tradesSizeViewController != null)
            {
                _tradesSizeViewController.ValueChanged -= OnTradesSizeChanged;
                _tradesSizeViewController.Dispose();
            }
            if (_minimalTradesSizeViewController != null)
            {
                _minimalTradesSizeViewController.ValueChanged -= OnMinimalTradesSizeChanged;
                _minimalTradesSizeViewController.Dispose();
            }
            if (_level2SizeModeViewController != null)
            {
                _level2SizeModeViewController.ValueChanged -= OnLevel2SizeModeChanged;
                _level2SizeModeViewController.Dispose();
            }
            if (_level2MinSizeViewController != null)
            {
                _level2MinSizeViewController.ValueChanged -= OnLevel2MinSizeChanged;
                _level2MinSizeViewController.Dispose();
            }
            if (_level2MaxSizeViewController != null)
            {
                _level2MaxSizeViewController.ValueChanged -= OnLevel2MaxSizeChanged;
                _level2MaxSizeViewController.Dispose();
            }
            if (_level2LowerCutOffViewController != null)
            {
                _level2LowerCutOffViewController.ValueChanged -= OnLevel2LowerCutOffChanged;
                _level2LowerCutOffViewController.Dispose();
            }
            if (_level2UpperCutOffViewController != null)
            {
                _level2UpperCutOffViewController.ValueChanged -= OnLevel2UpperCutOffChanged;
                _level2UpperCutOffViewController.Dispose();
            }
            _settingsButtonViewController?.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Like the other settings handlers, it compares first and assigns only when the stored
        /// value differs, and does nothing before Populate has supplied settings.
        /// </summary>
        private void OnDomLevelsCountChanged(ViewController sender)
        {
            if (_settings != null)
            {
                if (!_settings.DomLevelsCount.Equals(_domLevelsCountViewController.Value))
                {
                    // The numeric control holds a decimal, so the value is cast to int before it
                    // is stored.
                    _settings.DomLevelsCount = (int)_domLevelsCountViewController.Value;
                }
            }
        }

        /// <summary>
        /// The contrast slider has 100 steps, so the step index is stored directly as the contrast
        /// value.
        /// </summary>
        private void OnDomLevelsContrastChanged(ViewController sender)
        {
            if (_settings != null)
            {
                if (!_settings.DomLevelsContrast.Equals((int)_domLevelsContrastViewController.CurrentStep))
                {
                    _settings.DomLevelsContrast = (int)_domLevelsContrastViewController.CurrentStep;
                }
            }
        }

        private void OnTradesMarkerSizeChanged(ViewController sender)
        {
            if (_settings != null)
            {
                if (!_settings.TradeMarkerSize.Equals((int)_tradesMarkerSizeViewController.CurrentValue))
                {
                    _settings.TradeMarkerSize = (int)_tradesMarkerSizeViewController.CurrentValue;
                }
            }
        }

        private void OnTradesMarkerOpacityChanged(ViewController sender)
        {
            if (_settings != null)
            {
                if (!_settings.TradeMarkerOpacity.Equals((int)_tradesMarkerOpacityViewController.CurrentStep))
                {
                    _settings.TradeMarkerOpacity = (int)_tradesMarkerOpacityViewController.CurrentStep;
                }
            }
        }

        /// <summary>
        /// The selected ComboItem's int value is cast back to the enum. On a real change the custom
        /// size input is shown or hidden to match the new mode.
        /// </summary>
        private void OnTradesSizeModeChanged(ViewController sender)
        {
            if (_settings != null)
            {
                if (!_settings.TradesSizeMode.Equals((TradesOrderFlowTradesSizeMode)((TradingPlatform.PresentationLayer.Plugins.ViewControllers.ComboItem)_tradesSizeModeViewController.SelectedItem).Value))
                {
                    _settings.TradesSizeMode = (TradesOrderFlowTradesSizeMode)((TradingPlatform.PresentationLayer.Plugins.ViewControllers.ComboItem)_tradesSizeModeViewController.SelectedItem).Value;
                    UpdateTradesSizeVisibility();
                }
            }
        }

        private void OnTradesSizeChanged(ViewController sender)
        {
            if (_settings != null)
            {
                if (!_settings.CustomTradeSize.Equals(_tradesSizeViewController.Value))
                {
                    // The settings keep sizes as double, so the decimal from the control is
                    // converted when stored.
                    _settings.CustomTradeSize = (double)_tradesSizeViewController.Value;
                }
            }
        }

        private void OnMinimalTradesSizeChanged(ViewController sender)
        {
            if (_settings != null)
            {
                if (!_settings.MinimalTradeSize.Equals(_minimalTradesSizeViewController.Value))
                {
                    _settings.MinimalTradeSize = (double)_minimalTradesSizeViewController.Value;
                }
            }
        }

        /// <summary>
        /// After a mode change, UpdateLevel2SizeVisibility swaps between the min/max inputs
        /// (Custom) and the cut-off sliders (Delta).
        /// </summary>
        private void OnLevel2SizeModeChanged(ViewController sender)
        {
            if (_settings != null)
            {
                if (!_settings.Level2SizeMode.Equals((Level2OrderFlowSizeMode)((TradingPlatform.PresentationLayer.Plugins.ViewControllers.ComboItem)_level2SizeModeViewController.SelectedItem).Value))
                {
                    _settings.Level2SizeMode = (Level2OrderFlowSizeMode)((TradingPlatform.PresentationLayer.Plugins.ViewControllers.ComboItem)_level2SizeModeViewController.SelectedItem).Value;
                    UpdateLevel2SizeVisibility();
                }
            }
        }

        private void OnLevel2MinSizeChanged(ViewController sender)
        {
            if (_settings != null)
            {
                if (!_settings.CustomLevel2MinSize.Equals(_level2MinSizeViewController.Value))
                {
                    _settings.CustomLevel2MinSize = (double)_level2MinSizeViewController.Value;
                }
            }
        }

        private void OnLevel2MaxSizeChanged(ViewController sender)
        {
            if (_settings != null)
            {
                if (!_settings.CustomLevel2MaxSize.Equals(_level2MaxSizeViewController.Value))
                {
                    _settings.CustomLevel2MaxSize = (double)_level2MaxSizeViewController.Value;
                }
            }
        }

        private void OnLevel2LowerCutOffChanged(ViewController sender)
        {
            if (_settings != null)
            {
                if (!_settings.Level2LowerCutOff.Equals((int)_level2LowerCutOffViewController.CurrentStep))
                {
                    // The value stored is the slider's CurrentValue, which is a number from 0 to
                    // 80 set up in Initialize.
                    _settings.Level2LowerCutOff = (int)_level2LowerCutOffViewController.CurrentValue;
                }
            }
        }

        private void OnLevel2UpperCutOffChanged(ViewController sender)
        {
            if (_settings != null)
            {
                if (!_settings.Level2UpperCutOff.Equals((int)_level2UpperCutOffViewController.CurrentStep))
                {
                    // The value stored is CurrentValue, which lies between 80 and 100 as set in
                    // Initialize.
                    _settings.Level2UpperCutOff = (int)_level2UpperCutOffViewController.CurrentValue;
                }
            }
        }

        private void OnSettingsButtonClick(object sender, EventArgs e)
        {
            // Both arguments are passed as null; what the callback then opens is decided by
            // whoever supplied it in Populate.
            _openSettingsAction?.Invoke(null, null);
        }

        /// <summary>
        /// Enables the step input only while the checkbox is ticked, then runs OnCustomStepChanged
        /// so the chart model follows the new checkbox state at once.
        /// </summary>
        private void OnAutoCustomStepChanged(ViewController sender)
        {
            if (_loading)
            {
                return;
            }
            _customStepViewController.Enabled = _autoCustomStepViewController.Checked;
            OnCustomStepChanged(sender);
        }

        /// <summary>
        /// When ticked, the entered step is written to the chart model before custom tick size is
        /// switched on. When unticked, only the flag is cleared and the earlier CustomTickSize
        /// stays on the model, so re-ticking restores it.
        /// </summary>
        private void OnCustomStepChanged(ViewController sender)
        {
            if (_loading)
            {
                return;
            }
            if (_autoCustomStepViewController.Checked)
            {
                _chartMvcModel.CustomTickSize = (double)_customStepViewController.Value;
                _chartMvcModel.UseCustomTickSize = _autoCustomStepViewController.Checked;
            }
            else
            {
                _chartMvcModel.UseCustomTickSize = false;
            }
        }

        /// <summary>
        /// A new list is built on each call, so Populate matches by the item's Value rather than by
        /// reference, and the captions are localized at the time of the call.
        /// </summary>
        private List<TradingPlatform.PresentationLayer.Plugins.ViewControllers.ComboItem> GetTradesSizeModeItems()
        {
            return new List<TradingPlatform.PresentationLayer.Plugins.ViewControllers.ComboItem>
            {
                new TradingPlatform.PresentationLayer.Plugins.ViewControllers.ComboItem(TradingPlatform.BusinessLayer.loc._(a.bj.쒇쓄(), null, a.bj.쑻쒻()), (int)TradesOrderFlowTradesSizeMode.Delta),
                new TradingPlatform.PresentationLayer.Plugins.ViewControllers.ComboItem(TradingPlatform.BusinessLayer.loc._(a.bj.쒇쒲(), null, a.bj.쑻쒻()), (int)TradesOrderFlowTradesSizeMode.Custom)
            };
        }

        /// <summary>
        /// Uses the same two captions as the trades list but maps them to Level2OrderFlowSizeMode
        /// members.
        /// </summary>
        private List<TradingPlatform.PresentationLayer.Plugins.ViewControllers.ComboItem> GetLevel2SizeModeItems()
        {
            return new List<TradingPlatform.PresentationLayer.Plugins.ViewControllers.ComboItem>
            {
                new TradingPlatform.PresentationLayer.Plugins.ViewControllers.ComboItem(TradingPlatform.BusinessLayer.loc._(a.bj.쒇쓄(), null, a.bj.쑻쒻()), (int)Level2OrderFlowSizeMode.Delta),
                new TradingPlatform.PresentationLayer.Plugins.ViewControllers.ComboItem(TradingPlatform.BusinessLayer.loc._(a.bj.쒇쒲(), null, a.bj.쑻쒻()), (int)Level2OrderFlowSizeMode.Custom)
            };
        }

        /// <summary>
        /// The custom trade size input is visible only when the mode is Custom; the minimal trade
        /// size input is not affected.
        /// </summary>
        private void UpdateTradesSizeVisibility()
        {
            if (_settings != null)
            {
                _tradesSizeViewController.Visible = _settings.TradesSizeMode == TradesOrderFlowTradesSizeMode.Custom;
            }
        }

        /// <summary>
        /// In Custom mode the min/max size inputs are shown and the cut-off sliders hidden; in
        /// Delta mode it is the other way round.
        /// </summary>
        private void UpdateLevel2SizeVisibility()
        {
            if (_settings != null)
            {
                _level2MinSizeViewController.Visible = _settings.Level2SizeMode == Level2OrderFlowSizeMode.Custom;
                _level2MaxSizeViewController.Visible = _settings.Level2SizeMode == Level2OrderFlowSizeMode.Custom;
                _level2LowerCutOffViewController.Visible = _settings.Level2SizeMode == Level2OrderFlowSizeMode.Delta;
                _level2UpperCutOffViewController.Visible = _settings.Level2SizeMode == Level2OrderFlowSizeMode.Delta;
            }
        }
    }
}
