/*
 * Saves the panel's chart as a PNG file, then shows a message box naming the file and its full
 * folder path. The folder name comes from loc.key and is created if missing. The file name is
 * built from the chart time at the window's right edge.
 */
using System;
using System.IO;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;

namespace ChartPanel
{
    public class MakeScreenshotHotkey : HotkeyV2
    {
        public override bool Execute(NativeKey key, NativeModifierKeys modifierKeys)
        {
            string path = TradingPlatform.BusinessLayer.loc.key(a.bj.쑻쒑());
            // CreateDirectory does nothing when the folder already exists, so repeated presses
            // keep working.
            Directory.CreateDirectory(path);
            // The result of TimeFromPixels is taken as DateTime ticks. ReplaceAny is handed an
            // empty string together with '/', '\\' and ':', characters that Windows does not allow
            // in file names.
            string text = new DateTime(Panel.chart.TimeFromPixels(Panel.HWindow.Right)).ToDefaultString(false).ReplaceAny("", '/', '\\', ':') + ".png";
            string filename = Path.Combine(path, text);
            Application.Instance.SendCommand(new ApplicationCommandSaveChartImage
            {
                ChartHandle = Panel.chart.ControlHandle,
                Filename = filename
            });
            UiMessageBox uiMessageBox = new UiMessageBox(TradingPlatform.BusinessLayer.loc.key(a.bj.쓀쓶()));
            uiMessageBox.Title = TradingPlatform.BusinessLayer.loc.key(a.bj.쓀쓚());
            uiMessageBox.Information = string.Format(TradingPlatform.BusinessLayer.loc.key(a.bj.쑻쒓()), text, Path.GetFullPath(path));
            uiMessageBox.AddButton(a.bj.OK, a.bj.쓀쑿(), MessageBoxResult.OK);
            uiMessageBox.AddButton(TradingPlatform.BusinessLayer.loc.key(a.bj.쑻쓀()), TradingPlatform.BusinessLayer.loc.key(a.bj.쑸), MessageBoxResult.OK);
            uiMessageBox.Show();
            uiMessageBox.Result = MessageBoxResult.OK;
            return true;
        }

        public string RelativePath { get; set; }

        public MakeScreenshotHotkey(HotkeyInformation information, string path)
        : base(information)
        {
            RelativePath = path;
        }

        /// <summary>
        /// Used by the panel's hotkey list. Builds the hotkey with NativeKey.None, no modifiers and
        /// the name a.bj.쓀쓤(), and stores a parent-folder Screenshots path in RelativePath.
        /// </summary>
        public static MakeScreenshotHotkey Create()
        {
            HotkeyInformation information = new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, TradingPlatform.BusinessLayer.loc.key(a.bj.쓀쓤()), a.bj.쓀쓤());
            return new MakeScreenshotHotkey(information, "..\\Screenshots");
        }
    }
}
