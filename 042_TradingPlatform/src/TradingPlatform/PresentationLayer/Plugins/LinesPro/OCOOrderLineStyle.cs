/*
 * Adds two options to the settings list inherited from the base style, a boolean switch and a
 * three-choice visibility selector, and reads both back when settings are assigned. The getter
 * builds both items from the current fields. The setter hands the list to the base first, then
 * finds each item by name and leaves a field unchanged if its item is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace TradingPlatform.PresentationLayer.Plugins.LinesPro
{
    internal class OCOOrderLineStyle : TradingToolBaseStyle
    {
        private bool movedByLine;
        private TradingToolBaseStyleElementVisibility ocoVisibility;
        public bool MovedByLine
        {
            get => this.movedByLine;
            set => this.movedByLine = value;
        }

        public TradingToolBaseStyleElementVisibility OCOVisibility
        {
            get => this.ocoVisibility;
            set => this.ocoVisibility = value;
        }
        public override string LocalizedVisibleSettingText => loc._(g.pe.쓯쒆(), null, g.pe.쒌쒠());

        public OCOOrderLineStyle(string name = "Order")
            : base(name)
        {
            this.MovedByLine = false;
        }
        public override IList<SettingItem> Settings
        {
            get
            {
                IList<SettingItem> settings = base.Settings;
                settings.Add(new SettingItemBooleanSwitcher(g.pe.쓺쓁(), this.MovedByLine, 11)
                {
                    Text = loc._(g.pe.쒌쒯(), null, g.pe.쒌쒠()),
                    SeparatorGroup = this.generalSeparatorGroup,
                    Relation = this.visibilityRelation
                });

                // SetCount fills the list with three empty entries so the span below has room to
                // be written by index; without it AsSpan would be empty and the writes would
                // throw.
                List<SelectItem> span = new List<SelectItem>(3);
                CollectionsMarshal.SetCount(span, 3);
                Span<SelectItem> vals = CollectionsMarshal.AsSpan(span);
                int index = 0;
                vals[index] = new SelectItem(loc._(g.pe.쑽(), null, g.pe.쒌쒠()), 0);
                index++;
                vals[index] = new SelectItem(loc._(g.pe.쓠쒆(), null, g.pe.쒌쒠()), 1);
                index++;
                vals[index] = new SelectItem(loc._(g.pe.쑻쓺(), null, g.pe.쒌쒠()), 2);
                var l = span;
                // Picks the choice whose value equals the current visibility cast to int, so a
                // visibility of 1 selects the second entry.
                var val = l.GetItemByValue((int)this.OCOVisibility);


                // The name is UniqueId plus a suffix, which the setter must rebuild the same way.
                // First throws if no base item matches IsVisibilityItem.
                settings.Add(new SettingItemSelectorLocalized(this.UniqueId + g.pe.쒌쒒(), val, l, 170)
                {
                    Text = loc._(g.pe.쒌쓕(), null, g.pe.쒌쒠()),
                    Relation = this.visibilityRelation,
                    SeparatorGroup = settings.First(this.IsVisibilityItem).SeparatorGroup
                });

                return settings;
            }
            set
            {
                base.Settings = value;
                var movedByLineItem = value.GetItemByName(g.pe.쓺쓁());
                if (movedByLineItem != null)
                {
                    this.MovedByLine = movedByLineItem.GetValue<bool>();
                }
                var ocoVisibilityItem = value.GetItemByName(this.UniqueId + g.pe.쒌쒒());

                if (ocoVisibilityItem != null)
                {
                    // Only a SelectItem value is cast back to the enum; any other value leaves
                    // OCOVisibility as it was.
                    if(ocoVisibilityItem.Value is SelectItem select) this.OCOVisibility = (TradingToolBaseStyleElementVisibility)select.Value;
                }
            }
        }
        bool IsVisibilityItem(SettingItem item) => item.Name == this.UniqueId + g.pe.쓠쒅();
    }
}
