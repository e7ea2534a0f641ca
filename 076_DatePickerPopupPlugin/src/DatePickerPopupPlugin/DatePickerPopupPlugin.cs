using System;
using System.Drawing;
using System.Globalization;
using Resources;
using TradingPlatform.PresentationLayer.Plugins;

/// <summary>
/// DatePicker plugin with HTML popup.
/// </summary>
namespace DatePickerPopupPlugin
{
   //NOTE: Class must be SEALED!
   public sealed class DatePickerPopupPlugin : Plugin
   {
      
      #region Parameters
      private const string htmlControlName = "datepicker";
      private const string selectedDateJsParameter = "selectedDate";

      private PluginParameters plugInParameters;
      public override Size DefaultSize => new Size(200, 250);
      #endregion Parameters

      
      #region Infrastructure
      public static PluginInfo GetInfo()
      {
         return new PluginInfo()
                    {
                       Name = StringTable.PluginName(),
                       WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                                              {
                                                 CachingBehavior = CachingBehavior.AllowMultipleInstances,
                                                 PluginType = PluginType.Indicator,
                                                 WindowBehavior = NativeWindowBehavior.Popup,
                                                 AllowsTransparency = true,
                                                 ResizeMode = NativeResizeMode.NoResize,
                                                 WindowDefaultPositionType = NativeWindowDefaultPositionType.CenterParent

                                              }
                    };

      }

      /// <summary>
      /// Call when created for populate data
      /// </summary>
      /// <param name="args"></param>
      public override void Populate(PluginParameters args = null)
      {
         // Without arguments nothing is rendered, no handler is registered and plugInParameters
         // stays null.
         if (args == null)
            return;

         plugInParameters = args;
         // Falls back to the current local time when no DateTime was passed under the
         // selected-date key.
         DateTime selectedDate = DateTime.Now;
         if (args.GetParam(StringTable.SelectedDateParameter()) is DateTime selectedDateParam)
            selectedDate = selectedDateParam;

         // Builds a script that sets the calendar's initial date, formatted with the table's date
         // format.
         string content = $"{StringTable.ScriptPrefix()}{StringTable.ControlName()}{StringTable.SetDateScript()}{selectedDate.ToString(StringTable.DateFormat())}{StringTable.ScriptSuffix()}";

         Window.Browser.UpdateHtml(StringTable.RootElement(), HtmlAction.Add, content);

         // If start date is defined.
         if (plugInParameters.GetParam(StringTable.StartDateParameter()) is DateTime startDate && startDate != default)
         {
            // A start date equal to default(DateTime) counts as absent, so no lower bound is set.
            Window.Browser.UpdateHtml(StringTable.RootElement(), HtmlAction.Add, $"{StringTable.ScriptPrefix()}{StringTable.ControlName()}{StringTable.MinDateScript()}{startDate.ToString(StringTable.DateFormat())}{StringTable.ScriptSuffix()}");
         }
         // If end date is defined.
         if (plugInParameters.GetParam(StringTable.EndDateParameter()) is DateTime endDate && endDate != default)
         {
            // Same rule for the end date: default(DateTime) means no upper bound.
            Window.Browser.UpdateHtml(StringTable.RootElement(), HtmlAction.Add, $"{StringTable.ScriptPrefix()}{StringTable.ControlName()}{StringTable.MaxDateScript()}{endDate.ToString(StringTable.DateFormat())}{StringTable.ScriptSuffix()}");
         }

         base.Populate(args);

         // The select handler is registered only here, after the HTML updates and base.Populate.
         // Dispose removes it with the same name, token and delegate.
         Window.Browser.AddEventHandler(
            StringTable.SelectEventName(), // Event called by datepicker control when a date is selected.
            StringTable.SelectEventToken(), // Token used to calculate JavaScript function call.
            OnSelect, // Event handler (defined below).
            true, // Is transparent.
            StringTable.TargetTypeName()); // Target type name.

      }

      /// <summary>
      /// Runs when the calendar reports a selection. data1 is not used; data2 is expected to be the
      /// date as text.
      /// </summary>
      private void OnSelect(string data1, object data2)
      {
         // Text that is not a string or does not match the exact format under the invariant
         // culture is ignored, and the popup stays open so the user can pick again.
         if (!DateTime.TryParseExact(data2 as string, StringTable.SelectedDateFormat(), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime value))
         {
            return;
         }

         // The null-conditional covers Populate having returned early on null args, which leaves
         // plugInParameters unset. A missing callback, or one not typed as Action<DateTime>, is
         // skipped silently.
         if (plugInParameters?.GetParam(StringTable.DateSetterParameter()) is Action<DateTime> setDate)
         {
            // Pass to callback method
            setDate.Invoke(value);
         }

         // Closes after any successfully parsed selection, whether or not a callback received the
         // date.
         Window.Close();
      }

      /// <summary>
      /// Call when destroying instance for cancel all subscribes.
      /// </summary>
      public override void Dispose()
      {
         // Must use the same event name, token and handler as the registration in Populate, or the
         // subscription is not removed.
         Window.Browser.RemoveEventHandler(
            StringTable.SelectEventName(), // Event called by datepicker control when a date is selected.
            StringTable.SelectEventToken(), // Token used to calculate JavaScript function call.
            OnSelect); // Event handler (defined below).

         base.Dispose();
      }
      #endregion Infrastructure
   }
}
