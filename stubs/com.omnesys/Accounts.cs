// Stand-in for the broker's R|API: accounts, their risk settings, and profit and loss.
using System.Collections.Generic;

namespace com.omnesys.rapi
{
    // A value that the server may leave unset (Use is false then).
    public class DoubleData
    {
        public bool Use { get; set; }
        public double Value { get; set; }

        public DoubleData() { }
        public DoubleData(double value) { this.Use = true; this.Value = value; }
    }

    public class LongData
    {
        public bool Use { get; set; }
        public long Value { get; set; }

        public LongData() { }
        public LongData(long value) { this.Use = true; this.Value = value; }
    }

    public class RmsInfo
    {
        public string Status { get; set; }
        public string Currency { get; set; }
        public string Algorithm { get; set; }
        public string AutoLiquidate { get; set; }
        public string AutoLiquidateCriteria { get; set; }
        public double AutoLiquidateMaxMinAccountBalance { get; set; } = double.NaN;
        public double AutoLiquidateThreshold { get; set; } = double.NaN;
        public long BuyLimit { get; set; }
        public long SellLimit { get; set; }
        public double LossLimit { get; set; } = double.NaN;
        public long MaxOrderQty { get; set; }
        public double MinAccountBalance { get; set; } = double.NaN;
        public double MinMarginBalance { get; set; } = double.NaN;
        public double DefaultCommission { get; set; } = double.NaN;
        public string DisableOnAutoLiquidate { get; set; }
    }

    public class AutoLiquidateInfo
    {
        public AccountInfo Account { get; set; }
        public DoubleData AutoLiquidateThresholdCurrentValue { get; set; } = new DoubleData();
    }

    public class AccountInfo
    {
        public string FcmId { get; set; }
        public string IbId { get; set; }
        public string AccountId { get; set; }
        public string AccountName { get; set; }
        public RmsInfo RmsInfo { get; set; } = new RmsInfo();
        public AutoLiquidateInfo AutoLiquidateInfo { get; set; } = new AutoLiquidateInfo();
    }

    public class AccountListInfo : ReplyInfo
    {
        public List<AccountInfo> Accounts { get; set; } = new List<AccountInfo>();
    }

    public class AccountUpdateInfo
    {
        public AccountInfo Account { get; set; }
        public string Action { get; set; }
    }

    public class ProductRmsInfo
    {
        public string ProductCode { get; set; }
        public double CommissionFillRate { get; set; } = double.NaN;
        public double LossLimit { get; set; } = double.NaN;
        public long MaxOrderQty { get; set; }
        public bool MaxOrderQtyFlag { get; set; }
        public long BuyLimit { get; set; }
        public bool BuyLimitFlag { get; set; }
        public double BuyLongMarginRate { get; set; } = double.NaN;
        public long SellLimit { get; set; }
        public bool SellLimitFlag { get; set; }
        public double SellShortMarginRate { get; set; } = double.NaN;
    }

    public class ProductRmsListInfo : ReplyInfo
    {
        public AccountInfo Account { get; set; }
        public List<ProductRmsInfo> ProductRmsList { get; set; } = new List<ProductRmsInfo>();
    }

    public class PnlInfo
    {
        public AccountInfo Account { get; set; }
        public string Exchange { get; set; }
        public string Symbol { get; set; }
        public int Ssboe { get; set; }
        public int Usecs { get; set; }
        public DoubleData AccountBalance { get; set; } = new DoubleData();
        public DoubleData AvailableBuyingPower { get; set; } = new DoubleData();
        public DoubleData AvgOpenFillPrice { get; set; } = new DoubleData();
        public DoubleData CashOnHand { get; set; } = new DoubleData();
        public DoubleData ClosedPnl { get; set; } = new DoubleData();
        public DoubleData MarginBalance { get; set; } = new DoubleData();
        public DoubleData OpenPnl { get; set; } = new DoubleData();
        public LongData Position { get; set; } = new LongData();
        public DoubleData ReservedBuyingPower { get; set; } = new DoubleData();
        public DoubleData ReservedMargin { get; set; } = new DoubleData();
        public DoubleData UsedBuyingPower { get; set; } = new DoubleData();
    }

    public class PnlReplayInfo : ReplyInfo
    {
        public AccountInfo Account { get; set; }
        public List<PnlInfo> PnlInfoList { get; set; } = new List<PnlInfo>();
    }
}
