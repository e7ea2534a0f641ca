namespace OrderEntryPanel;

/// <summary>
/// How the quantity of one of several brackets is given: a share of the order's quantity, a quantity, an amount in the
/// quote currency, or lots.
/// </summary>
public enum QuantityMeasurement
{
    Percentage,
    Quantity,
    // The files of other versions name the quantity (not a share) under these names.
    QuoteCurrency = Quantity,
    Lots = Quantity,
}
