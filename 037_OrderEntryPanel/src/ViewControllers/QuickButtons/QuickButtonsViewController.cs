/*
 * Builds rows of quick buttons from a multi-line string setting: each non-empty line is a row, and
 * ';' separates buttons within a row. A leading +, *, - or / picks an arithmetic operation on the
 * number that follows; text that is not a number becomes a Clear operation. Any change to the
 * string or to the width tears down every button and rebuilds from scratch. A click, or
 * ClickButton by index, passes the button's stored operation and value to TryExecuteCommand.
 */
using OrderEntryPanel.ViewControllers.QuickButtons;
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Extensions;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace OrderEntryPanel.ViewControllers.QuickButtons
{
    class QuickButtonsViewController : SettingItemViewController
    {
        private const string QUICK_BUTTONS_ROW_ID_PART = "qtyButtonsRow";    // Used in the html, do not change without corresponding html change
        private const string QUICK_BUTTON_ID_PART = "qtyButton";    // Used in the html, do not change without corresponding html change
        /// <summary>
        /// Separates buttons within one row.
        /// </summary>
        private const char QUICK_BUTTON_DELIMITER = ';';
        /// <summary>
        /// Gap in pixels, reserved once at the row edge and once between each pair of neighbouring
        /// buttons.
        /// </summary>
        private const int BUTTONS_MARGIN = 5;

        private string _quickButtons;
        private int _width;
        private readonly string _quickButtonsRowId;
        /// <summary>
        /// One flat list across all rows in build order, so ClickButton indexes count across rows;
        /// with rows "1;2" and "5", index 2 is "5".
        /// </summary>
        private readonly IList<ButtonViewController> _subViewControllers;

        [Bindable("quickButtons")]
        public string QuickButtons
        {
            get => _quickButtons;
            set
            {
                if (!SetValue(ref _quickButtons, value))
                    return;

                UpdateView();
            }
        }

        [Bindable("width")]
        public override int Width
        {
            get => _width;
            set
            {
                if (!SetValue(ref _width, value))
                    return;

                UpdateView();
            }
        }

        public QuickButtonsViewController(IHtmlBindable bindedObject, SettingItem settingItem)
            : base(bindedObject, settingItem, Properties.Resources.QuickButtonsTemplateId)
        {
            _quickButtonsRowId = ElementId + QUICK_BUTTONS_ROW_ID_PART;
            _subViewControllers = new List<ButtonViewController>();
        }

        /// <summary>
        /// Emulates button hit
        /// </summary>
        /// <param name="index">Button index to emulate hit</param>
        public void ClickButton(int index)
        {
            // Out-of-range indexes are ignored, including any click before the buttons are built.
            if (index < 0 || index >= _subViewControllers.Count)
                return;

            var widgetButton = _subViewControllers[index];
            this.TryExecuteCommand(widgetButton.Tag);
        }

        protected override void BindContext()
        {
            base.BindContext();

            // Ties the button string to the setting item's value, so editing the setting rebuilds
            // the buttons.
            Bind(this, nameof(QuickButtons), nameof(SettingItem.Value))
                .ApplyValue();

            Bind(nameof(Width))
                .ApplyValue();

            Bind(nameof(Visible))
                .ApplyValue();
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();

            UpdateView();
        }

        private void UpdateView()
        {
            // Old buttons and their HTML are removed first, so a rebuild never duplicates rows or
            // leaves handlers attached.
            Cleanup();

            if (string.IsNullOrEmpty(QuickButtons))
                return;

            // All three line-ending styles are accepted, and blank lines are dropped, so row
            // numbers run consecutively over non-blank lines only.
            var rows = QuickButtons.Split(
                new string[] { "\r\n", "\n", "\r" },
                StringSplitOptions.RemoveEmptyEntries);

            if (!rows.Any())
                return;

            for (var i = 0; i < rows.Length; i++)
            {
                var rowId = $"{_quickButtonsRowId}{i}";
                ShowQuickButtonsRow(rowId, rows[i]);
            }
        }

        private void ShowQuickButtonsRow(string quickButtonsRowId, string row)
        {
            // The row container is inserted before the buttons are parsed, so a row made only of
            // ';' still gets an empty row element.
            BindedObject.InsertTemplate(Properties.Resources.QuickButtonsRowTemplateId, quickButtonsRowId, _quickButtonsRowId);

            var buttons = row
                .Split(new char[] { QUICK_BUTTON_DELIMITER }, StringSplitOptions.RemoveEmptyEntries);

            if (!buttons.Any())
                return;

            // Width minus one edge margin and the gaps between buttons, split evenly and
            // truncated; for example, width 200 with 3 buttons gives (200 - 5 - 10) / 3 = 61.67,
            // which becomes 61.
            var buttonWidth = (int)Math.Truncate((Width - (double)BUTTONS_MARGIN - ((buttons.Length - 1) * BUTTONS_MARGIN)) / buttons.Length);

            for (var i = 0; i < buttons.Length; i++)
            {
                var buttonId = $"{quickButtonsRowId}{QUICK_BUTTON_ID_PART}{i}";
                // Trimmed text, including any operator prefix, becomes both the caption and the
                // input for parsing.
                var button = buttons[i].Trim();
                var button1 = ShowQuickButton(buttonId, quickButtonsRowId, button);
                button1.Text = button;
                button1.Width = buttonWidth;
            }
        }

        private ButtonViewController ShowQuickButton(string id, string parentId, string value)
        {
            BindedObject.InsertTemplate(Properties.Resources.QuickButtonTemplateId, id + Properties.Resources.WidgetItemTemplatePostfix, parentId);

            // A button that was only whitespace trims to empty, so '\0' stands in for its first
            // character and falls through to SetValue.
            var parameter = value.Length > 0 ? value[0] : '\0';
            var operation = QuickButtonOperation.SetValue;
            switch (parameter)
            {
                case '+':
                    operation = QuickButtonOperation.Add;
                    value = value.Substring(1);
                    break;
                case '*':
                    operation = QuickButtonOperation.Multiply;
                    value = value.Substring(1);
                    break;
                case '-':
                    operation = QuickButtonOperation.Deduct;
                    value = value.Substring(1);
                    break;
                case '/':
                    operation = QuickButtonOperation.Divide;
                    value = value.Substring(1);
                    break;
            }

            // A failed parse leaves val at 0 and turns the button into Clear; for example, "+"
            // alone leaves an empty string after the prefix is stripped.
            if (!double.TryParse(value, out double val))
                operation = QuickButtonOperation.Clear;
            var res = new ButtonViewController(BindedObject, id);
            res.Initialize();
            res.Populate();
            // The click handler is attached here and detached in Cleanup before disposal.
            res.Click += OnWidgetButton_Click;
            res.Tag = new QuickButtonParameter() { Operation = operation, Value = val };
            _subViewControllers.Add(res);

            return res;
        }

        private void Cleanup()
        {
            foreach (var button in _subViewControllers)
            {
                button.Click -= OnWidgetButton_Click;
                button.Dispose();
            }
            _subViewControllers.Clear();
            // Emptying the container's inner HTML removes every inserted row and button element in
            // one step.
            BindedObject.UpdateHtml(_quickButtonsRowId, HtmlAction.InnerHtml, string.Empty);
        }

        public override void Dispose()
        {
            // Buttons are released before the base class is disposed.
            Cleanup();
            base.Dispose();
        }

        private void OnWidgetButton_Click(object sender, EventArgs e)
        {
            // Only buttons built by this controller carry a QuickButtonParameter tag; any other
            // sender is ignored.
            if (!(sender is ButtonViewController widgetButton))
                return;
            this.TryExecuteCommand(widgetButton.Tag);
        }
    }
}
