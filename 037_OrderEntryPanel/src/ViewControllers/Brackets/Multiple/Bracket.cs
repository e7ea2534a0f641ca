/*
 * Holds one bracket's price value, quantity and trailing flag.
 */
namespace OrderEntryPanel.ViewControllers.Brackets.Multiple
{
    public class Bracket
    {

        public double Price { get; set; }

        public double Qty { get; set; }

        public bool Trailing { get; set; }
    }
}
