// Stand-in for the trading platform's API: the chart command that shows or hides one kind of the time scale's separators
// (minute, hour, day, week, month or year), checked while they are shown.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General
{
    public partial class ShowTimeSeparatorChartCommand : IChartCommand, ICheckable
    {
        private readonly Chart chart;
        private readonly DateSeparatorType separatorType;

        public ShowTimeSeparatorChartCommand(Chart chart, DateSeparatorType separatorType)
        {
            this.chart = chart;
            this.separatorType = separatorType;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => this.separatorType.ToString();

        public bool IsActive => this.Shown;

        public void Execute()
        {
            this.Shown = !this.Shown;
            this.chart.RedrawBuffer();
        }

        private bool Shown
        {
            get
            {
                var settings = this.chart.timeScaleRendererSettings;
                return this.separatorType switch
                {
                    DateSeparatorType.Minute => settings.MinuteSeparatorsVisibility,
                    DateSeparatorType.Hour => settings.HourSeparatorsVisibility,
                    DateSeparatorType.Day => settings.DaySeparatorsVisibility,
                    DateSeparatorType.Week => settings.WeekSeparatorsVisibility,
                    DateSeparatorType.Month => settings.MonthSeparatorsVisibility,
                    DateSeparatorType.Year => settings.YearSeparatorsVisibility,
                    _ => false,
                };
            }
            set
            {
                var settings = this.chart.timeScaleRendererSettings;
                switch (this.separatorType)
                {
                    case DateSeparatorType.Minute: settings.MinuteSeparatorsVisibility = value; break;
                    case DateSeparatorType.Hour: settings.HourSeparatorsVisibility = value; break;
                    case DateSeparatorType.Day: settings.DaySeparatorsVisibility = value; break;
                    case DateSeparatorType.Week: settings.WeekSeparatorsVisibility = value; break;
                    case DateSeparatorType.Month: settings.MonthSeparatorsVisibility = value; break;
                    case DateSeparatorType.Year: settings.YearSeparatorsVisibility = value; break;
                }
            }
        }
    }
}
