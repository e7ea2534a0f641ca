/*
 * Splits text around the first case-insensitive occurrence of filter into Preffix, HighLight and
 * Suffix, so the matched part can be shown apart.
 */
using System;
namespace SideBarPlugin.ViewControllers
{
    internal class SplitID
    {
      private string prefix;
      private string suffix;
      private string highLight;

      public string Preffix
      {
        get => this.prefix;
        private set => this.prefix = value;
      }

      public string Suffix
      {
        get => this.suffix;
        private set => this.suffix = value;
      }

      public string HighLight
      {
        get => this.highLight;
        private set => this.highLight = value;
      }

      public SplitID(string text, string filter)
      {
        // With text "EURUSD" and filter "usd", index is 3, giving "EUR", then "USD" in the text's
        // own casing, then an empty suffix. Without a match, only Preffix is set, to the whole
        // text.
        int index = text.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase);
        if (index < 0)
        {
          this.Preffix = text;
        }
        else
        {
          this.Preffix = text.Substring(0, index);
          this.HighLight = text.Substring(index, filter.Length);
          int length = index + filter.Length;
          this.Suffix = text.Substring(length, text.Length - length);
        }
      }
    }
}
