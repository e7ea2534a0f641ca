/*
 * A dialog window edits one quote board cell setting. Initialize creates the symbol lookup, colour
 * picker, two drop-downs and two buttons and wires their events; Populate must run after it,
 * because it reads the apply callback and the setting from the parameters and loads them into
 * those controls. Each control change writes straight into the same setting object, and OK hands
 * that object to the callback. Localize reads cellSetting.Type, so it depends on Populate having
 * set cellSetting.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using QuoteBoardPanel.Models;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using BarStyle = QuoteBoardPanel.QBoardCellStyle;
using PeriodRange = QuoteBoardPanel.QBoardPeriod;
using QCellInfo = QuoteBoardPanel.QBoardCellSetting;
using QCellType = QuoteBoardPanel.QBoardCellType;

namespace QuoteBoardPanel
{
    public sealed class QBoardCellSettingScreen : Plugin
    {
        /// <summary>
        /// Localization keys are resolved once when the screen is constructed, then translated in
        /// Localize.
        /// </summary>
        private readonly string BarTypeNames = loc.key(QBoardLocalize.SymbolControlCell);
        private readonly string TextTypeNames = loc.key(QBoardLocalize.TextControlCell);
        private readonly string BarStyleTitle = loc.key(QBoardLocalize.BarStyleTitle);
        private readonly string TextColorTitle = loc.key(QBoardLocalize.TextColorTitle);

        /// <summary>
        /// The object being edited; it is either the caller's instance or a new bar-chart setting,
        /// and it is changed in place.
        /// </summary>
        private QCellInfo cellSetting;
        /// <summary>
        /// Callback that receives the edited setting when OK is pressed; it may be null.
        /// </summary>
        private Action<QCellInfo> apply;

        private SymbolLookupViewController symbolSelector;
        private ColorPickerViewController textColor;
        private DropDownViewController rangeSelector;
        private DropDownViewController styleSelector;
        private ButtonViewController ok;
        private ButtonViewController cancel;

        public override Size DefaultSize
        {
            get
            {
                // The window opens at a fixed 341 by 341 size, matching the default_size type set
                // in GetInfo.
                return new Size(341, 341);
            }
        }

        /// <summary>
        /// Registers the screen as a header-bearing window that opens centered on its parent
        /// plugin.
        /// </summary>
        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = QuoteBoardSettingPanel.TemplateName,
                Title = QBoardLocalize.SymbolControlCell,
                TemplateName = QBoardLocalize.TemplateName,
                FolderName = QuoteBoardSettingPanel.PluginName,
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    WindowBehavior = NativeWindowBehavior.Screen,
                    HeaderVisible = true,
                    WindowDefaultSizeType = NativeWindowDefaultSizeType.default_size,
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.center_on_plugin_parent
                }
            };
        }

        public override void Initialize()
        {
            base.Initialize();
            // Each control follows the same sequence: construct it on the window's browser, call
            // Initialize, then subscribe to its event.
            this.symbolSelector = new SymbolLookupViewController(this.Window.Browser, QBoardLocalize.Symbol);
            this.symbolSelector.Initialize();
            this.symbolSelector.ValueChanged += this.OnSymbolControlType;

            this.textColor = new ColorPickerViewController(this.Window.Browser, QBoardLocalize.TextColor);
            this.textColor.Initialize();
            this.textColor.ValueChanged += this.OnTextControlType;

            this.rangeSelector = new DropDownViewController(this.Window.Browser, QBoardLocalize.Range);
            this.rangeSelector.Initialize();
            this.rangeSelector.ValueChanged += this.OnRangeChanged;
            // The combo values are the period objects themselves, which lets OnRangeChanged cast
            // SelectedItem.Value straight back to PeriodRange.
            this.rangeSelector.Items = this.CreateComboItems<PeriodRange, Period>(PeriodRange.GetAll())
                .ToList();

            this.styleSelector = new DropDownViewController(this.Window.Browser, QBoardLocalize.Style);
            this.styleSelector.Initialize();
            this.styleSelector.ValueChanged += this.OnStyleChanged;
            this.styleSelector.Items = this.CreateComboItems<BarStyle, BarStyleType>(BarStyle.GetAll())
                .ToList();

            this.ok = new ButtonViewController(this.Window.Browser, QBoardLocalize.Button_Submit);
            this.ok.Initialize();
            this.ok.Click += this.OnApply;

            this.cancel = new ButtonViewController(this.Window.Browser, QBoardLocalize.Button_Cancel);
            this.cancel.Initialize();
            this.cancel.Click += this.OnCancel;
        }


        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);

            // A missing parameter or one of another type yields null here, which OnApply tolerates
            // through its null-conditional call.
            this.apply = args?.GetParam(QBoardLocalize.SettingApply) as Action<QCellInfo>;
            // Without a setting in the parameters, a new bar-chart cell with a fresh Guid is
            // edited instead.
            this.cellSetting = (args?.GetParam(QBoardLocalize.CellSetting) as QCellInfo) ?? new QCellInfo(Guid.NewGuid(), QCellType.barChart);

            // A bar-chart cell labels OK with the bar style title, and every other type uses the
            // text colour title; the window tab follows the same split.
            this.ok.Text = this.GetCellType(this.cellSetting.Type);
            this.CustomTitle = this.GetCellTab(this.cellSetting.Type);

            this.symbolSelector.SelectedSymbol = this.cellSetting.Symbol;
            this.rangeSelector.SetValue((IComparable)this.cellSetting.Range);
            this.styleSelector.SetValue((IComparable)this.cellSetting.Style);
            this.textColor.Color = this.cellSetting.TextColor;
        }
        private string GetCellTab(QCellType type) => type == QCellType.barChart ? this.BarTypeNames : this.TextTypeNames;
        private string GetCellType(QCellType type) => type == QCellType.barChart ? this.BarStyleTitle : this.TextColorTitle;

        /// <summary>
        /// Iterates lazily and uses each item as both the label source and the value; an item that
        /// does not implement IComparable would throw InvalidCastException at the cast.
        /// </summary>
        private IEnumerable<ComboItem> CreateComboItems<TItem, TValue>(IEnumerable<TItem> items) where TItem : NamedValue<TValue>
        {
            foreach (TItem item in items)
                yield return new ComboItem(item.Name, (IComparable)item);
        }
        #region Action

        private void OnCancel(object sender, EventArgs e)
        {
            this.Window.Close();
        }
        /// <summary>
        /// The callback receives the same instance that the controls have been modifying, not a
        /// copy.
        /// </summary>
        private void OnApply(object sender, EventArgs e)
        {
            this.apply?.Invoke(this.cellSetting);
            this.Window.Close();
        }
        /// <summary>
        /// SelectedItem.Value holds the style object stored by CreateComboItems, so this cast back
        /// is valid.
        /// </summary>
        private void OnStyleChanged(ViewController sender)
        {
            this.cellSetting.Style = (BarStyle)this.styleSelector.SelectedItem.Value;
        }
        /// <summary>
        /// Stores the chosen period object directly, in the same way OnStyleChanged stores the
        /// style.
        /// </summary>
        private void OnRangeChanged(ViewController sender)
        {
            this.cellSetting.Range = (PeriodRange)this.rangeSelector.SelectedItem.Value;
        }
        private void OnTextControlType(ViewController sender)
        {
            this.cellSetting.TextColor = this.textColor.Color;
        }

        /// <summary>
        /// OK stays enabled only while a symbol is chosen, so applying with no symbol is prevented
        /// after a selection change.
        /// </summary>
        private void OnSymbolControlType(ViewController sender)
        {
            this.cellSetting.Symbol = this.symbolSelector.SelectedSymbol;
            this.ok.Enabled = this.cellSetting.Symbol != null;
        }
        #endregion

        public override void Localize()
        {
            base.Localize();
            // The stored keys are translated within this plugin's localization group, and the tab
            // text is picked by cell type in the same way Populate picks it.
            this.CustomTitle = loc._(this.GetCellTab(this.cellSetting.Type), null, QBoardLocalize.LocalizationGroup);
            this.symbolSelector.Localize();
            // Passing the folder name lets the drop-down items be translated in this plugin's
            // context.
            this.rangeSelector.Localize(base.PluginInfo.FolderName);
            this.styleSelector.Localize(base.PluginInfo.FolderName);

            this.ok.Text = loc._(this.GetCellType(this.cellSetting.Type), null, QBoardLocalize.LocalizationGroup);
            this.cancel.Text = loc._(QBoardLocalize.CancelText, null, QBoardLocalize.LocalizationGroup);

            // Section headings live in the page markup, so their text is replaced as inner HTML by
            // element key.
            this.Window.Browser.UpdateHtml(QBoardLocalize.TitleSource, HtmlAction.InnerHtml, loc._(QBoardLocalize.TitleSourceText, null, QBoardLocalize.LocalizationGroup));
            this.Window.Browser.UpdateHtml(QBoardLocalize.TitleRange, HtmlAction.InnerHtml, loc._(QBoardLocalize.TitleRangeText, null, QBoardLocalize.LocalizationGroup));
            this.Window.Browser.UpdateHtml(QBoardLocalize.TitleStyle, HtmlAction.InnerHtml, loc._(QBoardLocalize.TitleStyleText, null, QBoardLocalize.LocalizationGroup));
            this.Window.Browser.UpdateHtml(QBoardLocalize.TitleContent, HtmlAction.InnerHtml, loc._(QBoardLocalize.TitleContentText, null, QBoardLocalize.LocalizationGroup));
        }
    }
}
