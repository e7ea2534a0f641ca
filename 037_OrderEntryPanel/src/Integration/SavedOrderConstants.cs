namespace OrderEntryPanel.Integration
{
	/// <summary>
	/// Values of the saved orders (own names).
	/// </summary>
	internal static class SavedOrderConstants
	{
		/// <summary>
		/// The group of an order that is in no group (an empty group value).
		/// </summary>
		internal const string NoGroupId = "";
	}
}
