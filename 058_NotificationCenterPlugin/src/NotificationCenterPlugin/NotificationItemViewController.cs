/*
 * Renders one deal-ticket notification in an HTML template and reacts to clicks on it. The
 * constructor derives element IDs from ElementId. OnPopulate writes the title, message, local time
 * and category, plus a status badge colored from the accent color, and UpdateView sets the "read"
 * marker from the notification's state. A click on the item marks it read, then runs the ticket's
 * own action or asks the application to open the "Deal Details" plugin. A click on the details
 * element passes the notification and this controller to the caller's callback.
 */
namespace NotificationCenterPlugin;

using System;
using System.Drawing;
using System.Globalization;
using NotificationCenter;

using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

internal sealed class NotificationItemViewController : TemplateViewController
{
	private readonly string DialogTitleId;
	private readonly string MessageId;
	private readonly string TimeId;
	private readonly string CategoryNameId;
	private readonly string DetailsId;
	private readonly string StatusId;
	private readonly DealTicketNotification VectorDetails;
	private readonly Action<DealTicketNotification, NotificationItemViewController> CustomDetailsAction;

	protected override HtmlInsertPosition HtmlInsertPosition => HtmlInsertPosition.AfterTitle;

	public NotificationItemViewController(IHtmlBindable controllerBindable, DealTicketNotification vectorDetails, Action<DealTicketNotification, NotificationItemViewController> customDetailsAction)
		: base(controllerBindable, "vectorDetails")
	{
		VectorDetails = vectorDetails;
		CustomDetailsAction = customDetailsAction;

		// Each ID is ElementId plus a fixed suffix; for example, an ElementId of "n1" gives
		// "n1_Message". The updates and handlers below target elements by these IDs.
		DialogTitleId = ElementId + "_DialogTitle";
		MessageId = ElementId + "_Message";
		TimeId = ElementId + "_Time";
		CategoryNameId = ElementId + "_CategoryName";
		DetailsId = ElementId + "_Details";
		StatusId = ElementId + "_Status";
	}

	protected override void OnPopulate()
	{
		base.OnPopulate();

		BindedObject.UpdateHtml(DialogTitleId, HtmlAction.Inner, VectorDetails.Title);
		BindedObject.UpdateHtml(MessageId, HtmlAction.Inner, VectorDetails.Message);

		string dateFormat = GetDateTimeLongPattern();
		BindedObject.UpdateHtml(TimeId, HtmlAction.Inner, Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(VectorDetails.Time).ToString(dateFormat, CultureInfo.CurrentUICulture));
		BindedObject.UpdateHtml(CategoryNameId, HtmlAction.Inner, VectorDetails.CategoryName);

		Color color = VectorDetails.AccentColour;
		// Alpha is scaled from 0–255 to the 0–1 CSS range, so A=255 gives 1 and A=51 gives 0.2.
		// The invariant culture keeps the decimal point a dot even in comma locales.
		BindedObject.UpdateHtml(StatusId, HtmlAction.Style, $"display: inline-block;box-sizing: border-box;padding: 2px 10px;border: 0;background-color: rgba({color.R},{color.G},{color.B},{((decimal)color.A / 255).ToString(CultureInfo.InvariantCulture)});color: inherit;cursor: inherit;margin-top: 0px;margin-right: 0px;margin-bottom: 0px;margin-left: 0px;");

		// Applies the read marker for the current state once the content is written.
		UpdateView();
	}

	protected override void SubscribeEvents()
	{
		base.SubscribeEvents();

		// The whole item element gets one click handler, and the details element gets its own;
		// UnsubscribeEvents removes the same pair.
		BindedObject.AddEventHandler(
			ElementId,
			"click",
			OnClosed);

		BindedObject.AddEventHandler(
			DetailsId,
			"click",
			OnDetailsClicked);
	}

	protected override void UnsubscribeEvents()
	{
		base.UnsubscribeEvents();

		BindedObject.RemoveEventHandler(
			ElementId,
			"click",
			OnClosed);

		BindedObject.RemoveEventHandler(
			DetailsId,
			"click",
			OnDetailsClicked);
	}

	public void SetAsRead()
	{
		VectorDetails.State = DealTicketState.Read;
		UpdateView();
	}

	/// <summary>
	/// Only the New and Read states change the markup; any other state leaves the element as it is.
	/// </summary>
	private void UpdateView()
	{
		switch (VectorDetails.State)
		{
			case DealTicketState.New:
				BindedObject.UpdateHtml(ElementId, HtmlAction.Remove, "read");
				break;
			case DealTicketState.Read:
				BindedObject.UpdateHtml(ElementId, HtmlAction.Set, "read");
				break;
		}
	}

	/// <summary>
	/// The item is marked read first. Without a custom action, the ticket's header and description
	/// become the parameters of the opened plugin.
	/// </summary>
	private void OnClosed(string eventName, object elementValue)
	{
		SetAsRead();

		if (VectorDetails.DealTicket.CustomAction != null)
		{
			VectorDetails.DealTicket.CustomAction();
		}
		else
		{
			Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
			{
				Name = "Deal Details",
				Parameters = new PluginParameters("Header", VectorDetails.DealTicket.Header)
					.Add("Description", VectorDetails.DealTicket.Description),
			});
		}
	}

	private void OnDetailsClicked(string eventName, object elementValue)
	{
		// Does nothing when no callback was supplied.
		CustomDetailsAction?.Invoke(VectorDetails, this);
	}

	/// <summary>
	/// Takes the current UI culture's long time pattern and appends the decimal separator and \S
	/// after the seconds. The regex tries ":ss" before ":s", so both forms end up as ":ss". For
	/// example, "HH:mm:ss" with "." gives "HH:mm:ss.\S", and "H:mm:s" with "," gives "H:mm:ss,\S".
	/// A pattern with no ":s" is returned unchanged.
	/// </summary>
	public static string GetDateTimeLongPattern()
	{
		string dateTimeFormat = CultureInfo.CurrentUICulture.DateTimeFormat.LongTimePattern;
		string pattern = CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator + @"\S";
		return System.Text.RegularExpressions.Regex.Replace(dateTimeFormat, @"(:ss|:s)", ":ss" + pattern);
	}
}
