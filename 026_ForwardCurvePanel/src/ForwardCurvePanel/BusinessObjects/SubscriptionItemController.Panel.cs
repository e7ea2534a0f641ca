namespace ForwardCurvePanel.BusinessObjects
{
    /// <summary>The names under which the panel edits a custom point and turns a basis into a price.</summary>
    internal partial class ForwardCurveExpDateItem
    {
        public void SetPrice(double price) => SetCustomPrice(price);

        public void SetExpDate(System.DateTime expDate) => SetCustomExpDate(expDate);

        /// <summary>The price whose annual basis to the spot is the given percentage.</summary>
        public double GetPriceFromBasis(double basisPercentPA) => GetHipoPrice(basisPercentPA);
    }
}
