/*
 * Shows a fixed-size window that lists the time zones a caller passes in, one templated HTML item
 * per zone, plus one button. Populate reads three parameters: two callbacks and the zone list. For
 * each zone it builds a TimeZoneItemViewController, subscribes to its TimeZoneSelected event and
 * keeps it in items until ClearItems detaches and disposes it. Clicking an item sets the core's
 * selected time zone, runs the caller's callback and closes the window. Clicking the button runs
 * the other callback and closes the window. Element ids, parameter keys and texts all come from
 * StringTable, which decodes a byte table once and caches each string on first request.
 */
using TradingPlatform.PresentationLayer.Plugins;
using System.Collections.Generic;
using System;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.BusinessLayer;
using Localization;
using TimeZoneFavoriteItems;

namespace TimeZoneFavoriteItems
{
    /// <summary>
    /// Binds one time zone to an HTML template element, fills the element's short-name and cities
    /// sub-elements, and raises TimeZoneSelected with that zone when the element is clicked.
    /// </summary>
    internal sealed class TimeZoneItemViewController : TemplateViewController
    {
        /// <summary>
        /// Backing delegate for TimeZoneSelected; the custom accessors below replace it with a
        /// compare-and-swap instead of assigning it directly.
        /// </summary>
        private Action<TradingPlatform.BusinessLayer.TimeZone> timeZoneSelected;
        private readonly TradingPlatform.BusinessLayer.TimeZone timeZone;
        public TimeZoneItemViewController(IHtmlBindable bindedObject, string elementId, TradingPlatform.BusinessLayer.TimeZone timeZone) : base(bindedObject, elementId) { this.timeZone = timeZone; }
        public event Action<TradingPlatform.BusinessLayer.TimeZone> TimeZoneSelected
        {
            add
            {
                var current = this.timeZoneSelected;
                Action<TradingPlatform.BusinessLayer.TimeZone> previous;
                // Builds the combined delegate from the value last read and stores it only if the
                // field still holds that value; if another thread swapped in a different delegate
                // meanwhile, CompareExchange returns it and the loop retries with it, so a
                // concurrent subscription is not overwritten.
                do
                {
                    previous = current;
                    var combined = (Action<TradingPlatform.BusinessLayer.TimeZone>)Delegate.Combine(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.timeZoneSelected, combined, previous);
                }
                while ((object)current != (object)previous);
            }

            remove
            {
                var current = this.timeZoneSelected;
                Action<TradingPlatform.BusinessLayer.TimeZone> previous;
                do
                {
                    previous = current;
                    // Delegate.Remove returns null once the last handler is gone, which leaves the
                    // field null so OnClick invokes nothing.
                    var remaining = (Action<TradingPlatform.BusinessLayer.TimeZone>)Delegate.Remove(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.timeZoneSelected, remaining, previous);
                }
                while ((object)current != (object)previous);
            }
        }
        protected override void OnPopulate()
        {
            base.OnPopulate();
            // Sub-element ids are the controller's element id plus a suffix, so the template must
            // contain elements whose ids follow that pattern.
            this.BindedObject.UpdateHtml(this.ElementId + StringTable.ShortNameSuffix(), HtmlAction.InnerHtml, TradingPlatform.BusinessLayer.TimeZone.ShortName(this.timeZone));
            this.BindedObject.UpdateHtml(this.ElementId + StringTable.CitiesSuffix(), HtmlAction.InnerHtml, TradingPlatform.BusinessLayer.TimeZone.Cities(this.timeZone));
            // Only the item whose zone equals the core's current selection gets the selected CSS
            // class.
            if (this.timeZone == Core.Instance.TimeUtils.SelectedTimeZone)
                this.BindedObject.UpdateHtml(this.ElementId, HtmlAction.AddClass, StringTable.SelectedClass());
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();
            // The handler registered here is removed with the same method and event name in
            // UnsubscribeEvents, so the two must be changed together.
            this.BindedObject.AddEventHandler(this.ElementId, StringTable.ClickEventName(), OnClick, preventDefault: true, eventValue: StringTable.ClickEventValue());
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            this.BindedObject.RemoveEventHandler(this.ElementId, StringTable.ClickEventName(), OnClick);
        }

