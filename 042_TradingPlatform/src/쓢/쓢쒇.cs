namespace 쓢
{
    /// <summary>
    /// An item of a tool button's or a context menu's list: its text and the value it selects.
    /// </summary>
    internal class 쓢쒇
    {
        public 쓢쒇(string key, object value)
        {
            this.Key = key;
            this.Value = value;
        }

        public string Key { get; }

        public object Value { get; }
    }
}
