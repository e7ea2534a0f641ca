/*
 * Defines the option analytics enums for chart metric, panel mode, put/call filter and paper or
 * real positions, plus the data contract that exposes all series, the selected subset and a
 * strikes count.
 */
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.Business
{
    public enum OptionAnalyticsChartType { PL, Delta, Gamma, Theta, Vega, Rho }
    public enum OptionAnalyticsMode { Desk, Analyzer, DeskAnalyzer, DeskAnalyzerVolatilitySmile }
    public enum OptionAnalyticsPutCallMode { CallPut, Call, Put, OTM }
    public enum OptionAnalyticsPositionType { Paper, Real }
    public enum WhatIfType { VolatilityChange, TimeChange, PriceChange = VolatilityChange, Price = VolatilityChange }

    public interface IOptionAnalyticsData
    {
        IList<OptionSerie> Series { get; set; }
        List<OptionSerie> SelectedSeries { get; set; }
        int StrikesCount { get; set; }
    }
}
