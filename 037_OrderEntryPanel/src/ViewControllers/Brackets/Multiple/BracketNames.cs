namespace OrderEntryPanel.ViewControllers.Brackets.Multiple
{
    // The element types, components and classes of a bracket's row, called as getters that stand nowhere: each gives its
    // own name.
    internal static class PElementType
    {
        internal static string bracketElement() => nameof(bracketElement);
    }

    internal static class PComponent
    {
        internal static string numericEditor() => nameof(numericEditor);

        internal static string lotNumericEditor() => nameof(lotNumericEditor);

        internal static string trailingButton() => nameof(trailingButton);

        internal static string removeButton() => nameof(removeButton);
    }

    internal static class PClass
    {
        internal static string leftoverItem() => nameof(leftoverItem);
    }
}
