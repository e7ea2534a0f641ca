/*
 * Holds one board model per Guid, building each from settings and value entries and refreshing it
 * from the latest historical bars. It raises 쓢쓎쑿 when a board is added, 쓢쓎쒠 when one is removed
 * and 쓢쓎쒯 when one changes. The add overload only acts on new ids, while the rebuild, update and
 * remove overloads only act on ids already stored. The Font and HeaderFont properties are read
 * both when a board is built and on every successful update, so a font change reaches existing
 * boards on their next update.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace QuoteBoardModel
{
    internal sealed class BoardsManager
    {
        /// <summary>
        /// Boards keyed by the id passed to the add overload, so there is at most one board per id.
        /// </summary>
        private readonly Dictionary<Guid, 쒤쓣> _boards;
        private readonly 쒤쒰 _symbolInfoProvider;

        private Font _font;
        private Font _headerFont;

        public Font Font { 
            get => _font; 
            set => _font = value; 
        }
        public Font HeaderFont { 
            get => _headerFont;
            set => _headerFont = value;
        }

        internal event Action<쒤쓣> 쓢쓎쑿;
        internal event Action<Guid> 쓢쓎쒠;
        internal event Action<쒤쓣, 쒤쒚> 쓢쓎쒯;

        public BoardsManager(쒤쒰 symbolInfoProvider, Font headerFont, Font font)
        {
            _symbolInfoProvider = symbolInfoProvider;
            Font = font;
            HeaderFont = headerFont;
            _boards = new Dictionary<Guid, 쒤쓣>();
        }

        internal void 쒵()
        {
            foreach (쒤쓣 board in _boards.Values)
            {
                // The change event is raised inside the inner loop, once per value entry: a board
                // with three values raises it three times, and a board with no values raises none.
                board.Head.ViewRange = loc._(board.Head.Range, null, a.t.쓟());
                foreach (쒤쓊 boardValue in board.Values)
                {
                    boardValue.ViewName = loc._(boardValue.BaseShortName, null, a.t.쓟());
                    boardValue.TooltipName = loc._(boardValue.BaseName, null, a.t.쓟());
                    쓢쓎쒯?.Invoke(board, 쒤쒚.쓢쓎쓲);
                }
            }
        }

        internal void 쒵(Guid id, List<쒤쓉> values, HistoricalData history)
        {
            // An unknown id is ignored and no event is raised.
            if (!_boards.TryGetValue(id, out var board))
            {
                return;
            }
            UpdateBoard(board, values, history);
            쓢쓎쒯?.Invoke(board, 쒤쒚.쓢쓎쓥);
        }

        internal void 쒵(Guid id, 쒤쓦 settings, List<쒤쓉> values, HistoricalData history)
        {
            if (!_boards.ContainsKey(id))
            {
                return;
            }
            // The old board is replaced rather than edited, so the bar count, bar style and value
            // list follow the new settings.
            쒤쓣 board = CreateBoard(id, settings, values);
            _boards[id] = board;
            UpdateBoard(board, values, history);
            쓢쓎쒯?.Invoke(board, 쒤쒚.쓢쓎쓲);
        }

        internal void 쒵(Guid id)
        {
            if (!_boards.ContainsKey(id))
            {
                return;
            }
            // Only a successful removal raises 쓢쓎쒠.
            if (_boards.Remove(id))
            {
                쓢쓎쒠?.Invoke(id);
            }
        }

        internal void 쒵(Guid id, 쒤쓦 settings, List<쒤쓉> values)
        {
            // A duplicate id is ignored, so the existing board is kept and no event is raised.
            if (_boards.ContainsKey(id))
            {
                return;
            }
            쒤쓣 board = CreateBoard(id, settings, values);
            _boards.Add(id, board);
            쓢쓎쑿?.Invoke(board);
        }

        private void UpdateBoard(쒤쓣 board, List<쒤쓉> values, HistoricalData history)
        {
            // With fewer history items than bars, the bars, values and fonts are all left as they
            // were.
            if (history == null || history.Count < board.Bars.Length)
            {
                return;
            }
            // Uses the most recent Bars.Length items, so bars[i] lines up with board.Bars[i].
            HistoryItemBar[] bars = (from item in history.TakeLast(board.Bars.Length)
                                     select item as HistoryItemBar).ToArray();
            double highest = bars.Max(y => y.High);
            double lowest = bars.Min(y => y.Low);
            // Every bar is scaled against the full high–low span of this window.
            double range = Math.Abs(highest - lowest);
            for (int i = 0; i < board.Bars.Length; i++)
            {
                HistoryItemBar historyItemBar = bars[i];
                // Chooses one colour class for open above close, another for open below close, and
                // a third for equal.
                if (historyItemBar.Open > historyItemBar.Close)
                {
                    board.Bars[i].BodyColorClass = a.t.쒣();
                }
                else if (historyItemBar.Open < historyItemBar.Close)
                {
                    board.Bars[i].BodyColorClass = a.t.쓆();
                }
                else
                {
                    board.Bars[i].BodyColorClass = a.t.쓲();
                }

                // Both values are percentages of the window height, measured from its top; for
                // example, with highest 110, lowest 100 and a bar spanning 102 to 108, topOffset
                // is 20 and barHeight is 60.
                double topOffset = Math.Abs(highest - historyItemBar.High) * 100 / range;
                double barHeight = Math.Abs(historyItemBar.High - historyItemBar.Low) * 100 / range;
                CalculateBodyPosition(historyItemBar.Open, historyItemBar.High, historyItemBar.Low, historyItemBar.Close, out var bodyTop, out var bodyHeight);
                // For this style, the first key holds the open's position and the second the
                // close's position, each as a percent from the bar's high; for a falling bar the
                // open is at bodyTop and the close at bodyTop + bodyHeight.
                if (board.Bars[i].TypeName == QuoteItemStyle.쓢쓤쓢.Name)
                {
                    board.Bars[i].Parameters = new Dictionary<string, double>
                    {
                        { a.t.쓥(), topOffset },
                        { a.t.쒺(), barHeight },
                        { a.t.쒧(), (historyItemBar.Open > historyItemBar.Close) ? bodyTop : (bodyTop + bodyHeight) },
                        { a.t.쓚(), (historyItemBar.Open < historyItemBar.Close) ? bodyTop : (bodyTop + bodyHeight) }
                    };
                }
                else if (board.Bars[i].TypeName == QuoteItemStyle.쓢쓤쒵.Name)
                {
                    board.Bars[i].Parameters = new Dictionary<string, double>
                    {
                        { a.t.쓥(), topOffset },
                        { a.t.쒺(), barHeight },
                        { a.t.쓣(), bodyTop },
                        { a.t.쒭(), (historyItemBar.Open == historyItemBar.Close && barHeight != 0.0) ? Math.Round(160.0 / barHeight, 1) : bodyHeight }
                    };
                }
            }

            foreach (쒤쓉 item in values)
            {
                // Entries are matched by Id, and only their checked state and formatted value are
                // copied.
                쒤쓊 boardValue = board.Values.Find(y => y.Id == item.Info.Id);
                boardValue.IsChecked = item.Info.IsChecked;
                boardValue.Value = item.FormatedValue;
            }

            board.Head.Font.Family = HeaderFont.FontFamily.Name;
            // Regular style maps to a.t.쓇(), while any other style uses the enum's name; the size
            // is offset by a.t.쒚().
            board.Head.Font.Weight = ((HeaderFont.Style == FontStyle.Regular) ? a.t.쓇() : HeaderFont.Style.ToString());
            board.Head.Font.Size = HeaderFont.Size + a.t.쒚();
            board.Font.Family = Font.FontFamily.Name;
            board.Font.Weight = ((Font.Style == FontStyle.Regular) ? a.t.쓇() : Font.Style.ToString());
            board.Font.Size = Font.Size + a.t.쒚();
        }

        /// <summary>
        /// Works out the body's top and height as percentages of this bar's own high–low range;
        /// with high 10, low 0, open 3 and close 7, bodyTop is 30 and bodyHeight is 40. A zero
        /// range gives 0 and 100.
        /// </summary>
        private void CalculateBodyPosition(double open, double high, double low, double close, out double bodyTop, out double bodyHeight)
        {
            double range = Math.Abs(high - low);
            bodyTop = 0.0;
            bodyHeight = 100.0;
            if (range != 0.0)
            {
                bodyTop = Math.Abs(high - ((close > open) ? close : open)) * 100.0 / range;
                bodyHeight = Math.Abs(close - open) * 100.0 / range;
            }
        }

        /// <summary>
        /// Value entries start with their plain short and full names, and the parameterless 쒵 later
        /// replaces these with localized text.
        /// </summary>
        private 쒤쓣 CreateBoard(Guid id, 쒤쓦 settings, List<쒤쓉> values)
        {
            return new 쒤쓣
            {
                Bars = this.CreateBars(settings),
                ID = id,
                Head = new 쒤쒭(settings.Symbol.Name, _symbolInfoProvider.쒵(settings.Symbol), settings.Range.ShortName, this.ToRgbaString(settings.TextColor), loc._(settings.Range.ShortName, null, a.t.쓟()), new 쒤쒈
                {
                    Family = HeaderFont.FontFamily.Name,
                    Weight = ((HeaderFont.Style == FontStyle.Regular) ? a.t.쓇() : HeaderFont.Style.ToString()),
                    Size = HeaderFont.Size + a.t.쒚()
                }),
                Values = (from y in values
                          select new 쒤쓊
                          {
                              Id = y.Info.Id,
                              BaseName = y.Info.FullName,
                              BaseShortName = y.Info.ShortName,
                              ViewName = y.Info.ShortName,
                              TooltipName = y.Info.FullName,
                              Value = y.FormatedValue,
                              IsChecked = y.Info.IsChecked
                          }).ToList(),
                Font = new 쒤쒈
                {
                    Family = Font.FontFamily.Name,
                    Weight = ((Font.Style == FontStyle.Regular) ? a.t.쓇() : Font.Style.ToString()),
                    Size = Font.Size + a.t.쒚()
                }
            };
        }

        private string ToRgbaString(Color color)
        {
            // Joins R, G and B (0–255) with alpha scaled to 0–1, written with the invariant
            // culture so the decimal separator is a dot; A = 51 gives 0.2.
            return a.t.쓊() + color.R + a.t.쒈() + color.G + a.t.쒈() + color.B + a.t.쒈() + (color.A / 255.0).ToString(System.Globalization.CultureInfo.InvariantCulture) + a.t.쓈();
        }
        private 쒤쓇[] CreateBars(쒤쓦 settings)
        {
            // Creates one bar per QuantityOfBars, each with the same style; a count of zero gives
            // an empty array, and UpdateBoard then returns early because no history is needed.
            쒤쓇[] array = new 쒤쓇[settings.QuantityOfBars];
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = new 쒤쓇(settings.Style);
            }
            return array;
        }
    }
}
