/*
 * Models one strike row of a vertical option desk table: a call and a put at the same strike and
 * expiration, with their market data, paper quantities and computed Greeks exposed as table cells.
 * Callers set PutSymbol and CallSymbol, then UpdateQuotesSubscription attaches handlers that raise
 * IsUpdated when quotes, trades or day bars arrive. IVUpdate uses that flag to recompute implied
 * volatility and Greeks for both legs through a platform price model. GetCellValue maps each
 * column index of the static columnsDefinition list to a raw value and display text. Call columns
 * come first, the strike sits in the middle, and put columns follow in mirror order; Dispose
 * detaches the handlers.
 */
namespace OptionAnalyticsPanel.Items;

using global::OptionAnalyticsPanel.Business;
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Options;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Renderers.Table;

/// <summary>
/// GetCellValue reads every cell value on demand, from CallSymbol, PutSymbol or the cached Greek
/// and paper fields. The row keeps no per-column cache, so the order of entries in
/// columnsDefinition and the case numbers in GetCellValue must change together whenever a column is
/// added, removed or reordered.
/// </summary>
class OptionDeskVerticalItem : TableItem
{
    #region Data

    /// <summary>
    /// Position of the Strike entry in columnsDefinition. The call region holds 31 columns at
    /// indices 0 to 30, so Strike lands at 31, matching case 31 in GetCellValue. Adding or removing
    /// a call-side column shifts this index and every put-side case number after it.
    /// </summary>
    internal const int StrikeColumnIndex =31;

    private Symbol _currentSymbol;
    private global::OptionAnalyticsPanel.OptionDeskVerticalItemType _ItemType;
    /// <summary>
    /// Used here only to format the strike cell. When it is null, case 31 leaves the text null and
    /// the fallback at the end of GetCellValue prints StrikePrice with ToString instead.
    /// </summary>
    private Symbol _underlier;
    private double _StrikePrice;
    private DateTime _ExpirationDate;
    /// <summary>
    /// Both position quantities start at 0 rather than NaN. The IsNaN checks in cases 0 and 62
    /// therefore pass as soon as the matching symbol is set, and the cell shows the formatted
    /// quantity 0 until a real position is assigned.
    /// </summary>
    private double _PutRealPosQnt;
    private double _CallRealPosQnt;
    /// <summary>
    /// Either leg may be null, as for a strike that lists only a call or only a put. Every cell and
    /// calculation that reads a leg checks it for null first and falls back to NaN, null or
    /// DateTime.MinValue.
    /// </summary>
    private Symbol _PutSymbol;
    private Symbol _CallSymbol;
    #endregion

    #region Parameters

    /// <summary>
    /// Plain storage; assigning it raises no update notification.
    /// </summary>
    public override Symbol CurrentSymbol
    {
        get => _currentSymbol;
        set
        {
            _currentSymbol = value;
        }
    }

    public global::OptionAnalyticsPanel.OptionDeskVerticalItemType ItemType {
        get => _ItemType;
        set
        {
            _ItemType = value;
        }
    }

    /// <summary>
    /// Generic symbol
    /// </summary>
    public Symbol Underlier
    {
        get => _underlier;
        set
        {
            _underlier = value;
        }
    }

    /// <summary>
    /// The raw object returned for case 31. Its text is formatted with the Underlier's price rules,
    /// and its setter raises no update.
    /// </summary>
    public double StrikePrice
    {
        get => _StrikePrice;
        set
        {
            _StrikePrice = value;
        }
    }

    /// <summary>
    /// Feeds the hidden ExpirationDateTime column (case 63) through
    /// OptionDeskHelper.FormatValueByTick.
    /// </summary>
    public DateTime ExpirationDate
    {
        get => _ExpirationDate;
        set
        {
            _ExpirationDate = value;
        }
    }

    /// <summary>
    /// Shown in column 62 with PutSymbol's quantity formatting. Assigning it does not call
    /// OnUpdate, unlike PutPaper.
    /// </summary>
    public double PutRealPosQnt
    {
        get => _PutRealPosQnt;
        set
        {
            _PutRealPosQnt = value;
        }
    }

    /// <summary>
    /// Shown in column 0 with CallSymbol's quantity formatting; like PutRealPosQnt, assigning it
    /// raises no update.
    /// </summary>
    public double CallRealPosQnt
    {
        get => _CallRealPosQnt;
        set
        {
            _CallRealPosQnt = value;
        }
    }
    /// <summary>
    /// Paper quantities start at 0, while the Greeks below start at NaN. The Greek and IV cells
    /// test IsNaN to decide whether to format a value, so NaN marks a value that has not been
    /// calculated yet.
    /// </summary>
    private double _CallPaper;
    private double _PutIV = Double.NaN;
    private double _PutDelta = Double.NaN;
    private double _PutGamma = Double.NaN;
    private double _PutTheta = Double.NaN;
    private double _PutVega = Double.NaN;
    private double _PutRho = Double.NaN;
    private double _CallIV = Double.NaN;
    private double _CallDelta = Double.NaN;
    private double _CallGamma = Double.NaN;
    private double _CallTheta = Double.NaN;
    private double _CallVega = Double.NaN;
    private double _CallRho = Double.NaN;
    private double _PutPaper;
    private double _PutOIPrev = Double.NaN;
    private double _CallOIPrev = Double.NaN;
    /// <summary>
    /// Every assignment calls the inherited OnUpdate, even when the value is unchanged, so a paper
    /// change from ModifyRequestActivated is pushed at once. The other setters in this class only
    /// store their value.
    /// </summary>
    public double CallPaper
    {
        get => _CallPaper;
        set
        {
            _CallPaper = value;
            OnUpdate();
        }
    }
    /// <summary>
    /// Same notifying setter as CallPaper, feeding column 54.
    /// </summary>
    public double PutPaper
    {
        get => _PutPaper;
        set
        {
            _PutPaper = value;
            OnUpdate();
        }
    }
    /// <summary>
    /// Reassigning this after UpdateQuotesSubscription leaves the handlers attached to the previous
    /// symbol, because UnsubscribeFromQuotes detaches from whichever symbol is current. Call
    /// UnsubscribeFromQuotes before reassigning, then subscribe again afterwards.
    /// </summary>
    public Symbol PutSymbol
    {
        get => _PutSymbol;
        set
        {
            _PutSymbol = value;
        }
    }
    /// <summary>
    /// Follows the same subscribe and unsubscribe ordering rule as PutSymbol.
    /// </summary>
    public Symbol CallSymbol
    {
        get => _CallSymbol;
        set
        {
            _CallSymbol = value;
        }
    }

