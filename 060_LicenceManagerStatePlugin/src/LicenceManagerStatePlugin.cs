/*
 * Shows a fixed-size window describing the licence connection state, and lets the user close it or
 * retry after an error. Initialize builds the login button controller on the window's browser, so
 * it must run before Populate or Dispose touch that button. Each Populate call reads the licence
 * state and fills the title, the description and the button's text and visibility. A click reads
 * the state again, so the action follows the current state rather than the one shown. Every
 * displayed string and element id comes from TextTable, which decodes its strings from a byte
 * table on first request and caches them.
 */
using System;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils.Sounds;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using PluginText;

namespace LicenceManagerStatePlugin
{
    /// <summary>
    /// A platform plugin whose content depends entirely on the current licence connection state.
    /// </summary>
    public sealed class LicenceManagerStatePlugin : Plugin
    {
        private const string _titleTemplate = "title";
        private const string _mainTemplate = "description";
        private const string _buttonTemplate = "login";

        /// <summary>
        /// Wraps the browser element named by LoginButtonId. It is created in Initialize and
        /// disposed in Dispose.
        /// </summary>
        private ButtonViewController _loginButton;

        public static PluginInfo GetInfo()
        {
            // Turns settings off and asks the host for a centred, non-resizable window with a
            // header that is never cached.
            return new PluginInfo
            {
                Name = TextTable.PluginName(),
                Title = TextTable.PluginTitle(),
                AllowSettings = false,

                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    CachingBehavior = CachingBehavior.NeverCache,
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.Center,
                    ResizeMode = NativeResizeMode.NoResize,
                    HeaderVisible = true
                }
            };
        }

        public override Size DefaultSize => new Size(486, 495);

        /// <summary>
        /// The base setup runs first because the button controller needs Window.Browser. The click
        /// handler is attached once here, not in Populate, so repeated Populate calls do not add
        /// duplicate handlers.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            _loginButton = new ButtonViewController(Window.Browser, TextTable.LoginButtonId());
            _loginButton.Initialize();
            _loginButton.Click += OnLoginButtonClick;
        }

        /// <summary>
        /// Each call fully recomputes the view. Any licence state the switch does not list leaves
        /// the title, description and button text empty, while the button stays visible because
        /// displayBtn starts as true.
        /// </summary>
        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);
            // The default alert plays on every Populate, not only on the first one.
            Application.Instance.SendCommand(new ApplicationCommandPlaySound { SoundName = Sound.DefaultAlert });
            var titleText = string.Empty;
            var descriptionText = string.Empty;
            var loginBtnText = string.Empty;
            var displayBtn = true;
            var applicationName = Core.Instance.BrandingInformation.ApplicationName;

            switch (Core.Instance.Licences.State)
            {
                case ConnectionState.Connecting:
                    // Titles are built from three parts: a state prefix, the branding application
                    // name and a suffix. For example, the Connecting case uses ConnectingTitle,
                    // then the application name, then PendingTitleSuffix.
                    titleText = TextTable.ConnectingTitle() + applicationName + TextTable.PendingTitleSuffix();
                    descriptionText = TextTable.PendingDescription();
                    // Connecting and Verifying hide the button, so there is nothing to click while
                    // the connection is pending.
                    displayBtn = false;
                    break;
                case ConnectionState.Verifying:
                    titleText = TextTable.VerifyingTitle() + applicationName + TextTable.PendingTitleSuffix();
                    descriptionText = TextTable.PendingDescription();
                    displayBtn = false;
                    break;
                case ConnectionState.Disconnected:
                    titleText = TextTable.DisconnectedTitle() + applicationName + TextTable.StoppedTitleSuffix();
                    descriptionText = TextTable.DisconnectedDescription(); 
                    loginBtnText = TextTable.DisconnectedButtonText();
                    displayBtn = true;
                    break;
                case ConnectionState.Error:
                    titleText = TextTable.ErrorTitle() + applicationName + TextTable.StoppedTitleSuffix();

                    // The licence service's own error text is preferred. The generic description
                    // is used only when that text is null or empty.
                    if (!string.IsNullOrEmpty(Core.Instance.Licences.LastErrorText))
                    {
                        descriptionText = Core.Instance.Licences.LastErrorText;
                    }
                    else
                    {
                        descriptionText = TextTable.DefaultErrorDescription();
                    }
                    loginBtnText = TextTable.ErrorButtonText();
                    displayBtn = true;
                    break;
            }

            // Title and description are written into the page by element id. Text and visibility
            // are set on the controller before Populate pushes them to the page.
            Window.Browser.UpdateHtml(TextTable.TitleElementId(), HtmlAction.SetValue, titleText);
            Window.Browser.UpdateHtml(TextTable.DescriptionElementId(), HtmlAction.SetValue, descriptionText);
            _loginButton.Text = loginBtnText;
            _loginButton.Visible = displayBtn;
            _loginButton.Populate();
        }

        /// <summary>
        /// The button controller is disposed before the base plugin.
        /// </summary>
        public override void Dispose()
        {
            _loginButton.Dispose();
            base.Dispose();
        }

        private void OnLoginButtonClick(object sender, EventArgs e)
        {
            // Disconnected only closes the window. Error starts ConnectToAuthServer on a
            // thread-pool task and closes the window without waiting for it. In any other state
            // the click does nothing.
            switch (Core.Instance.Licences.State)
            {
                case ConnectionState.Disconnected:
                    Window.Close();
                    break;
                case ConnectionState.Error:
                    System.Threading.Tasks.Task.Factory.StartNew(() => Core.Instance.Licences.ConnectToAuthServer());
                    Window.Close();
                    break;
            }
        }
    }
}
namespace PluginText 
{
	using System;
	using System.Runtime.InteropServices;
	using System.Text;

