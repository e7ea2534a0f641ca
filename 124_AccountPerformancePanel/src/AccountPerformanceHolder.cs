/*
 * Accumulates trade statistics one trade at a time: running totals, commission, a drawdown figure,
 * streaks, and ratios derived from them. Push takes the trade's net result, or the gross result
 * when net is missing, and updates the total section first. It then routes the trade into the win
 * or loss section by sign and recomputes the ratios from the new section totals. Section holds
 * per-group counts and Property triples of value, extreme and average. Results depend on the order
 * in which trades are pushed, because streaks and drawdown are sequential.
 */
using System;
using TradingPlatform.BusinessLayer;

namespace AccountPerformancePanel;

internal class AccountPerformanceHolder
{
    public double Commission { get; private set; }
    public double ProfitFactor { get; private set; }
    public double RecoveryFactor { get; private set; }
    public double WinLossRatio { get; private set; }
    public Property<double> Drawdown { get; private set; }
    public double Retuns { get; private set; }

    public Section Win => _winSection;
    public Section Loss => _lossSection;
    public Section Total => _totalSection;


    public Asset Asset { get; internal set; }

    private readonly Section _winSection;
    private readonly Section _lossSection;
    private readonly Section _totalSection;

    public AccountPerformanceHolder() 
    {
        Drawdown = new Property<double>();
        _winSection = new Section();
        _lossSection = new Section();
        _totalSection = new Section();
    }

    public void Push(Trade trade)
    {
        // When both net and gross results are missing, the impact is 0, which puts the trade in
        // neither the win nor the loss section.
        double impact = trade.NetPnl?.Value ?? trade.GrossPnl?.Value ?? 0;

        // Computed before the total is updated, so it compares the trade with the prior total. A
        // prior total of 200 and an impact of 50 give 25, and a prior total within 0.01 of zero
        // gives 0.
        Retuns = Calculatepercentage(impact, _totalSection.SumImpact.Value);
        _totalSection.TradesCount++;
        _totalSection.SumImpact.Value += impact;
        _totalSection.SumImpact.Max = Math.Max(_totalSection.SumImpact.Max, impact);
        _totalSection.SumImpact.Avg = _totalSection.SumImpact.Value / _totalSection.TradesCount;

        Commission += trade.Fee?.Value ?? 0;
        // Drawdown is a running sum of results that is clamped to 0 whenever it turns positive.
        // Impacts of +100, -30, -50 and +20 give 0, -30, -80 and -60.
        Drawdown.Value += impact;

        if (Drawdown.Value > 0)
            Drawdown.Value = 0;

        // Max keeps the lowest drawdown reached, which is -80 in that example.
        Drawdown.Max = Math.Min(Drawdown.Max, Drawdown.Value);

        // A trade whose net result equals its fee in size and has no gross result stays out of
        // both the win and loss sections, though it still counts in the total.
        var isZeroResultWithCommissions = trade.NetPnl != null && trade.Fee != null &&
            Math.Abs(Math.Abs(trade.NetPnl.Value) - Math.Abs(trade.Fee.Value)) < double.Epsilon &&
            trade.GrossPnl == null;

        if (impact > 0 && !isZeroResultWithCommissions)
        {
            _winSection.TradesCount++;
            _winSection.SumImpact.Value += impact;
            _winSection.SumImpact.Max = Math.Max(_winSection.SumImpact.Max, impact);
            _winSection.SumImpact.Avg = _winSection.SumImpact.Value / _winSection.TradesCount;            
            _winSection.Probability = (double)_winSection.TradesCount / _totalSection.TradesCount;            
            _winSection.Streak.Value++;
            _winSection.Streak.Max = Math.Max( _winSection.Streak.Max,  _winSection.Streak.Value);
            // A win ends the current loss streak. A trade in neither branch leaves both streaks
            // unchanged.
            _lossSection.Streak.Value = 0;
        }
        else if (impact < 0 && !isZeroResultWithCommissions)
        {
            _lossSection.TradesCount++;
            _lossSection.SumImpact.Value += impact;
            // For losses, Max keeps the most negative single trade.
            _lossSection.SumImpact.Max = Math.Min(_lossSection.SumImpact.Max, impact);
            _lossSection.SumImpact.Avg = _lossSection.SumImpact.Value / _lossSection.TradesCount;
            _lossSection.Probability = (double)_lossSection.TradesCount / _totalSection.TradesCount;
            _lossSection.Streak.Value++;
            _lossSection.Streak.Max = Math.Max(_lossSection.Streak.Max, _lossSection.Streak.Value);
            _winSection.Streak.Value = 0;
        }

        WinLossRatio = _lossSection.TradesCount > 0 ? (double)_winSection.TradesCount / _lossSection.TradesCount : 0;
        // Wins of 300 and losses of -150 give 2. Like WinLossRatio above, it stays 0 while there
        // are no losses.
        ProfitFactor = _lossSection.SumImpact.Value != 0 ? Math.Abs((double)(_winSection.SumImpact.Value / _lossSection.SumImpact.Value)) : 0;        
        // The total divided by the deepest drawdown taken as a positive number. A total of 40 with
        // Drawdown.Max at -80 gives 0.5.
        RecoveryFactor = Drawdown.Max == 0 ? 0 : _totalSection.SumImpact.Value / (-Drawdown.Max);   
    }

    private double Calculatepercentage(double value, double total)
        => Math.Abs(total) < 0.01 ?
        0 :
        Math.Round((value / total) * 100, 2);
}

internal class Section
{
    public int TradesCount { get; set; }
    public Property<double> SumImpact { get; set; }
    public Property<int> Streak { get; private set; }
    public double Probability { get; set; }

    public Section()
    {
        SumImpact = new Property<double>();
        Streak = new Property<int>();
    }
}

/// <summary>
/// Value, extreme and average of one statistic. The caller decides whether Max holds the highest or
/// the lowest value.
/// </summary>
internal class Property<T>
{
    public T Value { get; set; }
    public T Max { get; set; }
    public T Avg { get; set; }
}
