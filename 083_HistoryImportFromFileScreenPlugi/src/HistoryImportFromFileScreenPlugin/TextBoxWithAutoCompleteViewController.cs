/*
 * Turns a combo box into a free-text box with suggestions: text that exactly matches an item title
 * selects that item, and any other text is kept as typed text. A null typedText means the selected
 * item supplies both the shown title and TextValue.
 */
using System.Linq;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace HistoryImportFromFileScreenPlugin
{
    public class TextBoxWithAutoCompleteViewController : ComboBoxViewController
    {
        private string typedText;

        public string TextValue
        {
            get
            {
                string text = this.typedText;
                
                if (text == null)
                {
                    ComboItem? selectedItem = base.SelectedItem;
                    
                    // A selected item whose Value is not a string yields null.
                    return selectedItem != null ? (object)selectedItem.Value as string : null;
                }

                return text;
            }

            set
            {
                string pattern = value;
                
                // String equality is case-sensitive, so "abc" does not select an item titled "ABC"
                // and stays typed text.
                ComboItem? comboItem = 
                    base.Items.FirstOrDefault((ComboItem i) => i.Title == pattern);

                if (comboItem != null)
                {
                    base.SelectedItem = comboItem;
                    this.typedText = null;

                    return;
                }

                this.typedText = pattern;

                this.UpdateDisplayedText();
                base.OnValueChanged((ViewController)null);
            }


        }

        public TextBoxWithAutoCompleteViewController(
            TradingPlatform.PresentationLayer.Plugins.IHtmlBindable bindedObject,
            string elementId)
            : base(bindedObject, elementId)
        {
        }

        protected override void OnTextChanged(string text)
        {
            this.TextValue = text;
        }

        protected override void PopulateSelectedItem()
        {
            // Clearing typed text first makes the display show the selected item's title.
            this.typedText = null;
            this.UpdateDisplayedText();
        }

        private void UpdateDisplayedText()
        {
            string? userText = this.typedText;
            
            // With neither typed text nor a selection, an empty string is written.
            if (string.IsNullOrEmpty(userText))
            {
                userText = base.SelectedItem?.Title;
            }
            
            base.BindedObject.UpdateHtml(ValueId, HtmlAction.Value, userText ?? string.Empty);
        }
    }
}