    /// <summary>
    /// GetCellValue multiplies this by 100 for display. A value of 0.2345 shows as 23.45 followed
    /// by Constants.PercentSymbol in column 53, while the raw cell value stays 0.2345.
    /// </summary>
    public double PutIV
    {
        get => _PutIV;
        set
        {
            _PutIV = value;
        }
    }

    /// <summary>
    /// IVUpdate writes this from the put IV. Like the other Greek setters, it raises no update
    /// itself and relies on the single OnUpdate at the end of IVUpdate.
    /// </summary>
    public double PutDelta
    {
        get => _PutDelta;
        set
        {
            _PutDelta = value;
        }
    }

    public double PutGamma
    {
        get => _PutGamma;
        set
        {
            _PutGamma = value;
        }
    }

    public double PutTheta
    {
        get => _PutTheta;
        set
        {
            _PutTheta = value;
        }
    }

    public double PutVega
    {
        get => _PutVega;
        set
        {
            _PutVega = value;
        }
    }

    public double PutRho
    {
        get => _PutRho;
        set
        {
            _PutRho = value;
        }
    }

    /// <summary>
    /// Call-side counterpart of PutIV, shown in column 9 with the same times-100 formatting.
    /// </summary>
    public double CallIV
    {
        get => _CallIV;
        set
        {
            _CallIV = value;
        }
    }

    /// <summary>
    /// Only IVUpdate fills the call Greeks. It resets them to NaN when the call cannot be priced,
    /// which sends columns 10 to 14 into their NaN branches.
    /// </summary>
    public double CallDelta
    {
        get => _CallDelta;
        set
        {
            _CallDelta = value;
        }
    }

    public double CallGamma
    {
        get => _CallGamma;
        set
        {
            _CallGamma = value;
        }
    }

    public double CallTheta
    {
        get => _CallTheta;
        set
        {
            _CallTheta = value;
        }
    }

    public double CallVega
    {
        get => _CallVega;
        set
        {
            _CallVega = value;
        }
    }

    public double CallRho
    {
        get => _CallRho;
        set
        {
            _CallRho = value;
        }
    }

   public double PutOIPrev
    {
        get => _PutOIPrev;
        set
        {
            _PutOIPrev = value;
        }
    }

    public double CallOIPrev
    {
        get => _CallOIPrev;
        set
        {
            _CallOIPrev = value;
        }
    }
    /// <summary>
    /// Public flag raised by every quote, last and day-bar handler below. IVUpdate tests it to
    /// decide whether a recalculation is due.
    /// </summary>
    public bool IsUpdated;

    /// <summary>
    /// Raised by the quote handlers and the call-side last handler in place of an immediate
    /// OnUpdate call.
    /// </summary>
    private bool needCallFireUpdate;

    /// <summary>
    /// Applies a paper quantity to whichever leg the request's symbol matches. It goes through the
    /// PutPaper and CallPaper setters so that OnUpdate fires. request.Symbol must be non-null,
    /// because Equals is called on it.
    /// </summary>
    internal void ModifyRequestActivated(PaperModifyRequest request)
    {
        // The two checks are independent rather than else-if. A request whose symbol equals both
        // legs updates both, and one that matches neither leg is ignored.
        if (request.Symbol.Equals(PutSymbol))
        {
            PutPaper = request.Quantity;
        }
        if (request.Symbol.Equals(CallSymbol))
        {
            CallPaper = request.Quantity;
        }
    }

    #endregion

    #region Columns

