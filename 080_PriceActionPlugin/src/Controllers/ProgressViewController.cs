/*
 * Drives an HTML progress bar. A percentage of CurrentValue over MaxValue is pushed both as the
 * active line's width and as the percent text. A class on the percent element switches once
 * progress passes half.
 */
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Plugins;

namespace PriceActionPlugin.Controllers
{
    internal class ProgressViewController : ViewController
    {
        public int MaxValue
        {
            get => maxValue;
            set
            {
                maxValue=value;
            }
        }
        /// <summary>
        /// The guard tests the stored value, not the new one, so sets are accepted until a value at
        /// or above MaxValue has been stored. After Reset MaxValue is 0, so nothing is accepted
        /// until MaxValue is raised. Example: 30 of 120 gives 25 percent.
        /// </summary>
        public int CurrentValue
        {
            get { return currentValue; }
            set
            {
                if(currentValue < MaxValue)
                {
                    currentValue = value;
                    CurrentPercent = (int)((decimal)currentValue / (decimal)MaxValue*100);
                }
            }
        }
        int maxValue;
        int currentValue;
        const string WidthStyle = "width";
        const string RightStyle = "right";
        const string LeftStyle = "left";
        const string ValueStyle = "value";
        const string TextStyle = "text";

        int currentPercent;
        const string PercentSign = "%";
        /// <summary>
        /// Each set sends two updates: a width style such as width:25% on the active line and text
        /// such as 25% on the percent element. Above 50 it switches to High mode, and only Reset
        /// brings it back to Normal.
        /// </summary>
        public int CurrentPercent
        {
            get { return currentPercent; }
            private set
            {
                currentPercent=value;
                BindedObject.UpdateHtml(ElementId + "_active_line", HtmlAction.setStyle, $"{WidthStyle}:{value}{PercentSign}");
                BindedObject.UpdateHtml(ElementId + "_percent", HtmlAction.innerHTML,$"{value}{PercentSign}");
                if(value > 50)
                    Mode(PercentMode.High);
            }
        }
        enum PercentMode
        {
            High,
            Normal
        }
        PercentMode mode = PercentMode.Normal;

        public void Reset()
        {
            MaxValue = 0;
            currentValue = 0;
            CurrentPercent = 0;
            // Forcing High first makes Mode(Normal) get past its early return and rewrite the
            // classes even when mode was already Normal.
            mode = PercentMode.High;
            Mode(PercentMode.Normal);
        }
        /// <summary>
        /// Skips the HTML update when the mode is unchanged; otherwise it sets one class and
        /// removes the other, so only one of the two remains.
        /// </summary>
        void Mode(PercentMode value)
        {
            if (mode == value)
                return;
            if(value==PercentMode.Normal)
            {
                BindedObject.UpdateHtml(ElementId + "_percent", HtmlAction.setClass, b.m.쒎());
                BindedObject.UpdateHtml(ElementId + "_percent", HtmlAction.removeClass, b.m.쓔());
            }
            else
            {
                BindedObject.UpdateHtml(ElementId + "_percent", HtmlAction.setClass, b.m.쓔());
                BindedObject.UpdateHtml(ElementId + "_percent", HtmlAction.removeClass, b.m.쒎());
            }
            mode = value;
        }
        public ProgressViewController(IHtmlBindable bindedObject, string elementId) : base(bindedObject, elementId)
        {
            Reset();
        }
    }
}
