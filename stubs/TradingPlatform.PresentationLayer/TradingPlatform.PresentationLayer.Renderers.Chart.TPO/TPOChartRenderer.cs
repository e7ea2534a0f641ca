// Stand-in for the trading platform's API: the TPO chart's profile renderer: it draws each profile's letters (whole, or
// one column per period when split) and its POC ray, and its commands change the profiles: the state of all of them or
// of the one under the mouse, merging that one with its neighbour (undone in turn), dividing it at the bar under the
// mouse (continuous: its right part runs on to the newest bar), the POC rays, and a reset that makes them anew.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO
{
    public class TPOChartRenderer : ChartBaseRenderer
    {
        private readonly TPOChart chart;
        private readonly Stack<(int Index, TPOChartItem Left, TPOChartItem Right)> merges = new Stack<(int, TPOChartItem, TPOChartItem)>();

        public TPOChartRenderer(TPOChart chart) => this.chart = chart;

        /// <summary>The profiles drawn last, by their start, with the rectangles they were drawn in.</summary>
        public Dictionary<DateTime, TPOChartRendereDisplayedProfile> DisplayedProfiles { get; } = new Dictionary<DateTime, TPOChartRendereDisplayedProfile>();

        private List<TPOChartItem> Profiles => (this.chart.MainCashItemSeries?.CashItem as TPOChartCasheItem)?.Profiles;

        /// <summary>The bar (from the oldest) under the chart's cursor.</summary>
        public int HoveredBarIndex => (int)Math.Floor(this.chart.MainWindow.PointsConverter.GetBarIndexByScreenX(this.chart.CursorPosition.X));

        public TPOChartItem HoveredProfile => this.Profiles?.FirstOrDefault(p => p.LeftIndex <= this.HoveredBarIndex && this.HoveredBarIndex <= p.RightIndex);

        public void SplitAll(TPOChartItemState state) => this.Profiles?.ForEach(p => p.State = state);

        public void ResetAll()
        {
            this.merges.Clear();
            (this.chart.MainCashItemSeries?.CashItem as TPOChartCasheItem)?.ClearState();
            this.chart.RedrawBuffer();
        }

        public void StandardHovered() => this.SetHoveredState(TPOChartItemState.Standard);

        public void SplitHovered() => this.SetHoveredState(TPOChartItemState.Split);

        public void StandardAndSplittedHovered() => this.SetHoveredState(TPOChartItemState.StandardSplit);

        /// <summary>Merges the profile under the mouse with the next one (right) or the previous one.</summary>
        public void Merge(bool right)
        {
            var profiles = this.Profiles;
            var hovered = this.HoveredProfile;
            if (hovered == null)
                return;
            int index = profiles.IndexOf(hovered) - (right ? 0 : 1);
            if (index < 0 || index + 1 >= profiles.Count)
                return;
            var (left, next) = (profiles[index], profiles[index + 1]);
            profiles[index] = this.CashItem.CreateProfile(left.LeftIndex, next.RightIndex);
            profiles.RemoveAt(index + 1);
            this.merges.Push((index, left, next));
            this.chart.RedrawBuffer();
        }

        public void UndoLastMerge()
        {
            if (this.merges.Count == 0 || this.Profiles == null)
                return;
            var (index, left, right) = this.merges.Pop();
            this.Profiles[index] = left;
            this.Profiles.Insert(index + 1, right);
            this.chart.RedrawBuffer();
        }

        /// <summary>Divides the profile under the mouse before the bar under the mouse.</summary>
        public void SplitByBar(bool continuous)
        {
            var profiles = this.Profiles;
            var hovered = this.HoveredProfile;
            int bar = this.HoveredBarIndex;
            if (hovered == null || bar <= hovered.LeftIndex)
                return;
            int index = profiles.IndexOf(hovered);
            int last = continuous ? profiles.Count - 1 : index;
            var right = this.CashItem.CreateProfile(bar, profiles[last].RightIndex);
            profiles.RemoveRange(index, last - index + 1);
            profiles.InsertRange(index, new[] { this.CashItem.CreateProfile(hovered.LeftIndex, bar - 1), right });
            this.chart.RedrawBuffer();
        }

        public void TogglePocRayForAllProfiles()
        {
            var profiles = this.Profiles;
            if (profiles == null)
                return;
            bool show = !profiles.All(p => p.ShowPOCRay);
            profiles.ForEach(p => p.ShowPOCRay = show);
        }

        public void TogglePOCRayForSelectedProfile()
        {
            var hovered = this.HoveredProfile;
            if (hovered != null)
                hovered.ShowPOCRay = !hovered.ShowPOCRay;
        }

        public override void Draw(Graphics gr, ChartWindow window, ChartWindowsContainerBase windowsContainer, object advParams = null)
        {
            this.DisplayedProfiles.Clear();
            var profiles = this.Profiles;
            if (profiles == null || !this.Visible)
                return;
            var settings = this.chart.TPOChartSettings;
            // A bar is a column of letters (042's time scale ticks a split profile's bars a bar's width apart): at least
            // one letter wide, however narrow the panel's initial scale step.
            int letterWidth = (int)Math.Ceiling(gr.MeasureString("W", settings.Font).Width);
            if (window.XScale < letterWidth)
                window.CheckAndSetXScale(letterWidth);
            var converter = window.PointsConverter;
            foreach (var profile in profiles)
            {
                int left = (int)converter.GetScreenX(profile.LeftIndex);
                int right = (int)converter.GetScreenX(profile.RightIndex + 1);
                if (right < window.ClientRectangle.Left || left > window.ClientRectangle.Right)
                    continue;
                int top = (int)converter.GetScreenY(profile.High);
                int bottom = (int)converter.GetScreenY(profile.Low);
                this.DisplayedProfiles[profile.StartTime] = new TPOChartRendereDisplayedProfile(profile, new Rectangle(left, top, right - left, bottom - top));
                foreach (var level in profile.Letters)
                {
                    float y = (float)converter.GetScreenY(level.Key);
                    var brush = settings.ShowValueArea && (level.Key > profile.ValueAreaHigh || level.Key < profile.ValueAreaLow)
                        ? settings.OutOfValueAreaCustomTextColor : settings.SingleProfileTextColor;
                    if (profile.State == TPOChartItemState.Standard)
                        gr.DrawString(level.Value, settings.Font, level.Key == profile.POCLevel ? settings.POCColor : brush, left, y);
                    else
                        for (int i = 0; i < level.Value.Length; i++)
                            gr.DrawString(level.Value[i].ToString(), settings.Font, brush, (float)converter.GetScreenX(profile.LeftIndex + TPOChartItem.PeriodOf(level.Value[i])), y);
                }
                if (profile.ShowPOCRay)
                    gr.DrawLine(new Pen(settings.POCColor.Color), left, (float)converter.GetScreenY(profile.POCLevel), window.ClientRectangle.Right, (float)converter.GetScreenY(profile.POCLevel));
            }
        }

        private TPOChartCasheItem CashItem => (TPOChartCasheItem)this.chart.MainCashItemSeries.CashItem;

        private void SetHoveredState(TPOChartItemState state)
        {
            var hovered = this.HoveredProfile;
            if (hovered != null)
                hovered.State = state;
        }
    }
}
