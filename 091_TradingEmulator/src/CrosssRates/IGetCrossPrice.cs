using System.Reflection;

namespace TradingEmulator.CrosssRates
{
    /// <summary>
    /// set of methods for cross rates services
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal interface IGetCrossPrice
    {
		/// <summary>
		/// Returns price for cross rate
		/// </summary>
		/// <param name="cur1">first pair symbol (1/2)</param>
		/// <param name="cur2">second pair symbol (1/2)</param>
		double GetCrossPrice(string cur1, string cur2);
	}
}
