/*
 * Cell control kinds numbered from Empty 0 to Switch 11. The last four names are aliases for
 * earlier members; for example, Numeric equals NumericUpDown, which is 10.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public enum ControlType
    {
        Empty,
        Link,
        CheckBox,
        Button,
        EditPlugin,
        Histogram,
        ComboBox,
        UrlLink,
        TextBox,
        CustomSettingItem,
        NumericUpDown,
        Switch,
        MultiLineString = TextBox,
        Numeric = NumericUpDown,
        Selector = ComboBox,
        ButtonItem = Button,
    }
}
