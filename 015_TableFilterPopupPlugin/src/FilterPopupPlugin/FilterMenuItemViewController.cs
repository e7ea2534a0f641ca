/*
 * Connects one string-filter menu item to an HTML template element and keeps the two in step. On
 * populate it issues an AppendChild update on the label element with the input element's id,
 * writes the HTML-encoded key as the label text, and sets the checkbox state. A click on the input
 * toggles the item's IsChecked, pushes the new state to the checkbox and raises Changed. A change
 * in the item's visibility shows or hides the whole element. Child element ids are built by
 * appending the suffixes from StringTable to ElementId.
 */
namespace FilterPopupPlugin {
    using System;
    using StringResources;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

    internal class FilterMenuItemViewController: TemplateViewController {
        /// <summary>
        /// The model this controller mirrors; it is assigned once in the constructor, and every
        /// later read goes through Item.
        /// </summary>
        private TableStringFilterMenuItem item;
        private const string InputTag = "input";
        private const string LabelTag = "label";
        private TableStringFilterMenuItem Item
        {
            get { return item; }
            set { item = value; }
        }

        /// <summary>
        /// The template name comes from StringTable. A null menuItem throws NullReferenceException
        /// at the VisibleChanged subscription, so callers must pass a real item.
        /// </summary>
        public FilterMenuItemViewController(IHtmlBindable bindable, TableStringFilterMenuItem menuItem, string id = null): base(bindable, StringTable.TemplateName(), id) {
            Item = menuItem;
            Item.VisibleChanged += OnVisibleChanged;
        }

        /// <summary>
        /// Raised once per click, after IsChecked has been toggled and the checkbox updated, so
        /// handlers see the new state.
        /// </summary>
        public event Action<TableStringFilterMenuItem> Changed;

        /// <summary>
        /// The order is structure first, then the label text, then the checked state, so the markup
        /// is built before it is filled. Encoding shows the key as text rather than markup; for
        /// example, the key a&lt;b is written as a&amp;lt;b.
        /// </summary>
        protected override void OnPopulate() {
            base.OnPopulate();
            base.BindedObject.UpdateHtml(base.ElementId + StringTable.LabelSuffix(), HtmlAction.AppendChild, base.ElementId + StringTable.InputSuffix());
            base.BindedObject.UpdateHtml(base.ElementId + StringTable.LabelSuffix(), HtmlAction.SetInnerHtml, System.Net.WebUtility.HtmlEncode(Item.Key));
            UpdateChecked(Item.IsChecked);
        }

        /// <summary>
        /// Besides storing the value in the base, this copies it to the label's title, so the label
        /// shows the same tooltip.
        /// </summary>
        public override string Tooltip
        {
            get { return base.Tooltip; }
            set
            {
                base.Tooltip = value;
                base.BindedObject.UpdateHtml(base.ElementId + StringTable.LabelSuffix(), HtmlAction.SetTitle, value);
            }
        }

        /// <summary>
        /// The click handler is attached to the input child element, not to the outer element,
        /// using the event name and handler argument from StringTable.
        /// </summary>
        protected override void SubscribeEvents() {
            base.SubscribeEvents();
            base.BindedObject.AddEventHandler(base.ElementId + StringTable.InputSuffix(), StringTable.EventName(), OnClick, true, StringTable.HandlerArgument());
        }
        
        /// <summary>
        /// Removal uses the same element id, event name and OnClick delegate as SubscribeEvents, so
        /// the registration it undoes must match exactly.
        /// </summary>
        protected override void UnsubscribeEvents() {
            base.UnsubscribeEvents();
            base.BindedObject.RemoveEventHandler(base.ElementId + StringTable.InputSuffix(), StringTable.EventName(), OnClick);
        }
        
        /// <summary>
        /// Both arguments are ignored and the state is simply inverted. For example, if IsChecked
        /// is false, it becomes true, the checkbox receives "True", and Changed fires with the
        /// item.
        /// </summary>
        private void OnClick(string name, object data) {
            Item.IsChecked = !Item.IsChecked;
            UpdateChecked(Item.IsChecked);
            Changed?.Invoke(Item);
        }
        
        private void UpdateChecked(bool isChecked) {
            // bool.ToString yields "True" or "False", and that string is passed as the value for
            // SetChecked.
            base.BindedObject.UpdateHtml(base.ElementId + StringTable.InputSuffix(), HtmlAction.SetChecked, isChecked.ToString());
        }
        
        /// <summary>
        /// The handler reads Item.Visible at the time of the event rather than taking an argument,
        /// so it always applies the item's current visibility. The same display-mode string is sent
        /// with both the show and the hide action.
        /// </summary>
        private void OnVisibleChanged() {
            base.BindedObject.UpdateHtml(base.ElementId, (Item.Visible)?(HtmlAction.ShowBlockElement):(HtmlAction.HideBlockElement), StringTable.DisplayMode());
        }
    }
}

