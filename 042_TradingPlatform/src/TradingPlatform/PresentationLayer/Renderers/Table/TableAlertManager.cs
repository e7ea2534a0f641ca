namespace TradingPlatform.PresentationLayer.Renderers.Table
{
	using System.ComponentModel;

	/// <summary>
	/// Represents delegate for additional actions when it's necessary to run an action.
	/// </summary>
	/// <param name="obj">Value witch contains info about action.</param>
	public delegate void RunActionHandler(object obj);

	/// <summary> Represents possible table alert action codes. </summary>
	public enum TableAlertActionCodes
	{
		/// <summary> Message action.
		/// <see cref="MessageAction"/>
		/// </summary>
		[Description("Message")]
		MessageAction = 1,

		/// <summary> Sound action.
		/// <see cref="SoundAction"/>
		/// </summary>
		[Description("Sound")]
		SoundAction = 2,

		/// <summary> Email action.
		/// <see cref="EmailAction"/>
		/// </summary>
		[Description("Email")]
		EmailAction = 3,

		/// <summary> Cell coloring action.
		/// <see cref="ColoringCellAction"/>
		/// </summary>
		[Description("Coloring cell")]
		ColoringCellAction = 4,

		/// <summary> Hiding action.
		/// <see cref="HidingAction"/>
		/// </summary>
		[Description("Hiding")]
		HidingAction = 5,

		/// <summary> Placing order action.
		/// <see cref="PlaceOrderAction"/>
		/// </summary>
		[Description("Place order")]
		PlaceOrderAction = 6,

		/// <summary> Canceling order action.
		/// <see cref="CancelOrderAction"/>
		/// </summary>
		[Description("Cancel order")]
		CancelOrderAction = 7,

		/// <summary> Close position action.
		/// <see cref="ClosePositionAction"/>
		/// </summary>
		[Description("Close position")]
		ClosePositionAction = 8,

		/// <summary> Coloring row action.
		/// <see cref="ColoringRow"/>
		/// </summary>
		[Description("Coloring row")]
		ColoringRow = 9,

		/// <summary>Telegram message action.</summary>
		[Description("Telegram message")]
		TelegramMessageAction = 10,

		/// <summary>Cancel all orders action.</summary>
		[Description("Cancel orders")]
		CancelAllOrdersAction = 11,

		/// <summary>Cancel buy orders action.</summary>
		[Description("Cancel buy orders")]
		CancelBuyOrdersAction = 12,

		/// <summary>Cancel sell orders action.</summary>
		[Description("Cancel sell orders")]
		CancelSellOrdersAction = 13,

		/// <summary>Cancel limits action.</summary>
		[Description("Cancel limits")]
		CancelLimitOrdersAction = 14,

		/// <summary>Cancel stops action.</summary>
		[Description("Cancel stops")]
		CancelStopOrdersAction = 15,

		/// <summary>Close all positions action.</summary>
		[Description("Close all positions")]
		CloseAllPositions = 16,

		/// <summary>Flatten action.</summary>
		[Description("Flatten")]
		Flatten = 17,

		/// <summary>Close negative positions action.</summary>
		[Description("Close negative positions")]
		CloseNegativePositionsAction = 18,

		/// <summary>Close positive positions action.</summary>
		[Description("Close positive positions")]
		ClosePositivePositionsAction = 19,

		/// <summary>Close long positions action.</summary>
		[Description("Close long positions")]
		CloseLongPositionsAction = 20,

		/// <summary>Close short positions action.</summary>
		[Description("Close short positions")]
		CloseShortPositionsAction = 21,

		/// <summary>Place Buy Market order action.</summary>
		[Description("Place Buy Market order")]
		PlaceBuyMarkerOrder = 22,

		/// <summary>Place Sell Market order action.</summary>
		[Description("Place Sell Market order")]
		PlaceSellMarkerOrder = 23,

		/// <summary>Close position by symbol action.</summary>
		[Description("Close position by symbol")]
		ClosePositionBySymbol = 24,

		/// <summary>Webhook action.</summary>
		[Description("Webhook")]
		WebhookAction = 25
	}
}
