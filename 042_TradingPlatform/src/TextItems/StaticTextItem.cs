/*
 * Plain text item whose shown value is fixed at construction: it cannot scroll or be written to.
 */
using System.Text.Json.Serialization;
using TradingPlatform.BusinessLayer;
namespace TextItems
{
    internal sealed class StaticTextItem : TextModel.TextItem
    {
        public StaticTextItem(string value) { Value = value; IsScrollable = false; IsWrittible = false; }
        public override string ToString() { return Value; }
    }
}
