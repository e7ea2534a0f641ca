namespace TextModel
{
    /// <summary>
    /// A piece of text of the text model: its value and whether it may be scrolled or edited.
    /// </summary>
    internal abstract class TextItem
    {
        public string Value { get; set; }

        public bool IsScrollable { get; set; }

        public bool IsWrittible { get; set; }
    }
}
