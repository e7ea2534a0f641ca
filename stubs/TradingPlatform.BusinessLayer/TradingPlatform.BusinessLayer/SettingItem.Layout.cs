// Stand-in for the trading platform's API: how a setting item is laid out in a settings screen (visibility, separator and visual groups).
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class SettingItem
    {
        public VisibilityMode VisibilityMode { get; set; } = VisibilityMode.Visible;

        /// <summary>
        /// Whether the item is shown now; a relation switches it.
        /// </summary>
        public bool Visible { get; set; } = true;

        public SettingItemSeparatorGroup SeparatorGroup { get; set; }

        public ISettingsGroup VisualGroup { get; set; }

        /// <summary>
        /// The value as T, unwrapping a selected item; default when it is of another type.
        /// </summary>
        public T GetValue<T>() => (this.Value is SelectItem selectItem ? selectItem.Value : this.Value) is T value ? value : default;
    }
}
