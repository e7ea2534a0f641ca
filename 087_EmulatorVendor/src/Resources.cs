namespace EmulatorVendor
{
    /// <summary>
    /// The vendor's resources; their table is not in the repo, so each gives its own name.
    /// </summary>
    internal static class Resources
    {
        internal static string vendor_name => nameof(vendor_name);

        internal static string vendor_description => nameof(vendor_description);

        internal static string decent_quotes_file => nameof(decent_quotes_file);

        internal static string historical_db_read_delay => nameof(historical_db_read_delay);
    }
}