	[StructLayout(LayoutKind.Auto, CharSet= CharSet.Auto)]
	internal class TextTable
	{
		internal static byte[] EncodedData;
		internal static string[] Cache;

		/// <summary>
		/// Reads length bytes starting at offset as UTF-8 and stores the result in slot index, so
		/// later calls return the cached string. The slots are laid out back to back: each offset
		/// equals the previous offset plus its length.
		/// </summary>
		private static string Decode(int index, int offset, int length)
		{
			string str = Encoding.UTF8.GetString(EncodedData, offset, length);
			Cache[index] = str;
			return str;
		}

		public static string PluginName()
		{
			return Cache[0] ?? Decode(0, 0, 25);
		}

		public static string PluginTitle()
		{
			// Slot 1 covers the 16 bytes at offsets 25 through 40. The next slot, LoginButtonId,
			// starts right after them at 41.
			return Cache[1] ?? Decode(1, 25, 16);
		}

		public static string LoginButtonId()
		{
			return Cache[2] ?? Decode(2, 41, 5);
		}

		public static string ConnectingTitle()
		{
			return Cache[3] ?? Decode(3, 46, 30);
		}

		public static string PendingTitleSuffix()
		{
			return Cache[4] ?? Decode(4, 76, 11);
		}

		public static string PendingDescription()
		{
			return Cache[5] ?? Decode(5, 87, 23);
		}

		public static string VerifyingTitle()
		{
			return Cache[6] ?? Decode(6, 110, 36);
		}

		public static string DisconnectedTitle()
		{
			return Cache[7] ?? Decode(7, 146, 27);
		}

		public static string StoppedTitleSuffix()
		{
			return Cache[8] ?? Decode(8, 173, 8);
		}

		public static string DisconnectedDescription()
		{
			return Cache[9] ?? Decode(9, 181, 60);
		}

		public static string DisconnectedButtonText()
		{
			return Cache[10] ?? Decode(10, 241, 5);
		}

		public static string ErrorTitle()
		{
			return Cache[11] ?? Decode(11, 246, 31);
		}

		public static string DefaultErrorDescription()
		{
			return Cache[12] ?? Decode(12, 277, 39);
		}

		public static string ErrorButtonText()
		{
			return Cache[13] ?? Decode(13, 316, 5);
		}

		public static string TitleElementId()
		{
			return Cache[14] ?? Decode(14, 321, 5);
		}

		public static string DescriptionElementId()
		{
			return Cache[15] ?? Decode(15, 326, 11);
		}

		/// <summary>
		/// The static constructor runs before the first member access. Cache therefore exists, and
		/// EncodedData is already transformed, before any Decode call.
		/// </summary>
		static TextTable()
		{
			Cache = new string[16];
			EncodedData = new byte[] {230, 194, 203, 204, 192, 204, 201, 224, 195, 205, 193, 198, 195, 213, 247, 209, 219, 207, 221, 233, 210, 202, 219, 212, 220, 255, 217, 210, 211, 217, 199, 208, 249, 171, 229, 232, 224, 238, 235, 232, 240, 239, 239, 230, 239, 233, 211, 224, 186, 250, 234, 252, 190, 243, 243, 250, 245, 250, 254, 246, 182, 238, 251, 224, 214, 169, 186, 215, 154, 128, 204, 148, 141, 150, 146, 193, 198, 134, 135, 134, 149, 142, 150, 141, 208, 209, 210, 173, 158, 150, 145, 130, 147, 215, 131, 148, 163, 191, 232, 175, 161, 189, 236, 172, 226, 180, 168, 168, 170, 162, 147, 160, 250, 186, 170, 188, 254, 179, 179, 186, 181, 186, 190, 182, 246, 184, 161, 161, 10, 82, 71, 92, 18, 109, 126, 19, 68, 81, 79, 76, 6, 94, 75, 80, 72, 27, 97, 86, 75, 31, 93, 79, 87, 19, 92, 94, 81, 80, 81, 81, 42, 98, 102, 125, 97, 51, 78, 95, 60, 119, 104, 100, 38, 39, 101, 102, 121, 116, 109, 119, 106, 81, 115, 106, 50, 106, 127, 100, 54, 116, 117, 123, 74, 10, 11, 10, 11, 28, 31, 77, 3, 15, 12, 65, 0, 2, 5, 17, 15, 9, 29, 10, 66, 61, 46, 67, 2, 1, 31, 7, 31, 19, 17, 17, 106, 41, 49, 105, 55, 32, 57, 63, 98, 47, 41, 34, 35, 41, 55, 32, 116, 24, 52, 54, 45, 58, 5, 50, 39, 115, 49, 35, 51, 119, 56, 58, 205, 204, 205, 205, 142, 192, 217, 217, 130, 197, 210, 206, 203, 155, 230, 247, 132, 207, 208, 220, 158, 236, 211, 208, 215, 147, 214, 212, 215, 195, 193, 199, 239, 248, 168, 228, 239, 246, 172, 227, 237, 247, 160, 227, 227, 167, 229, 243, 251, 242, 244, 248, 252, 243, 249, 189, 252, 252, 231, 191, 218, 248, 243, 252, 132, 159, 129, 157, 130, 138, 136, 136, 145, 128, 146, 136, 150, 147, 141, 138, 148};
			for (int i = 0; (i < (int)EncodedData.Length); i++)
			{
				// Each byte is XORed with its own position and with 170. Past position 255, the
				// cast back to byte keeps only the low eight bits. For example, position 300 acts
				// as 44.
				EncodedData[i] = (byte)((EncodedData[i] ^ i) ^ 170);
			}
		}
	}
}