namespace StringResources {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal partial class StringTable {
        /// <summary>
        /// After the static constructor runs, this holds every string's UTF-8 bytes back to back,
        /// and each accessor reads its own fixed slice.
        /// </summary>
        internal static byte[] bytes;
        /// <summary>
        /// One slot per accessor, 38 in all, indexed by the slot number passed to Decode; each slot
        /// is null until its accessor first runs.
        /// </summary>
        internal static string[] cache;

        /// <summary>
        /// The runtime runs this once, before any static member is used, so the bytes are already
        /// transformed by the time Decode reads them.
        /// </summary>
        static StringTable() {
            cache = new string[38];
            bytes = new byte[]{236,194,196,221,203,221,252,194,210,214,208,241,202,210,195,204,212,235,215,201,203,207,255,209,221,192,213,225,247,229,245,248,207,223,205,219,250,234,225,253,238,226,244,228,217,230,246,224,251,248,249,247,253,250,240,194,244,250,252,229,243,229,253,251,141,
            135,137,139,139,131,179,139,139,143,148,132,148,142,138,130,188,146,148,141,155,141,220,134,194,142,208,133,153,205,183,207,150,140,161,189,162,174,174,224,144,182,174,175,163,181,152,167,175,178,180,189,173,131,238,190,138,230,146,159,154,135,136,228,118,72,68,64,75,
            65,88,113,86,70,82,76,79,73,69,73,102,95,93,79,91,83,83,77,95,86,94,69,106,103,70,80,121,110,102,125,111,123,101,98,108,79,97,120,99,117,88,85,118,110,127,52,119,113,111,65,70,118,115,121,
            120,126,119,116,6,55,46,0,2,27,9,31,50,12,16,20,22,55,8,16,29,18,22,37,56,22,16,9,23,1,32,30,6,2,4,37,38,62,47,32,32,97,47,62,33,34,46,34,35,43,27,35,51,55,44,60,44,54,50,58,
            104,39,53,41,34,20,53,59,201,206,196,137,200,198,192,217,199,209,201,207,193,193,205,201,206,222,202,230,211,222,210,220,213,214,194,222,216,212,216,220,233,224,254,232,226,250,233,233,227,247,229,245,239,234,225,195,232,244,245,205,241,219,253,228,178,231,255,177,242,246,224,240,
            189,142,141,130,206,155,131,205,134,130,148,132,171,136,138,145,146,219,140,150,222,155,157,137,151,151,145,133,147,186,145,155,191,130,188,172,163,163,163,162,169,182,176,178,163,183,165,
            183,187,175,183,171,173,188,174,178,190,191,177,179,186,178,152,188,89,95,70,70,64,74,94,76,76,68,69,27,75,72,86,64,101,79,80,88,80,5,80,88,65,64,111,69,94,86,90,15,103,100,122,108,
            81,123,100,108,108,57,108,96,100,98,104,72,117,105,125,57,106,119,125,115,81,41,76,86,127,99,120,116,8,70,58,28,0,1,9,31,62,1,21,8,10,3,23,57,72,24,32,76,60,49,48,45,46,66,44,18,26,30,
            17,27,62,23,60,44,60,34,37,35,35,47,28,37,35,49,33,41,53,43,53,60,48,43,0,13,32,54,35,52,56,35,53,33,195,196,198,229,207,214,201,223,254,243,204,212,193,138,205,203,201,231,236,220,221,215,
            210,212,209,210,220,237,240,222,216,193,239,249,216,230,254,250,252,221,238,246,231,232,232,219,210,236,255,236,219,246,240,235,238,242,254,255,245,227,229,203,218,224,135,137,141,155,188,
            142,130,138,135,165,137,141,146,130,150,172,142,158,149,175,151,154,139,190,157,157,132,131,153,155,152,144,184,229,171,186,244,163,169,190,177,156,180,169,167,169,254,169,187,185,189,181,
            146,186,175,174,242,167,184,176,184,184,186,182,66,74,70,78,75,21,72,76,86,70,114,64,72,64,65,113,95,67,76,90,86,90,95,86,80,92,72,11,90,86,86,80,102,49,97,103,126,122,120};
            for (int index = 0; index < bytes.Length; index++) {
                // The key for each position is the low eight bits of its index XORed with 0xAA,
                // because the cast to byte drops the higher bits. For example, index 256 uses the
                // same key as index 0, which is 0xAA.
                bytes[index] = (byte)(bytes[index] ^ index ^ 0xAA);
            }
        }

