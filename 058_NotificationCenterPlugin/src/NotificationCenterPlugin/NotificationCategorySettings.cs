/*
 * Holds one notification category's options and exposes them to the platform's settings UI through
 * ICustomizable. The options cover the accent color, the pop-up on/off flag with its text and
 * background colors, the sound file, the Telegram and email flags, and whether the category shows
 * in the Notification Center. The Settings getter builds new setting items from the current fields
 * on every call. The setter writes edited items back into the fields by name, so a get, edit, set
 * cycle round-trips the values.
 */
namespace NotificationCenterPlugin;

using System.Collections.Generic;
using System.Drawing;

using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

internal class NotificationCategorySettings : ICustomizable
{
	/// <summary>
	/// Setting-item names that the Settings getter and setter both match on; changing one string on
	/// only one side stops that value from round-tripping.
	/// </summary>
	internal const string AccentColorN = "Accent color";
	/// <summary>
	/// Used only as the label of the pop-up colors item; the pop-up flag itself travels as that
	/// item's check box, under PopupColorsN.
	/// </summary>
	private const string ShowPopupN = "Show pop-up";
	internal const string ShowInNotificationCenterN = "Show in Notification Center";
	internal const string PopupColorsN = "Pop-up colors";
	internal const string SendToTelegramN = "Send to telegram";
	internal const string SendToEmailN = "Send to email";
	internal const string SoundFileN = "Sound file";

	private Color accentColor;
	private bool showInNotificationCenter;
	private bool showPopup;
	private Color popupTextColor;
	private Color popupBackColor;
	private bool sendToTelegram;
	private bool sendToEmail;
	private bool playSound;
	private string soundPath;

	/// <summary>
	/// Reads always return the shared view name; assigned values are discarded.
	/// </summary>
	public virtual string Name
	{
		get => NotificationCenterConstants.vectorDetailsViewName;
		set
		{
		}
	}

	public Color AccentColor
	{
		get => accentColor;
		set => accentColor = value;
	}

	public bool ShowInNotificationCenter
	{
		get => showInNotificationCenter;
		set => showInNotificationCenter = value;
	}

	public bool ShowPopup
	{
		get => showPopup;
		set => showPopup = value;
	}

	public Color PopupTextColor
	{
		get => popupTextColor;
		set => popupTextColor = value;
	}

	public Color PopupBackColor
	{
		get => popupBackColor;
		set => popupBackColor = value;
	}

	public bool SendToTelegram
	{
		get => sendToTelegram;
		set => sendToTelegram = value;
	}

	public bool SendToEmail
	{
		get => sendToEmail;
		set => sendToEmail = value;
	}

	public bool PlaySound
	{
		get => playSound;
		set => playSound = value;
	}

	public string SoundPath
	{
		get => soundPath;
		set => soundPath = value;
	}

	public virtual IList<SettingItem> Settings
	{
		get
		{
			// One relation object shared by every dependent item, tying each one's visibility to
			// the ShowInNotificationCenterN switch being true.
			var visibilityRelation = new SettingItemRelationVisibility(ShowInNotificationCenterN, true);
			return new List<SettingItem>
			{
				new SettingItemBooleanSwitcher(ShowInNotificationCenterN, ShowInNotificationCenter, 29) { Text = loc._(ShowInNotificationCenterN) },
				new SettingItemColor(AccentColorN, AccentColor, 30) { Relation = visibilityRelation },
				new SettingItemPairColor(PopupColorsN, new PairColor(PopupTextColor, PopupBackColor, loc._("Text"), loc._("Background")), 40) { WithCheckBox = true, Checked = ShowPopup, Text = ShowPopupN, Relation = visibilityRelation },
				new SettingItemFile(SoundFileN, SoundPath, "Sound files (*.wav)|*.wav", 45) { Checked = PlaySound, WithCheckBox = true, Text = SoundFileN, DefaultFolder = FilesHelper.SoundsFolder, SortIndex = 50, Relation = visibilityRelation },
				new SettingItemBoolean(SendToTelegramN, SendToTelegram, 60) { Relation = visibilityRelation },
				new SettingItemBoolean(SendToEmailN, SendToEmail, 70) { Relation = visibilityRelation },
			};
		}
		// Items are matched by name; unknown names are skipped, and items that are absent leave
		// their fields as they were. The direct casts expect the value types the getter produced
		// (Color, bool) and throw on anything else.
		set
		{
			foreach (SettingItem setting in value)
			{
				switch (setting.Name)
				{
						case AccentColorN:
							AccentColor = (Color)setting.Value;
							break;
						case PopupColorsN:
							// The pair holds text color as Color1 and background as Color2, the
							// order the getter built it in; a value that is not a PairColor leaves
							// both colors unchanged.
							if (setting.Value is PairColor popupColors)
							{
								PopupTextColor = popupColors.Color1;
								PopupBackColor = popupColors.Color2;
							}

							if (setting is SettingItemPairColor pairColorSetting)
							{
								ShowPopup = pairColorSetting.Checked;
							}

							break;
						case SoundFileN:
							// Path and check state both come from the file item; an item of
							// another type under this name leaves the sound settings unchanged.
							if (setting is SettingItemFile file)
							{
								SoundPath = (string)file.Value;
								PlaySound = file.Checked;
							}

							break;
						case SendToTelegramN:
							SendToTelegram = (bool)setting.Value;
							break;
						case SendToEmailN:
							SendToEmail = (bool)setting.Value;
							break;
						case ShowInNotificationCenterN:
							ShowInNotificationCenter = (bool)setting.Value;
							break;
				}
			}
		}
	}

	/// <summary>
	/// Defaults are pop-ups and Notification Center display on, a gray accent, and black text on a
	/// gray pop-up. Telegram, email and sound stay false, and SoundPath stays null.
	/// </summary>
	public NotificationCategorySettings()
	{
		ShowPopup = true;
		ShowInNotificationCenter = true;
		AccentColor = Color.Gray;
		PopupTextColor = Color.Black;
		PopupBackColor = Color.Gray;
	}

	/// <summary>
	/// Copies the accent color, the pop-up flag and colors, and the Telegram and email flags from
	/// copyFrom. The remaining fields get their type defaults, not the values the parameterless
	/// constructor sets.
	/// </summary>
	public NotificationCategorySettings(NotificationCategorySettings copyFrom)
	{
		AccentColor = copyFrom.AccentColor;
		ShowPopup = copyFrom.ShowPopup;
		PopupTextColor = copyFrom.PopupTextColor;
		PopupBackColor = copyFrom.PopupBackColor;
		SendToTelegram = copyFrom.SendToTelegram;
		SendToEmail = copyFrom.SendToEmail;
	}
}