        /// <summary>
        /// The event name and value are ignored; the handler always reports the zone this
        /// controller was constructed with.
        /// </summary>
        private void OnClick(string eventName, object eventValue = null) => this.timeZoneSelected?.Invoke(this.timeZone);
    }
}

namespace TimeZoneFavoritePlugin
{
    public sealed class TimeZoneFavoritePlugin : Plugin
    {
        /// <summary>
        /// Controllers built by the last Populate; ClearItems detaches and disposes them before
        /// each repopulate and on Dispose.
        /// </summary>
        private readonly IList<TimeZoneItemViewController> items;
        /// <summary>
        /// Callback taken from the parameters; null when the parameter is missing or is not an
        /// Action.
        /// </summary>
        private Action onTimeZoneSelected;
        private List<TradingPlatform.BusinessLayer.TimeZone> timeZones;
        private Action onButtonClick;
        private ButtonViewController button;

        /// <summary>
        /// Static metadata for the host: a cached screen window of plugin type Window, fixed size
        /// and position, no resizing, transparency allowed, placed top-left, with its size type set
        /// to plugin request.
        /// </summary>
        public static PluginInfo GetInfo()
        {
            return new PluginInfo()
            {
                Name = StringTable.PluginName(),
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    CachingBehavior = CachingBehavior.Enable,
                    PluginType = PluginType.Window,
                    WindowBehavior = NativeWindowBehavior.FixedSizeAndPosition,
                    AllowsTransparency = true,
                    ResizeMode = NativeResizeMode.NoResize,
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.TopLeft,
                    WindowDefaultSizeType = NativeWindowDefaultSizeType.PluginRequest
                }
            };
        }

        /// <summary>
        /// Width 210 and height 445.
        /// </summary>
        public override System.Drawing.Size DefaultSize => new System.Drawing.Size(210, 445);

        public TimeZoneFavoritePlugin() { this.items = new List<TimeZoneItemViewController>(); }

        /// <summary>
        /// The button exists only after this runs, and Localize and Dispose both use it.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            this.button = new ButtonViewController(this.Window.Browser, StringTable.ButtonId());
            this.button.Initialize();
            this.button.Click += OnButtonClick;
        }

        public override void Populate(PluginParameters args = null)
        {
            // Old items are cleared before the argument check, so a call with null or
            // non-PluginParameters arguments still empties the list and then returns without
            // calling base.Populate.
            this.ClearItems();
            if (!(args is PluginParameters parameters))
                return;
            base.Populate(args);
            // Empties the list container's HTML before the new items populate it.
            this.Window.Browser.UpdateHtml(StringTable.ListContainerId(), HtmlAction.InnerHtml, string.Empty);
            this.onTimeZoneSelected = parameters.GetParam(StringTable.SelectedActionKey()) as Action;
            this.onButtonClick = parameters.GetParam(StringTable.ButtonActionKey()) as Action;
            // A missing or wrongly typed zone list becomes an empty list, so the loop adds no
            // items instead of failing.
            this.timeZones = parameters.GetParam(StringTable.TimeZonesKey()) as List<TradingPlatform.BusinessLayer.TimeZone> ?? new List<TradingPlatform.BusinessLayer.TimeZone>();
            foreach (TradingPlatform.BusinessLayer.TimeZone timeZone in this.timeZones)
            {
                // Every controller gets the same template id and its own zone; for three zones,
                // three controllers are created, subscribed and stored.
                TimeZoneItemViewController item = new TimeZoneItemViewController(this.Window.Browser, StringTable.ItemTemplateId(), timeZone);
                // Subscribed before Initialize and Populate, and removed again in ClearItems
                // before disposal.
                item.TimeZoneSelected += this.OnTimeZoneSelected;
                item.Initialize();
                item.Populate();
                this.items.Add(item);
            }
        }

        public override void Localize()
        {
            base.Localize();
            // Passes the tooltip key and a default text from StringTable to the localization
            // lookup and assigns the result to the button.
            this.button.Tooltip = TradingPlatform.BusinessLayer.loc._(StringTable.TooltipKey(), null, StringTable.TooltipText());
        }

        public override void Dispose()
        {
            // Items are detached and disposed first, then the button is unsubscribed and disposed,
            // and the base disposal runs last.
            this.ClearItems();
            if (this.button != null)
            {
                this.button.Click -= OnButtonClick;
                this.button.Dispose();
            }
            base.Dispose();
        }

        private void ClearItems()
        {
            // items is assigned in the constructor, so this guard only matters if that changes.
            if (this.items == null)
                return;
            foreach (TimeZoneItemViewController item in this.items)
            {
                item.TimeZoneSelected -= this.OnTimeZoneSelected;
                item.Dispose();
            }
            this.items.Clear();
        }

        /// <summary>
        /// Sets the core selection before running the caller's callback, so the callback sees the
        /// new zone; the window closes last.
        /// </summary>
        private void OnTimeZoneSelected(TradingPlatform.BusinessLayer.TimeZone timeZone)
        {
            Core.Instance.TimeUtils.SelectedTimeZone = timeZone;
            // Copies the field to a local before the null check so the checked value is the one
            // invoked.
            Action action = this.onTimeZoneSelected;
            if (action != null)
                action();
            this.Window.Close();
        }

        /// <summary>
        /// Same pattern as OnTimeZoneSelected, without touching the time-zone selection.
        /// </summary>
        private void OnButtonClick(object sender, EventArgs e)
        {
            Action action = this.onButtonClick;
            if (action != null)
                action();
            this.Window.Close();
        }
    }
}