        /// <summary>
        /// Reads length bytes starting at offset as UTF-8, stores the result in the given cache
        /// slot and returns it; later calls for that slot then skip decoding.
        /// </summary>
        private static string Decode(int slot, int offset, int length) {
            var result = System.Text.Encoding.UTF8.GetString(bytes, offset, length);
            cache[slot] = result;
            return result;
        }

        /// <summary>
        /// Every accessor follows this pattern, and the slices are contiguous, with each offset
        /// equal to the previous offset plus its length. For example, this slice covers 0 to 16,
        /// the next starts at 17 with length 10, and the final slice ends at 679.
        /// </summary>
        public static string Text00() {
            return cache[0] ?? Decode(0, 0, 17);
        }
        public static string Text01() {
            return cache[1] ?? Decode(1, 17, 10);
        }
        public static string Text02() {
            return cache[2] ?? Decode(2, 27, 9);
        }
        public static string Text03() {
            return cache[3] ?? Decode(3, 36, 13);
        }
        public static string Text04() {
            return cache[4] ?? Decode(4, 49, 16);
        }
        public static string Text05() {
            return cache[5] ?? Decode(5, 65, 15);
        }
        public static string Text06() {
            return cache[6] ?? Decode(6, 80, 14);
        }
        public static string Text07() {
            return cache[7] ?? Decode(7, 94, 138);
        }
        public static string Text08() {
            return cache[8] ?? Decode(8, 232, 21);
        }
        public static string Text09() {
            return cache[9] ?? Decode(9, 253, 16);
        }
        public static string Text10() {
            return cache[10] ?? Decode(10, 269, 14);
        }
        public static string Text11() {
            return cache[11] ?? Decode(11, 283, 7);
        }
        public static string HandlerArgument() {
            return cache[12] ?? Decode(12, 290, 5);
        }
        public static string Text13() {
            return cache[13] ?? Decode(13, 295, 8);
        }
        public static string Text14() {
            return cache[14] ?? Decode(14, 303, 4);
        }
        public static string Text15() {
            return cache[15] ?? Decode(15, 307, 2);
        }
        public static string Text16() {
            return cache[16] ?? Decode(16, 309, 11);
        }
        public static string Text17() {
            return cache[17] ?? Decode(17, 320, 12);
        }
        public static string Text18() {
            return cache[18] ?? Decode(18, 332, 13);
        }
        public static string Text19() {
            return cache[19] ?? Decode(19, 345, 12);
        }
        public static string Text20() {
            return cache[20] ?? Decode(20, 357, 6);
        }
        public static string Text21() {
            return cache[21] ?? Decode(21, 363, 9);
        }
        public static string Text22() {
            return cache[22] ?? Decode(22, 372, 14);
        }
        public static string DisplayMode() {
            return cache[23] ?? Decode(23, 386, 4);
        }
        public static string Text24() {
            return cache[24] ?? Decode(24, 390, 5);
        }
        public static string Text25() {
            return cache[25] ?? Decode(25, 395, 10);
        }
        public static string Text26() {
            // A zero length yields an empty string, which is not null, so it is still cached, and
            // later calls return it without decoding.
            return cache[26] ?? Decode(26, 405, 0);
        }
        public static string Text27() {
            return cache[27] ?? Decode(27, 405, 10);
        }
        public static string Text28() {
            return cache[28] ?? Decode(28, 415, 16);
        }
        public static string Text29() {
            return cache[29] ?? Decode(29, 431, 9);
        }
        public static string Text30() {
            return cache[30] ?? Decode(30, 440, 172);
        }
        public static string Text31() {
            return cache[31] ?? Decode(31, 612, 16);
        }
        public static string Text32() {
            return cache[32] ?? Decode(32, 628, 9);
        }
        public static string EventName() {
            return cache[33] ?? Decode(33, 637, 8);
        }
        public static string Text34() {
            return cache[34] ?? Decode(34, 645, 14);
        }
        /// <summary>
        /// This accessor and the other descriptively named ones are those called by
        /// FilterMenuItemViewController; they work exactly like the numbered ones.
        /// </summary>
        public static string TemplateName() {
            return cache[35] ?? Decode(35, 659, 8);
        }
        /// <summary>
        /// Appended to ElementId to form the label child element's id, for the AppendChild,
        /// SetInnerHtml and SetTitle updates.
        /// </summary>
        public static string LabelSuffix() {
            return cache[36] ?? Decode(36, 667, 6);
        }
        /// <summary>
        /// Appended to ElementId to form the input child element's id, used for the checked-state
        /// updates and for registering the click handler.
        /// </summary>
        public static string InputSuffix() {
            return cache[37] ?? Decode(37, 673, 6);
        }
    }
}
