// Stand-in for the trading platform's API: an object whose name a rename dialog edits and checks.
namespace TradingPlatform.BusinessLayer
{
    public partial interface IRenamable
    {
        string Name { get; set; }

        /// <summary>False, with the reason in error, when the name may not be given.</summary>
        bool IsNameAllowed(string name, ref string error);
    }
}