namespace Localization
{
    /// <summary>
    /// Supplies all ids, keys and texts by decoding slices of one byte table into UTF-8 strings on
    /// first request and caching them.
    /// </summary>
    internal class StringTable
    {
        /// <summary>
        /// Holds the table after the static constructor has transformed it; Decode reads only from
        /// this field.
        /// </summary>
        internal static byte[] EncodedBytes;
        /// <summary>
        /// One slot per accessor, indices 0 to 13; a null slot means that string has not been
        /// decoded yet.
        /// </summary>
        internal static string[] CachedStrings = new string[14];
        /// <summary>
        /// Decodes length bytes starting at offset and stores the result in the slot at index; the
        /// accessors' ?? then returns the cached value on later calls. For example, ButtonId
        /// decodes 14 bytes from offset 22 into slot 1.
        /// </summary>
        private static string Decode(int index, int offset, int length)
        {
            string str = System.Text.Encoding.UTF8.GetString(StringTable.EncodedBytes, offset, length);
            StringTable.CachedStrings[index] = str;
            return str;
        }
        /// <summary>
        /// The slices are contiguous: each offset is the previous offset plus its length, e.g. 0 +
        /// 22 = 22 for ButtonId and 22 + 14 = 36 for ListContainerId, ending with 306 + 5 = 311,
        /// the table's length.
        /// </summary>
        public static string PluginName() => StringTable.CachedStrings[0] ?? StringTable.Decode(0, 0, 22);
        public static string ButtonId() => StringTable.CachedStrings[1] ?? StringTable.Decode(1, 22, 14);
        public static string ListContainerId() => StringTable.CachedStrings[2] ?? StringTable.Decode(2, 36, 19);
        public static string SelectedActionKey() => StringTable.CachedStrings[3] ?? StringTable.Decode(3, 55, 13);
        public static string ButtonActionKey() => StringTable.CachedStrings[4] ?? StringTable.Decode(4, 68, 8);
        public static string TimeZonesKey() => StringTable.CachedStrings[5] ?? StringTable.Decode(5, 76, 9);
        public static string ItemTemplateId() => StringTable.CachedStrings[6] ?? StringTable.Decode(6, 85, 9);
        public static string TooltipKey() => StringTable.CachedStrings[7] ?? StringTable.Decode(7, 94, 19);
        public static string TooltipText() => StringTable.CachedStrings[8] ?? StringTable.Decode(8, 113, 148);
        public static string ShortNameSuffix() => StringTable.CachedStrings[9] ?? StringTable.Decode(9, 261, 15);
        public static string CitiesSuffix() => StringTable.CachedStrings[10] ?? StringTable.Decode(10, 276, 17);
        public static string SelectedClass() => StringTable.CachedStrings[11] ?? StringTable.Decode(11, 293, 6);
        public static string ClickEventName() => StringTable.CachedStrings[12] ?? StringTable.Decode(12, 299, 7);
        public static string ClickEventValue() => StringTable.CachedStrings[13] ?? StringTable.Decode(13, 306, 5);

