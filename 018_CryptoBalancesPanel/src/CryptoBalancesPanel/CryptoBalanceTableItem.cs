/*
 * A table row that turns one crypto asset balance into cells, each giving a raw value for sorting
 * and a text for display. The column index constants address positions in a static definition list
 * shared by every row. GetCellValue switches on the index and reads the wrapped balance. The BTC
 * and USD columns keep the last number and its formatted text per row, so an unchanged number
 * reuses its text. The share column divides the row's BTC total by the sum over all balances of
 * the account passed in.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using Resources;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace CryptoBalancesPanel
{
	/// <summary>  
	/// Represents a single table row for a crypto balance, providing structured data and formatted display for each column.  
	/// </summary>  
	/// <remarks>Use this class when displaying crypto balances in a table UI, as it provides both raw and  
	/// formatted values for each column. The column definitions specify data types, display  
	/// names, widths, and visibility, which can be used to customize table rendering and sorting. All columns are  
	/// visible by default except for some hidden columns, which can be toggled by the user.</remarks>  
	internal sealed class CryptoBalanceTableItem : TableItem  
   {  
      /// <summary>
      /// Each constant is a position in columnsDefinition, so the list order and these values must
      /// change together; MenuIndex is a separate menu order (Connection sits at position 13 but
      /// has MenuIndex 2).
      /// </summary>
      internal const int ColumnName = 0;
      internal const int ColumnTotal = 1;
      internal const int ColumnAvailable = 2;
      internal const int ColumnReserved = 3;
      internal const int ColumnDebt = 4;
      internal const int ColumnEquity = 5;
      internal const int ColumnEquityBtc = 6;
      internal const int ColumnTotalBtc = 7;

      internal const int ColumnTotalUsd = 8;
      internal const int ColumnShare = 9;
      public const int ColumnHidden1 = 10;
      public const int ColumnHidden2 = 11;
      internal const int ColumnHidden3 = 12;
      internal const int ColumnConnection = 13;
      internal const int ColumnCode = 14;

      // Decimal places for BTC and USD values  
      internal const int BtcDecimals = 5;
      internal const int UsdDecimals = 2;


      /// <summary>
      /// Read only by the share column, to sum the BTC totals of every balance in the account.
      /// </summary>
      private readonly CryptoAccount account;  
      /// <summary>
      /// Each pair caches the last converted number and the text built from it, so the formatted
      /// string is only rebuilt when the number changes.
      /// </summary>
      private double lastEquityInBtc;  
      private string? lastEquityInBtcText;  
      private double lastTotalInBtc;  
      private string? lastTotalInBtcText;  
      private double lastTotalInUsd;  
      private string? lastTotalInUsdText;  
  
      /// <summary>
      /// Static, so every row returns the same list instance; text-like columns compare as Byte and
      /// numeric columns as Decimal.
      /// </summary>
      private static readonly List<TableColumnDefinition> columnsDefinition = new List<TableColumnDefinition>  
      {  
         new TableColumnDefinition(loc.key(StringTable.쒇()), TableComparingType.Byte, 70, true){MenuIndex = 0}, 
         new TableColumnDefinition(loc.key(StringTable.쑻()), TableComparingType.Decimal, 70, true){MenuIndex = 3}, 
         new TableColumnDefinition(loc.key(StringTable.쒁()), TableComparingType.Decimal, 70, true){MenuIndex = 4},
         new TableColumnDefinition(loc.key(StringTable.쓺()), TableComparingType.Decimal, 70, true){ MenuIndex = 5},  
         new TableColumnDefinition(loc.key(StringTable.쓠()), TableComparingType.Decimal, 70, true){MenuIndex = 6},  
         new TableColumnDefinition(loc.key(StringTable.쒤()), TableComparingType.Decimal, 70, true){MenuIndex = 7},  
         new TableColumnDefinition(loc.key(StringTable.쓖()), TableComparingType.Decimal, 70, true){MenuIndex = 8},  
         new TableColumnDefinition(loc.key(StringTable.쓯()), TableComparingType.Decimal, 70, true){MenuIndex = 9},  
         new TableColumnDefinition(loc.key(StringTable.쒉()), TableComparingType.Decimal, 70, true){MenuIndex = 10},  
         new TableColumnDefinition(loc.key(StringTable.쒊()), TableComparingType.Decimal, 70, true){MenuIndex = 11},  
         new TableColumnDefinition(loc.key(StringTable.쓏()), TableComparingType.Byte, 70, true){Hidden = true, MenuIndex = 12},  
         new TableColumnDefinition(loc.key(StringTable.쒹()), TableComparingType.Byte, 70, true){Hidden = true, MenuIndex = 13},  
         new TableColumnDefinition(loc.key(StringTable.쒜()), TableComparingType.Byte, 70, true){Hidden = true, MenuIndex = 14},  
         new TableColumnDefinition(loc.key(StringTable.쒌()), TableComparingType.Byte, 70, true){MenuIndex = 2},  
         new TableColumnDefinition(loc.key(StringTable.쒿()), TableComparingType.Byte, 70, true){Visible = false, MenuIndex = 1}  
      };  
  
      public override List<TableColumnDefinition> ColumnsDefinition => columnsDefinition;  
  
      /// <summary>
      /// Leaves DataObject unset and account null.
      /// </summary>
      public CryptoBalanceTableItem() { }  
  
      public CryptoBalanceTableItem(CryptoAssetBalances orderPosition, CryptoAccount account)  
      {  
         base.DataObject = orderPosition;  
         this.account = account;  
         Core.Instance.Assets.Where(a => a.ConnectionId == orderPosition.ConnectionId);  
         // Seeding with NaN forces formatting on the first call, because NaN compares unequal to
         // every value, itself included; a balance that is NaN therefore never hits the cache.
         lastEquityInBtc = double.NaN;  
         lastTotalInBtc = double.NaN;  
         lastTotalInUsd = double.NaN;  
      }  
  
      /// <summary>
      /// Returns (value, text), where value drives sorting and text drives display; columns that
      /// set no text fall back to value.ToString() at the end.
      /// </summary>
      public override (object?, string?) GetCellValue(int columnIndex, bool requireFormattedValue = true)  
      {  
         var balance = DataObject as CryptoAssetBalances;  
         string? text = null;  
         object? value = null;  
         switch (columnIndex)  
         {
            case ColumnName: // Name  
               value = balance.Asset.Name;
               break;
            case ColumnTotal: // Total  
               text = balance.Asset.FormatPrice(balance.TotalBalance);  
               value = balance.TotalBalance;  
               break;
            case ColumnAvailable: // Available  
               text = balance.Asset.FormatPrice(balance.AvailableBalance);  
               value = balance.AvailableBalance;  
               break;
            case ColumnReserved: // Reserved  
               text = balance.Asset.FormatPrice(balance.ReservedBalance);  
               value = balance.ReservedBalance;  
               break;
            case ColumnDebt: // Debt  
               text = balance.Asset.FormatPrice(balance.Debt);  
               value = balance.Debt;  
               break;
            case ColumnEquity: // Equity  
               text = balance.Asset.FormatPrice(balance.Equity);  
               value = balance.Equity;  
               break;
            case ColumnEquityBtc: // Equity BTC  
               // A cache hit needs exact double equality, so any tiny change in EquityInBTC
               // rebuilds the text to BtcDecimals (5) places plus the StringTable suffix.
               if (balance.EquityInBTC == lastEquityInBtc)  
               {  
                  text = lastEquityInBtcText;  
               }  
               else  
               {  
                  text = $"{balance.EquityInBTC.Format(BtcDecimals, false)}{StringTable.쒵()}";  
               }  
  
               value = balance.EquityInBTC;  
               // Written on every call, hit or miss, so the cache always reflects the latest value
               // seen.
               lastEquityInBtc = balance.EquityInBTC;  
               lastEquityInBtcText = text;  
               break;
            case ColumnTotalBtc: // Total BTC  
               if (balance.TotalInBTC == lastTotalInBtc)  
               {  
                  text = lastTotalInBtcText;  
               }  
               else  
               {  
                  text = $"{balance.TotalInBTC.Format(BtcDecimals, false)}{StringTable.쒵()}";  
               }  
  
               value = balance.TotalInBTC;  
               lastTotalInBtc = balance.TotalInBTC;  
               lastTotalInBtcText = text;  
               break;
            case ColumnTotalUsd: // Total USD  
               if (balance.TotalInUSD == lastTotalInUsd)  
               {  
                  text = lastTotalInUsdText;  
               }  
               else  
               {  
                  // USD uses UsdDecimals (2) places and its own StringTable suffix rather than the
                  // BTC one.
                  text = $"{balance.TotalInUSD.Format(UsdDecimals, false)}{StringTable.쓢()}";  
               }  
  
               value = balance.TotalInUSD;  
               lastTotalInUsd = balance.TotalInUSD;  
               lastTotalInUsdText = text;  
               break;

            case ColumnShare: // Share of account total  

               // Null when account or its Balances is null; that case shows the StringTable
               // placeholder text with a NaN value.
               double? balanceSum = account?.Balances?.Sum(x => x.TotalInBTC);
               
               if (balanceSum == null)  
               {  
                  text = StringTable.쓀();  
                  value = double.NaN;  
                  break;  
               }  
               double pct;  
               // Guards the division: a zero account sum or a zero row total both give a share of
               // 0 instead of NaN or infinity.
               if (balanceSum.Value == 0 || balance.TotalInBTC == 0)  
                  pct = 0;  
               else  
                  pct = Math.Round(balance.TotalInBTC / balanceSum.Value, 4);  
              
               value = pct;
               text = pct.ToString(StringTable.쓴());
               break;
            case ColumnConnection: // Connection  
               // Null-conditional access means a balance without a connection yields a null value.
               value = balance?.Connection?.Name;  
               break;

            case ColumnCode: // Code  
               value = balance?.Asset?.IsoCode;  
               break;
         }  

         // The Name, Connection and Code columns get their text only here; when the value is null,
         // the text stays null.
         if (requireFormattedValue && text == null && value != null)
            text = value.ToString();
 
        return (value, text);  
      }  
   }  
}
