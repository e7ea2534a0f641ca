/*
 * Orders strings so that runs of digits compare by numeric value and all other characters compare
 * one at a time under the given StringComparison.
 */
namespace OrderEntryPanel;

using System;
using System.Collections.Generic;

/// <summary>
/// Compares names the way people read them: runs of digits by their number, the rest as text ("Tpl2" before "tpl10").
/// </summary>
internal sealed class DotNetNaturalSortComparer(StringComparison comparison) : IComparer<string>
{
    public int Compare(string x, string y)
    {
        if (x == null || y == null)
            return string.Compare(x, y, comparison);

        int i = 0, j = 0;
        while (i < x.Length && j < y.Length)
        {
            int result;
            if (char.IsDigit(x[i]) && char.IsDigit(y[j]))
            {
                string a = Run(x, ref i).TrimStart('0'), b = Run(y, ref j).TrimStart('0');
                // Leading zeros are trimmed, then the longer digit run is the larger number: "10"
                // beats "9" by length, "007" equals "7", and runs of equal length compare digit by
                // digit.
                result = a.Length != b.Length ? a.Length.CompareTo(b.Length) : string.CompareOrdinal(a, b);
            }
            else
            {
                result = string.Compare(x, i++, y, j++, 1, comparison);
            }

            if (result != 0)
                return result;
        }

        // When one string runs out, the one with characters left sorts after it, so "ab" comes
        // before "ab1".
        return (x.Length - i).CompareTo(y.Length - j);
    }

    private static string Run(string s, ref int index)
    {
        int start = index;
        while (index < s.Length && char.IsDigit(s[index]))
            index++;
        return s.Substring(start, index - start);
    }
}