        /// <summary>
        /// Runs before any static member is first used, so EncodedBytes is set before any Decode
        /// call.
        /// </summary>
        static StringTable()
        {
            byte[] numArray = new byte[311]
            {
        (byte) 254,
        (byte) 194,
        (byte) 197,
        (byte) 204,
        (byte) 244,
        (byte) 192,
        (byte) 194,
        (byte) 200,
        (byte) 228,
        (byte) 194,
        (byte) 214,
        (byte) 206,
        (byte) 212,
        (byte) 206,
        (byte) 208,
        (byte) 192,
        (byte) 234,
        (byte) 215,
        (byte) 205,
        (byte) 222,
        (byte) 215,
        (byte) 209,
        (byte) 217,
        (byte) 217,
        (byte) 219,
        (byte) 199,
        (byte) 157,
        (byte) 215,
        (byte) 215,
        (byte) 193,
        (byte) 219,
        (byte) 199,
        (byte) 227,
        (byte) 255,
        (byte) 237,
        (byte) 250,
        (byte) 232,
        (byte) 238,
        (byte) 250,
        (byte) 226,
        (byte) 240,
        (byte) 234,
        (byte) 244,
        (byte) 228,
        (byte) 171,
        (byte) 243,
        (byte) 237,
        (byte) 232,
        (byte) 255,
        (byte) 182,
        (byte) 226,
        (byte) 246,
        (byte) 240,
        (byte) 250,
        (byte) 239,
        (byte) 200,
        (byte) 194,
        (byte) 215,
        (byte) 209,
        (byte) 197,
        (byte) 211,
        (byte) 200,
        (byte) 213,
        (byte) 214,
        (byte) 190,
        (byte) 162,
        (byte) 167,
        (byte) 167,
        (byte) 173,
        (byte) 174,
        (byte) 160,
        (byte) 161,
        (byte) 160,
        (byte) 162,
        (byte) 163,
        (byte) 170,
        (byte) 182,
        (byte) 166,
        (byte) 182,
        (byte) 164,
        (byte) 183,
        (byte) 190,
        (byte) 172,
        (byte) 188,
        (byte) 172,
        (byte) 139,
        (byte) 149,
        (byte) 144,
        (byte) 151,
        (byte) 222,
        (byte) 138,
        (byte) 158,
        (byte) 152,
        (byte) 146,
        (byte) 183,
        (byte) 154,
        (byte) 164,
        (byte) 173,
        (byte) 161,
        (byte) 174,
        (byte) 187,
        (byte) 189,
        (byte) 169,
        (byte) 237,
        (byte) 182,
        (byte) 170,
        (byte) 173,
        (byte) 164,
        (byte) 188,
        (byte) 168,
        (byte) 170,
        (byte) 160,
        (byte) 169,
        (byte) 152,
        (byte) 226,
        (byte) 133,
        (byte) 153,
        (byte) 182,
        (byte) 168,
        (byte) 177,
        (byte) 179,
        (byte) 177,
        (byte) 253,
        (byte) 131,
        (byte) 163,
        (byte) 185,
        (byte) 186,
        (byte) 176,
        (byte) 88,
        (byte) 119,
        (byte) 74,
        (byte) 92,
        (byte) 71,
        (byte) 67,
        (byte) 72,
        (byte) 94,
        (byte) 126,
        (byte) 17,
        (byte) 67,
        (byte) 121,
        (byte) 19,
        (byte) 101,
        (byte) 106,
        (byte) 105,
        (byte) 106,
        (byte) 103,
        (byte) 9,
        (byte) 101,
        (byte) 93,
        (byte) 83,
        (byte) 85,
        (byte) 88,
        (byte) 92,
        (byte) 71,
        (byte) 108,
        (byte) 69,
        (byte) 83,
        (byte) 69,
        (byte) 89,
        (byte) 92,
        (byte) 100,
        (byte) 106,
        (byte) 100,
        (byte) 85,
        (byte) 106,
        (byte) 106,
        (byte) 122,
        (byte) 104,
        (byte) 110,
        (byte) 108,
        (byte) 112,
        (byte) 108,
        (byte) 99,
        (byte) 105,
        (byte) 112,
        (byte) 89,
        (byte) 74,
        (byte) 105,
        (byte) 125,
        (byte) 106,
        (byte) 123,
        (byte) 113,
        (byte) 104,
        (byte) 124,
        (byte) 102,
        (byte) 122,
        (byte) 127,
        (byte) 127,
        (byte) 90,
        (byte) 118,
        (byte) 109,
        (byte) 112,
        (byte) 24,
        (byte) 55,
        (byte) 56,
        (byte) 5,
        (byte) 27,
        (byte) 8,
        (byte) 65,
        (byte) 4,
        (byte) 12,
        (byte) 16,
        (byte) 60,
        (byte) 53,
        (byte) 3,
        (byte) 4,
        (byte) 12,
        (byte) 11,
        (byte) 19,
        (byte) 24,
        (byte) 25,
        (byte) 21,
        (byte) 34,
        (byte) 43,
        (byte) 21,
        (byte) 16,
        (byte) 23,
        (byte) 41,
        (byte) 31,
        (byte) 31,
        (byte) 19,
        (byte) 49,
        (byte) 21,
        (byte) 3,
        (byte) 37,
        (byte) 57,
        (byte) 33,
        (byte) 61,
        (byte) 43,
        (byte) 31,
        (byte) 32,
        (byte) 56,
        (byte) 37,
        (byte) 42,
        (byte) 46,
        (byte) 29,
        (byte) 18,
        (byte) 46,
        (byte) 41,
        (byte) 32,
        (byte) 0,
        (byte) 52,
        (byte) 54,
        (byte) 60,
        (byte) 24,
        (byte) 62,
        (byte) 42,
        (byte) 50,
        (byte) 32,
        (byte) 58,
        (byte) 36,
        (byte) 52,
        (byte) 6,
        (byte) 59,
        (byte) 33,
        (byte) 50,
        (byte) 195,
        (byte) 197,
        (byte) 134,
        (byte) 202,
        (byte) 221,
        (byte) 149,
        (byte) 216,
        (byte) 196,
        (byte) 207,
        (byte) 198,
        (byte) 141,
        (byte) 219,
        (byte) 201,
        (byte) 201,
        (byte) 193,
        (byte) 136,
        (byte) 212,
        (byte) 218,
        (byte) 213,
        (byte) 220,
        (byte) 132,
        (byte) 203,
        (byte) 213,
        (byte) 208,
        (byte) 215,
        (byte) 158,
        (byte) 202,
        (byte) 222,
        (byte) 216,
        (byte) 210,
        (byte) 153,
        (byte) 214,
        (byte) 227,
        (byte) 255,
        (byte) 225,
        (byte) 236,
        (byte) 253,
        (byte) 238,
        (byte) 239,
        (byte) 249,
        (byte) 235,
        (byte) 245,
        (byte) 229,
        (byte) 238,
        (byte) 232,
        (byte) 228,
        (byte) 232,
        (byte) 236,
        (byte) 249,
        (byte) 240,
        (byte) 238,
        (byte) 248,
        (byte) 242,
        (byte) 234,
        (byte) 249
            };
            // Each byte is XORed with its own position and with 170, so the same stored value
            // decodes differently at different positions; the loop bound matches the 311-byte
            // table.
            for (int index = 0; index < 311; ++index)
                numArray[index] = (byte)((uint)numArray[index] ^ (uint)index ^ 170U);
            // Published only after the whole table is transformed, so Decode never sees
            // untransformed bytes.
            StringTable.EncodedBytes = numArray;
        }
    }
}
