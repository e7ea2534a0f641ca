/*
 * Holds one price level of a level-2 book: price, volume and an integer side.
 */
namespace ChartPanel
{
    public class Level2ChartItem: System.IComparable<Level2ChartItem>
    {
        public double Volume;
        public double Price;
        public int Side;

        /// <inheritdoc/>
        public int CompareTo(Level2ChartItem other)
        {
            // Ordering uses price alone, so equal prices compare as 0 whatever their side or
            // volume, and a null other throws.
            return this.Price.CompareTo(other.Price);
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="price">Цена</param>
        /// <param name="volume">Объем</param>
        /// <param name="side">Сторона</param>
        public Level2ChartItem(double price, double volume, int side)
        {
            this.Volume = volume;
            this.Price = price;
            this.Side = side;
        }
    }
}