    /// <summary>
    /// Static, so every row shares one list. The position of each entry is its column index in
    /// GetCellValue: call columns at 0 to 30, Strike at 31, put columns at 32 to 62 in mirror
    /// order, and the hidden expiration column at 63. Call column i pairs with put column 62 minus
    /// i, so CallBid at 1 pairs with PutBid at 61 and CallOIVolD at 30 with PutOIVolD at 32.
    /// </summary>
    private static List<TableColumnDefinition> columnsDefinition = new()
    {
        #region Call

        new TableColumnDefinition(loc.key(nameof(CallRealPosQnt)), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            // Every column uses this same tooltip key, width 70, fullMatch and non-touchable
            // settings. Entries differ in header key, Visible flag and comparing type: the two
            // last-trade date columns use DateTime and the expiration column uses String.
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key("CallBid"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = true
        },
        new TableColumnDefinition(
            loc.key("CallBidQty"),
            TableComparingType.Double,
            width: 70,
            fullMatch: true,
            touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = true
        },
        new TableColumnDefinition(loc.key("CallAsk"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = true
        },
        new TableColumnDefinition(
            loc.key("CallAskQty"),
            TableComparingType.Double,
            width: 70,
            fullMatch: true,
            touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = true
        },
        new TableColumnDefinition(
            loc.key("CallLast"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = true
        },
        new TableColumnDefinition(
            loc.key("CallLastQty"),
            TableComparingType.Double,
            width: 70,
            fullMatch: true,
            touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(
            loc.key("CallLastDate"),
            TableComparingType.DateTime,
            width: 70,
            fullMatch: true,
            touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key(nameof(CallPaper)), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            // Column 8. GetCellValue sets only the raw CallPaper value for it, so its text comes
            // from the generic fallback at the end of that method.
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = true
        },
        new TableColumnDefinition(loc.key(nameof(CallIV)), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            // Column 9, visible by default; the Greek columns that follow (10 to 14) start hidden.
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = true
        },
        new TableColumnDefinition(loc.key(nameof(CallDelta)), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key(nameof(CallGamma)), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key(nameof(CallTheta)), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key(nameof(CallVega)), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key(nameof(CallRho)), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(
            loc.key("CallVolume"),
            TableComparingType.Double,
            width: 70,
            fullMatch: true,
            touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key("CallTrades"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(
            loc.key("CallLastD"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key("CallBidD"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key("CallAskD"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(
            loc.key("CallChange"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(
            loc.key("CallChangeP"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key("CallOpen"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key("CallHigh"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key("CallLow"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key("CallPrevClose"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key("CallPrevOpenInt"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key("CallOpenInt"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key("CallOIVol"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key("CallVolVolD"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key("CallOIVolD"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        #endregion
        #region PutCall
        new TableColumnDefinition(loc.key("Strike"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = true
        },
        new TableColumnDefinition(loc.key("PutOIVolD"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key("PutVolVolD"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key("PutOIVol"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(
            loc.key("PutOpenInt"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(
            loc.key("PutPrevOpenInt"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key("PutPrevClose"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key("PutLow"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key("PutHigh"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key("PutOpen"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key("PutChangeP"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key("PutChange"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key("PutAskD"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key("PutBidD"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key("PutLastD"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(
            loc.key("PutTrades"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(
            loc.key("PutVolume"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key(nameof(PutRho)), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            // Put Greeks run from Rho to Delta, the reverse of the call order, to keep the mirror
            // layout around Strike. PutRho at 48 pairs with CallRho at 14.
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key(nameof(PutVega)), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key(nameof(PutTheta)), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key(nameof(PutGamma)), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key(nameof(PutDelta)), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key(nameof(PutIV)), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            // Column 53, the put counterpart of CallIV at 9, visible by default.
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = true
        },
        new TableColumnDefinition(loc.key(nameof(PutPaper)), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            // Column 54; like CallPaper, its text comes from the fallback in GetCellValue.
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = true
        },
        new TableColumnDefinition(loc.key("PutLastDateTime"), TableComparingType.DateTime, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(
            loc.key("PutLastQty"),
            TableComparingType.Double,
            width: 70,
            fullMatch: true,
            touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },
        new TableColumnDefinition(loc.key("PutLast"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = true
        },
        new TableColumnDefinition(
            loc.key("PutAskQty"),
            TableComparingType.Double,
            width: 70,
            fullMatch: true,
            touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = true
        },
        new TableColumnDefinition(loc.key("PutAsk"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = true
        },
        new TableColumnDefinition(
            loc.key("PutBidQty"),
            TableComparingType.Double,
            width: 70,
            fullMatch: true,
            touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = true
        },
        new TableColumnDefinition(loc.key("PutBid"), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = true
        },
        new TableColumnDefinition(loc.key(nameof(PutRealPosQnt)), TableComparingType.Double, width: 70, fullMatch: true, touchable: false)
        {
            // Column 62, the mirror of CallRealPosQnt at 0, hidden by default.
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false
        },

        #endregion
        new TableColumnDefinition(loc.key("ExpirationDateTime"), TableComparingType.String, width: 70, fullMatch: true, touchable: false)
        {
            HeaderToolTip = loc.key(nameof(global::OptionAnalyticsPanel.Business.Constants.ColumndHeaderToopTip)),
            Visible = false,
            Hidden = true
        }
    };

    /// <summary>
    /// Returns the shared static list itself rather than a copy, so any change made through it
    /// applies to every row.
    /// </summary>
    public override List<TableColumnDefinition> ColumnsDefinition => columnsDefinition;

    #endregion
    #region Overrides

    /// <summary>
    /// Returns a pair of raw value and display text for one column. Each case reads a live property
    /// of the matching leg symbol or a cached field of this row. When the leg is null or the value
    /// is missing, most cases return NaN with no text and leave the text to the closing fallback.
    /// RequireFormattedValue only controls that fallback; cases that build their own text do so
    /// either way.
    /// </summary>
    public override (object, string) GetCellValue(int columnIndex, bool RequireFormattedValue = true)
    {
        // Both start null. A case that never assigns them, such as an index outside the column
        // range, returns (null, null).
        string formattedValue = null;
        object obj = null;

        switch (columnIndex)
        {
            // CallRealPosQnt starts at 0, so once CallSymbol is set this cell shows the
            // FormatQuantity text of 0 rather than an empty cell.
            case 0:
                if (!(this.CallSymbol == null) && !Double.IsNaN(CallRealPosQnt))
                {
                    obj = CallRealPosQnt;
                    formattedValue = CallSymbol.FormatQuantity(CallRealPosQnt, true);
                }
                else
                {
                    obj = double.NaN;
                }

                break;
            // Price columns share one pattern. They return the raw double with the leg symbol's
            // own FormatPrice text, or NaN without text when CallSymbol is null or the price is
            // NaN.
            case 1:
                if (!(CallSymbol == null) && !double.IsNaN(CallSymbol.Bid))
                {
                    obj = CallSymbol.Bid;
                    formattedValue = CallSymbol.FormatPrice(CallSymbol.Bid);
                }
                else
                {
                    obj = double.NaN;
                }

                break;
            case 2:
                // Size, volume and open-interest columns use FormatQuantity on the same leg symbol
                // instead of FormatPrice.
                if (!(CallSymbol == null) && !double.IsNaN(CallSymbol.BidSize))
                {
                    obj = CallSymbol.BidSize;
                    formattedValue = CallSymbol.FormatQuantity(CallSymbol.BidSize, true);
                }
                else
                {
                    obj = double.NaN;
                }

                break;
            case 3:
                if (!(CallSymbol == null) && !double.IsNaN(CallSymbol.Ask))
                {
                    obj = CallSymbol.Ask;
                    formattedValue = CallSymbol.FormatPrice(CallSymbol.Ask);
                }
                else
                {
                    obj = double.NaN;
                }

                break;
            case 4:
                if (!(CallSymbol == null) && !double.IsNaN(CallSymbol.AskSize))
                {
                    obj = CallSymbol.AskSize;
                    formattedValue = CallSymbol.FormatQuantity(CallSymbol.AskSize, true);
                }
                else
                {
                    obj = double.NaN;
                }

                break;
            case 5:
                if (!(CallSymbol == null) && !double.IsNaN(CallSymbol.Last))
                {
                    obj = CallSymbol.Last;
                    formattedValue = CallSymbol.FormatPrice(CallSymbol.Last);
                }
                else
                {
                    obj = double.NaN;
                }

                break;
            case 6:
                if (!(CallSymbol == null) && !double.IsNaN(CallSymbol.LastSize))
                {
                    obj = CallSymbol.LastSize;
                    formattedValue = CallSymbol.FormatQuantity(CallSymbol.LastSize, true);
                }
                else
                {
                    obj = double.NaN;
                }

                break;
            case 7:
                // DateTime.MinValue is treated as "no trade yet". The text is converted from UTC
                // to the platform's selected time zone, while the raw value stays the unconverted
                // LastDateTime.
                if (!(CallSymbol == null) && CallSymbol.LastDateTime != DateTime.MinValue)
                {
                    obj = CallSymbol.LastDateTime;
                    formattedValue = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(CallSymbol.LastDateTime).ToString();
                }
                else
                {
                    // Keeps a DateTime as the raw value even when there is no trade. The text is
                    // set to empty rather than null so that the closing fallback does not print
                    // DateTime.MinValue.
                    obj = CallSymbol?.LastDateTime ?? DateTime.MinValue;
                    formattedValue = string.Empty;
                }

                break;
            // Returns the raw paper quantity only; the fallback below produces its text.
            case 8:
                obj = CallPaper;
                break;
            case 9:
                if (!(CallSymbol == null) && !double.IsNaN(CallIV))
                {
                    obj = CallIV;
                    // IV is scaled for display: CallIV 0.2345 becomes 23.45 through Format with
                    // two decimals, followed by Constants.PercentSymbol.
                    formattedValue = ((double)(100.0 * CallIV)).Format(2, false) + Constants.PercentSymbol;
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 10:
                if (!(CallSymbol == null) && !double.IsNaN(CallDelta))
                {
                    obj = CallDelta;
                    // The raw value is the cached field that IVUpdate writes, not a live symbol
                    // property, and OptionDeskHelper.FormatGreek produces the text. CallSymbol
                    // must still be set for the value to appear, even though none of its own data
                    // is read here.
                    formattedValue = OptionDeskHelper.FormatGreek(CallDelta);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 11:
                if (!(CallSymbol == null) && !double.IsNaN(CallGamma))
                {
                    obj = CallGamma;
                    formattedValue = OptionDeskHelper.FormatGreek(CallGamma);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 12:
                if (!(CallSymbol == null) && !double.IsNaN(CallTheta))
                {
                    obj = CallTheta;
                    formattedValue = OptionDeskHelper.FormatGreek(CallTheta);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 13:
                if (!(CallSymbol == null) && !double.IsNaN(CallVega))
                {
                    obj = CallVega;
                    formattedValue = OptionDeskHelper.FormatGreek(CallVega);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 14:
                if (!(CallSymbol == null) && !double.IsNaN(CallRho))
                {
                    obj = CallRho;
                    formattedValue = OptionDeskHelper.FormatGreek(CallRho);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 15:
                if (!(CallSymbol == null) && !double.IsNaN(CallSymbol.Volume))
                {
                    obj = CallSymbol.Volume;
                    formattedValue = CallSymbol.FormatQuantity(CallSymbol.Volume, true);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 16:
                // This column tests for zero rather than NaN. A leg with no trades yields NaN, and
                // a non-zero count is printed with plain ToString.
                if (!(CallSymbol == null) && CallSymbol.Trades != 0.0)
                {
                    obj = CallSymbol.Trades;
                    formattedValue = CallSymbol.Trades.ToString();
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 17:
                if (!(CallSymbol == null) && !double.IsNaN(CallSymbol.Last))
                {
                    // The D columns convert a price to tick cost when the leg's underlier quotes
                    // by TickCost, then format the result with two decimals. FormatValueByTick
                    // carries a worked example.
                    double v = this.FormatValueByTick(this.CallSymbol.Last, this.CallSymbol);
                    obj = v;
                    formattedValue = v.Format(2, false);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 18:
                if (!(CallSymbol == null) && !double.IsNaN(CallSymbol.Bid))
                {
                    double v = this.FormatValueByTick(this.CallSymbol.Bid, this.CallSymbol);
                    obj = v;
                    formattedValue = v.Format(2, false);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 19:
                if (!(CallSymbol == null) && !double.IsNaN(CallSymbol.Ask))
                {
                    double v = this.FormatValueByTick(this.CallSymbol.Ask, this.CallSymbol);
                    obj = v;
                    formattedValue = v.Format(2, false);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 20:
                // The call-side Change and ChangePercentage cases have no else branch. With no
                // CallSymbol or a NaN value, both results stay null, the fallback skips a null
                // value, and the cell returns (null, null). The put counterparts at 42 and 41
                // return NaN instead.
                if (!(CallSymbol == null) && !double.IsNaN(CallSymbol.Change))
                {
                    obj = CallSymbol.Change;
                    formattedValue = CallSymbol.Change.FormatPriceWithMaxPrecision(null);
                }
                break;
            case 21:
                if (!(CallSymbol == null) && !double.IsNaN(CallSymbol.ChangePercentage))
                {
                    obj = CallSymbol.ChangePercentage;
                    formattedValue = CallSymbol.ChangePercentage.Format(2, false);
                }
                break;
            case 22:
                if (!(CallSymbol == null) && !double.IsNaN(CallSymbol.Open))
                {
                    obj = CallSymbol.Open;
                    formattedValue = CallSymbol.FormatPrice(CallSymbol.Open);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 23:
                if (!(CallSymbol == null) && !double.IsNaN(CallSymbol.High))
                {
                    obj = CallSymbol.High;
                    formattedValue = CallSymbol.FormatPrice(CallSymbol.High);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 24:
                if (!(CallSymbol == null) && !double.IsNaN(CallSymbol.Low))
                {
                    obj = CallSymbol.Low;
                    formattedValue = CallSymbol.FormatPrice(CallSymbol.Low);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 25:
                if (!(CallSymbol == null) && !double.IsNaN(CallSymbol.PrevClose))
                {
                    obj = CallSymbol.PrevClose;
                    formattedValue = CallSymbol.FormatPrice(CallSymbol.PrevClose);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 26:
                // Reads PrevSettlement from the call symbol and formats it as a price; case 36
                // does the same for the put.
                if (!(CallSymbol == null) && !double.IsNaN(CallSymbol.PrevSettlement))
                {
                    obj = CallSymbol.PrevSettlement;
                    formattedValue = CallSymbol.FormatPrice(CallSymbol.PrevSettlement);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 27:
                if (!(CallSymbol == null) && !double.IsNaN(CallSymbol.OpenInterest))
                {
                    obj = CallSymbol.OpenInterest;
                    formattedValue = CallSymbol.FormatQuantity(CallSymbol.OpenInterest, true);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 28:
                // Call-to-put open interest ratio. Call open interest 1200 and put open interest
                // 800 give 1.5, shown as 1.50 with the F2 format.
                double ratioOI = this.RatioOpenInt(true);
                if (!Double.IsNaN(ratioOI))
                {

                    obj = ratioOI;
                    formattedValue = ratioOI.ToString("F2");

                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 29:
                // Call-to-put volume ratio, computed like column 28 but from Volume.
                double ratioVol = this.RatioVolume(true);
                if (!double.IsNaN(ratioVol))
                {

                    obj = ratioVol;
                    formattedValue = ratioVol.ToString("F2");
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 30:
                // Open interest as a percentage of volume for the call leg. Open interest 500
                // against volume 2000 gives 25, shown as 25.00.
                double Strike = OpenInterestToVolumePercent(this.CallSymbol);
                if (!Double.IsNaN(Strike))
                {
                    obj = Strike;
                    formattedValue = Strike.ToString("F2");

                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 31:
                // Strike
                obj = this.StrikePrice;
                // FormatPrice is taken from the Underlier, not from either leg. With no Underlier,
                // the null-conditional leaves the text null and the fallback prints StrikePrice
                // with ToString.
                formattedValue = this.Underlier?.FormatPrice(this.StrikePrice);
                break;
            case 32:
                // Put counterpart of column 30, using the same percentage helper on PutSymbol.
                double PutBid = OpenInterestToVolumePercent(this.PutSymbol);
                if (!Double.IsNaN(PutBid))
                {
                    obj = PutBid;
                    formattedValue = PutBid.ToString("F2");

                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 33:
                // RatioVolume(false) divides put volume by call volume, the inverse of column 29.
                // Call volume 300 and put volume 600 give 2.00.
                double PutAskQty = this.RatioVolume(false);
                if (!Double.IsNaN(PutAskQty))
                {
                    obj = PutAskQty;
                    formattedValue = PutAskQty.ToString("F2");

                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 34:
                // Put-to-call open interest ratio, the inverse of column 28. With the numbers used
                // there, 800 / 1200 gives 0.67.
                double PutVol = this.RatioOpenInt(false);
                if (!Double.IsNaN(PutVol))
                {
                    obj = PutVol;
                    formattedValue = PutVol.ToString("F2");

                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 35:
                if (!(PutSymbol == null) && !double.IsNaN(PutSymbol.OpenInterest))
                {
                    obj = PutSymbol.OpenInterest;
                    formattedValue = PutSymbol.FormatQuantity(PutSymbol.OpenInterest, true);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 36:
                if (!(PutSymbol == null) && !double.IsNaN(PutSymbol.PrevSettlement))
                {
                    obj = PutSymbol.PrevSettlement;
                    formattedValue = PutSymbol.FormatPrice(PutSymbol.PrevSettlement);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 37:
                if (!(PutSymbol == null) && !double.IsNaN(PutSymbol.PrevClose))
                {
                    obj = PutSymbol.PrevClose;
                    formattedValue = PutSymbol.FormatPrice(PutSymbol.PrevClose);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 38:
                if (!(PutSymbol == null) && !double.IsNaN(PutSymbol.Low))
                {
                    obj = PutSymbol.Low;
                    formattedValue = PutSymbol.FormatPrice(PutSymbol.Low);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 39:
                if (!(PutSymbol == null) && !double.IsNaN(PutSymbol.High))
                {
                    obj = PutSymbol.High;
                    formattedValue = PutSymbol.FormatPrice(PutSymbol.High);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 40:
                if (!(PutSymbol == null) && !double.IsNaN(PutSymbol.Open))
                {
                    obj = PutSymbol.Open;
                    formattedValue = PutSymbol.FormatPrice(PutSymbol.Open);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 41:
                if (!(PutSymbol == null) && !double.IsNaN(PutSymbol.ChangePercentage))
                {
                    obj = PutSymbol.ChangePercentage;
                    formattedValue = PutSymbol.ChangePercentage.Format(2);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 42:
                if (!(PutSymbol == null) && !double.IsNaN(PutSymbol.Change))
                {
                    obj = PutSymbol.Change;
                    formattedValue = PutSymbol.Change.FormatPriceWithMaxPrecision(null);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 43:
                if (!(PutSymbol == null) && !double.IsNaN(PutSymbol.Ask))
                {
                    // Put side of the tick-cost columns 43 to 45, mirroring call columns 17 to 19.
                    double v = this.FormatValueByTick(this.PutSymbol.Ask, this.PutSymbol);
                    obj = v;
                    formattedValue = v.Format(2);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 44:
                if (!(PutSymbol == null) && !double.IsNaN(PutSymbol.Bid))
                {
                    double v = this.FormatValueByTick(this.PutSymbol.Bid, this.PutSymbol);
                    obj = v;
                    formattedValue = v.Format(2);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 45:
                if (!(PutSymbol == null) && !double.IsNaN(PutSymbol.Last))
                {
                    double v = this.FormatValueByTick(this.PutSymbol.Last, this.PutSymbol);
                    obj = v;
                    formattedValue = v.Format(2);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 46:
                // Zero trades counts as missing, as in column 16.
                if (!(PutSymbol == null) && PutSymbol.Trades != 0.0)
                {
                    obj = PutSymbol.Trades;
                    formattedValue = PutSymbol.Trades.ToString();
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 47:
                if (!(PutSymbol == null) && !double.IsNaN(PutSymbol.Volume))
                {
                    obj = PutSymbol.Volume;
                    formattedValue = PutSymbol.FormatQuantity(PutSymbol.Volume, true);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 48:
                // The put Greeks read the cached fields written by IVUpdate. PutSymbol must be
                // non-null for them to show, even though its own data is not read.
                if (!(PutSymbol == null) && !double.IsNaN(PutRho))
                {
                    obj = PutRho;
                    formattedValue = OptionDeskHelper.FormatGreek(PutRho);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 49:
                if (!(PutSymbol == null) && !double.IsNaN(PutVega))
                {
                    obj = PutVega;
                    formattedValue = OptionDeskHelper.FormatGreek(PutVega);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 50:
                if (!(PutSymbol == null) && !double.IsNaN(PutTheta))
                {
                    obj = PutTheta;
                    formattedValue = OptionDeskHelper.FormatGreek(PutTheta);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 51:
                if (!(PutSymbol == null) && !double.IsNaN(PutGamma))
                {
                    obj = PutGamma;
                    formattedValue = OptionDeskHelper.FormatGreek(PutGamma);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 52:
                if (!(PutSymbol == null) && !double.IsNaN(PutDelta))
                {
                    obj = PutDelta;
                    formattedValue = OptionDeskHelper.FormatGreek(PutDelta);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 53:
                if (!(PutSymbol == null) && !double.IsNaN(PutIV))
                {
                    obj = PutIV;
                    formattedValue = ((double)(100.0 * PutIV)).Format(2, false) + Constants.PercentSymbol;
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 54:
                // Returns the raw PutPaper value only; its text comes from the fallback.
                obj = PutPaper;
                break;
            case 55:
                if (!(PutSymbol == null) && PutSymbol.LastDateTime != DateTime.MinValue)
                {
                    obj = PutSymbol.LastDateTime;
                    formattedValue = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(PutSymbol.LastDateTime).ToString();
                }
                else
                {
                    // Mirrors case 7: the raw value stays a DateTime and the text is forced to
                    // empty, so DateTime.MinValue is not printed.
                    obj = PutSymbol?.LastDateTime ?? DateTime.MinValue;
                    formattedValue = string.Empty;
                }
                break;
            case 56:
                if (!(PutSymbol == null) && !double.IsNaN(PutSymbol.LastSize))
                {
                    obj = PutSymbol.LastSize;
                    formattedValue = PutSymbol.FormatQuantity(PutSymbol.LastSize, true);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 57:
                if (!(PutSymbol == null) && !double.IsNaN(PutSymbol.Last))
                {
                    obj = PutSymbol.Last;
                    formattedValue = PutSymbol.FormatPrice(PutSymbol.Last);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 58:
                if (!(PutSymbol == null) && !double.IsNaN(PutSymbol.AskSize))
                {
                    obj = PutSymbol.AskSize;
                    formattedValue = PutSymbol.FormatQuantity(PutSymbol.AskSize, true);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 59:
                if (!(PutSymbol == null) && !double.IsNaN(PutSymbol.Ask))
                {
                    obj = PutSymbol.Ask;
                    formattedValue = PutSymbol.FormatPrice(PutSymbol.Ask);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 60:
                if (!(PutSymbol == null) && !double.IsNaN(PutSymbol.BidSize))
                {
                    obj = PutSymbol.BidSize;
                    formattedValue = PutSymbol.FormatQuantity(PutSymbol.BidSize, true);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 61:
                if (!(PutSymbol == null) && !double.IsNaN(PutSymbol.Bid))
                {
                    obj = PutSymbol.Bid;
                    formattedValue = PutSymbol.FormatPrice(PutSymbol.Bid);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 62:
                if (!(PutSymbol == null) && !double.IsNaN(PutRealPosQnt))
                {
                    obj = PutRealPosQnt;
                    // Uses PutSymbol's quantity formatting. PutRealPosQnt starts at 0, so this
                    // shows a formatted zero once PutSymbol is set.
                    formattedValue = PutSymbol.FormatQuantity(PutRealPosQnt, true);
                }
                else
                {
                    obj = double.NaN;
                }
                break;
            case 63:
                // The value comes from OptionDeskHelper.FormatValueByTick applied to
                // ExpirationDate, and no text is built here. When text is requested, the fallback
                // turns the value into text with ToString.
                obj = OptionDeskHelper.FormatValueByTick(this.ExpirationDate);
                break;
            // Indices outside 0 to 63 leave both results null.
            default:
                break;
        }

        // Shared fallback for cases that produced a raw value but no text, such as the paper
        // columns, the NaN branches and the strike with no Underlier. It runs only when text is
        // requested. With RequireFormattedValue false, the caller gets the raw value and whatever
        // text the case built, possibly null.
        if (RequireFormattedValue && formattedValue == null && obj != null)
        {
            // Doubles that pass the IsNanOrDefault check become empty text instead of their
            // ToString form. Other values, such as a DateTime or a double that fails the check,
            // are printed with ToString.
            if (obj is double && ((double)obj).IsNanOrDefault())
                formattedValue = string.Empty;
            else
                formattedValue = obj.ToString();
        }
        return (obj, formattedValue);

    }

    #endregion

    #region Quotes events handling



    /// <summary>
    /// Attaches this row's handlers to the last, quote and day-bar events of each non-null leg. C#
    /// events keep duplicate subscriptions, so each call adds another copy of every handler. Call
    /// it once per symbol assignment and pair it with UnsubscribeFromQuotes.
    /// </summary>
    public void UpdateQuotesSubscription()
    {
        if (PutSymbol != null)
        {
            PutSymbol.NewLast += this.OnPoutLastUpndate;
            PutSymbol.NewQuote += this.OnPoutQuoteUpndate;
            PutSymbol.NewDayBar += this.OnPoutDayBarUpndate;
        }
        if (CallSymbol != null)
        {
            CallSymbol.NewLast += this.OnCallLastUpndate;
            CallSymbol.NewQuote += this.OnCallQuoteUpndate;
            CallSymbol.NewDayBar += this.OnCallDayBarUpndate;
        }
    }
    /// <summary>
    /// Put day bars call OnUpdate at once and also raise IsUpdated, so the next IVUpdate
    /// recalculates.
    /// </summary>
    private void OnPoutDayBarUpndate(Symbol obj, DayBar dayBar)
    {
        OnUpdate();
        IsUpdated = true;
    }

    /// <summary>
    /// Quote events only raise needCallFireUpdate and IsUpdated and do not call OnUpdate. The
    /// display is refreshed when IVUpdate later runs with the flag set and ends with its own
    /// OnUpdate.
    /// </summary>
    private void OnPoutQuoteUpndate(Symbol obj, Quote quote)
    {
        needCallFireUpdate = true;
        IsUpdated = true;
    }

    /// <summary>
    /// Put trades behave like put day bars: an immediate OnUpdate plus the IsUpdated flag.
    /// </summary>
    private void OnPoutLastUpndate(Symbol obj, Last last)
    {
        OnUpdate();
        IsUpdated = true;
    }

    /// <summary>
    /// Call day bars notify at once, the same way as the put day-bar handler.
    /// </summary>
    private void OnCallDayBarUpndate(Symbol obj, DayBar dayBar)
    {
        OnUpdate();
        IsUpdated = true;
    }

    private void OnCallQuoteUpndate(Symbol obj, Quote quote)
    {
        needCallFireUpdate = true;
        IsUpdated = true;
    }

    /// <summary>
    /// A call trade only raises the flags and does not call OnUpdate, unlike the put-side trade
    /// handler.
    /// </summary>
    private void OnCallLastUpndate(Symbol obj, Last last)
    {
        needCallFireUpdate = true;
        IsUpdated = true;
    }
    /// <summary>
    /// Removes one copy of each handler from whichever PutSymbol and CallSymbol are set now. A null
    /// leg is skipped, and under C# event rules removing a handler that is not attached has no
    /// effect.
    /// </summary>
    public void UnsubscribeFromQuotes()
    {
        if (PutSymbol != null)
        {
            PutSymbol.NewLast -= this.OnPoutLastUpndate;
            PutSymbol.NewQuote -= this.OnPoutQuoteUpndate;
            PutSymbol.NewDayBar -= this.OnPoutDayBarUpndate;
        }
        if (CallSymbol != null)
        {
            CallSymbol.NewLast -= this.OnCallLastUpndate;
            CallSymbol.NewQuote -= this.OnCallQuoteUpndate;
            CallSymbol.NewDayBar -= this.OnCallDayBarUpndate;
        }
    }
    #endregion

    /// <summary>
    /// The handlers are detached before base.Dispose runs, so the leg symbols' events stop holding
    /// references to this row.
    /// </summary>
    public override void Dispose()
    {
        UnsubscribeFromQuotes();
        base.Dispose();
    }

    /// <summary>
    /// Recomputes implied volatility and the five Greeks for both legs with the supplied price
    /// model, but only when IsUpdated is set. useTheoreticalPrice and interestRatePercent go
    /// straight to the model. If a leg is null or the model reports it as not calculable, its six
    /// values are reset to NaN, which sends its IV and Greek columns to their NaN branches. One
    /// OnUpdate call follows both legs.
    /// </summary>
    public void IVUpdate(TradingPlatform.BusinessLayer.Options.PriceModel optionCalculator, OptionPriceType useTheoreticalPrice, double interestRatePercent)
    {
        if (IsUpdated)
        {
            IsUpdated = true;

            // Passed as the last argument to every model call, with a fixed value of 0.
            double theorPriceAdjuster = 0;

            // The null check comes first, so IsCalculationAllowed is never called with a null leg.
            if (PutSymbol != null && optionCalculator.IsCalculationAllowed(this.PutSymbol, useTheoreticalPrice))
            {
                // IV must be assigned before the Greeks, because each Greek call reads PutIV back
                // through the property as its volatility input. A NaN IV is passed on to all five
                // Greek calls.
                PutIV = optionCalculator.IV(this.PutSymbol, useTheoreticalPrice, interestRatePercent, theorPriceAdjuster);
                PutDelta = optionCalculator.Delta(this.PutSymbol, this.PutIV, interestRatePercent, theorPriceAdjuster);
                PutGamma = optionCalculator.Gamma(this.PutSymbol, this.PutIV, interestRatePercent, theorPriceAdjuster);
                PutTheta = optionCalculator.Theta(this.PutSymbol, this.PutIV, interestRatePercent, theorPriceAdjuster);
                PutVega = optionCalculator.Vega(this.PutSymbol, this.PutIV, interestRatePercent, theorPriceAdjuster);
                PutRho = optionCalculator.Rho(this.PutSymbol, this.PutIV, interestRatePercent, theorPriceAdjuster);
            }
            else
            {
                // A chained assignment sets all six put values to NaN in one statement, clearing
                // results left over from an earlier successful calculation.
                this.PutRho = this.PutVega = this.PutTheta = this.PutGamma = this.PutDelta = this.PutIV = double.NaN;
            }

            // The call leg follows the same order and rules as the put leg, reading CallIV back as
            // the Greeks' volatility input.
            if (CallSymbol != null && optionCalculator.IsCalculationAllowed(this.CallSymbol, useTheoreticalPrice))
            {
                CallIV = optionCalculator.IV(this.CallSymbol, useTheoreticalPrice, interestRatePercent, theorPriceAdjuster);
                CallDelta = optionCalculator.Delta(this.CallSymbol, this.CallIV, interestRatePercent, theorPriceAdjuster);
                CallGamma = optionCalculator.Gamma(this.CallSymbol, this.CallIV, interestRatePercent, theorPriceAdjuster);
                CallTheta = optionCalculator.Theta(this.CallSymbol, this.CallIV, interestRatePercent, theorPriceAdjuster);
                CallVega = optionCalculator.Vega(this.CallSymbol, this.CallIV, interestRatePercent, theorPriceAdjuster);
                CallRho = optionCalculator.Rho(this.CallSymbol, this.CallIV, interestRatePercent, theorPriceAdjuster);
            }
            else
            {
                this.CallRho = this.CallVega = this.CallTheta = this.CallGamma = this.CallDelta = this.CallIV = double.NaN;
            }
            // A single OnUpdate covers the new values of both legs, because the Greek setters
            // raise none themselves.
            OnUpdate();
        }
    }
       
    /// <summary>
    /// Divides call open interest by put open interest when CallDividePut is true, and the reverse
    /// otherwise. Both legs must be set and the divisor must be non-zero, or the result is NaN. A
    /// NaN open interest passes the zero test and makes the ratio NaN through the division, and a
    /// zero numerator gives 0.
    /// </summary>
    double RatioOpenInt(bool CallDividePut)
    {
        if (CallDividePut)
        {
            if (PutSymbol != null && CallSymbol != null && PutSymbol.OpenInterest != 0)
            {
                return CallSymbol.OpenInterest / PutSymbol.OpenInterest;
            }
        }
        else
        {
            // For the reverse ratio the divisor is call open interest, so the zero test moves to
            // CallSymbol.
            if (PutSymbol != null && CallSymbol != null && CallSymbol.OpenInterest != 0)
            {
                return (PutSymbol.OpenInterest / CallSymbol.OpenInterest);
            }
        }
        return double.NaN;
    }
    /// <summary>
    /// Applies the same rules as RatioOpenInt to Volume. With call volume 300 and put volume 600,
    /// true gives 0.5 and false gives 2.
    /// </summary>
    double RatioVolume(bool CallDividePut)
    {
        if (CallDividePut)
        {
            if (PutSymbol != null && CallSymbol != null && PutSymbol.Volume != 0)
            {
                return CallSymbol.Volume / PutSymbol.Volume;
            }
        }
        else
        {
            if (PutSymbol != null && CallSymbol != null && CallSymbol.Volume != 0)
            {
                return (PutSymbol.Volume / CallSymbol.Volume);
            }
        }
        return double.NaN;
    }
    /// <summary>
    /// Converts a price into tick cost when the leg's underlier uses TickCost quoting. It looks up
    /// the variable tick for the price, divides the price by its TickSize and multiplies by its
    /// TickCost. With TickSize 0.25 and TickCost 12.5, a price of 10 becomes 10 / 0.25 × 12.5 =
    /// 500. Other quoting types, or a missing symbol or underlier, return the price unchanged.
    /// </summary>
    private double FormatValueByTick(double value, Symbol symbol)
    {
        if (symbol != null && symbol.Underlier != null && symbol.Underlier.QuotingType == SymbolQuotingType.TickCost)
        {
            // When no variable tick covers the value, the result is NaN rather than the
            // unconverted price.
            VariableTick tick = symbol.Underlier.FindVariableTick(value);
            if (tick == null)
                return double.NaN;
            else
                return value / tick.TickSize * tick.TickCost;
        }
        return value;
    }
    /// <summary>
    /// Open interest as a percentage of volume: 150 open interest over 600 volume gives 25. A null
    /// symbol, zero volume or NaN open interest gives NaN. A NaN volume is not tested but still
    /// yields NaN through the division.
    /// </summary>
    private double OpenInterestToVolumePercent(Symbol symbol)
    {
        if (symbol != null && symbol.Volume != 0 && !double.IsNaN(symbol.OpenInterest))
        {
            return symbol.OpenInterest / symbol.Volume * 100.0;
        }
        return double.NaN;
    }
}
