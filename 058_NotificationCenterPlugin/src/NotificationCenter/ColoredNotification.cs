/*
 * Notification variant that carries a background colour and a text colour.
 */
using System.Drawing;

namespace NotificationCenter
{
	internal sealed class ColoredNotification : Notification
	{
		public Color BackgroundColour { get; init; }

		public Color TextColour { get; init; }
	}
}
