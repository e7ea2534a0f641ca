/*
 * Keeps the static catalogue of chart drawing tools: named groups of tool types, a glyph and CSS
 * class for each tool, and the user's list of favorite tools. The static constructor fills all
 * three once, before first use. ToolGroups also decides which types may be restored as favorites,
 * and the icon table serves GetGlyph and GetCssClass. Favorites change through AddFavorite and
 * RemoveFavorite, each of which raises a matching event. They can also be replaced all at once
 * through the Settings property, which persists them as integer setting items and raises no
 * events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Chart;

namespace ChartPanel
{
    internal static partial class DrawingToolsRegistry
    {
        private const string TrendGroupName = "Trend";
        private const string GeometryGroupName = "Geometry";
        private const string FibonacciGroupName = "Fibonacci";
        private const string GannGroupName = "Gann";
        private const string PatternsGroupName = "Patterns";
        private const string OtherGroupName = "Other";
        private const string VolumeAnalysisGroupName = "Volume Analysis";

        /// <summary>
        /// Maps each group key to the tool types listed under it, in order; the Settings setter
        /// uses it as the filter for restored favorites, dropping any type that sits in no group.
        /// </summary>
        public static Dictionary<string, List<DrawingType>> ToolGroups;
        /// <summary>
        /// Lookup for GetGlyph and GetCssClass. Every type listed in ToolGroups has an entry here,
        /// and RightVPB, RaffChannelOpen and MiddleRayLine have entries without being in any group.
        /// </summary>
        private static readonly Dictionary<DrawingType, ToolIcon> toolIcons;

        /// <summary>
        /// Immutable pair of a glyph string and a CSS class string for one tool; several tools get
        /// equal pairs, for example VPB and RightVPB, or Image, FiguresSimple and FiguresCurve.
        /// </summary>
        private class ToolIcon
        {
            private readonly string glyph;
            private readonly string cssClass;

            public string Glyph
            {
                get
                {
                    return glyph;
                }
            }
            public string Class
            {
                get
                {
                    return cssClass;
                }
            }

            public ToolIcon(string glyph, string cssClass)
            {
                this.glyph = glyph;
                this.cssClass = cssClass;
            }
        }

        /// <summary>
        /// Runs once, before the first access to any static member, and builds the groups, the icon
        /// table, the default favorites and the placeholder event handlers. An exception here, such
        /// as a repeated key in either dictionary initializer, leaves the type unusable for the
        /// rest of the process, because every later access rethrows a TypeInitializationException.
        /// </summary>
        static DrawingToolsRegistry()
        {
            // Each group goes through Dictionary.Add, so two equal group keys would throw during
            // type initialization.
            ToolGroups = new Dictionary<string, List<DrawingType>>
            {
                {
                    a.bj.쓢쒟(),
                    new List<DrawingType>
                    {
                        DrawingType.Trendline,
                        DrawingType.RegularChannel,
                        DrawingType.VerticalLine,
                        DrawingType.ABCDPattern,
                        DrawingType.GannBox,
                        DrawingType.ElliotCorrectionWave,
                        DrawingType.XABCDPattern,
                        DrawingType.ElliotImpulseWave,
                        DrawingType.ElliotTriangleWave,
                        DrawingType.TwoArrows
                    }
                },
                {
                    a.bj.쓢쒫(),
                    new List<DrawingType>
                    {
                        DrawingType.HorizontalLine,
                        DrawingType.HorizontalRayLine,
                        DrawingType.HorizontalSegmentLine,
                        DrawingType.DisparityIndex,
                        DrawingType.FibonacciLevels,
                        DrawingType.GannHighLowSegment
                    }
                },
                {
                    a.bj.쓢쓳(),
                    new List<DrawingType>
                    {
                        DrawingType.Image,
                        DrawingType.FiguresSimple,
                        DrawingType.FiguresCurve,
                        DrawingType.NoteText,
                        DrawingType.Table,
                        DrawingType.ChannelPositionerTool,
                        DrawingType.PolyLine,
                        DrawingType.FilledBlock,
                        DrawingType.ArrowUp,
                        DrawingType.ArrowDown,
                        DrawingType.BrushShape,
                        DrawingType.Sticker,
                        DrawingType.AnchoredVwap
                    }
                },
                {
                    a.bj.쓢쒑(),
                    new List<DrawingType>
                    {
                        DrawingType.HeadAndShoulders,
                        DrawingType.EquidistantChannels,
                        DrawingType.WavesChannels,
                        DrawingType.FibonacciChannels
                    }
                },
                {
                    a.bj.쓢쓌(),
                    new List<DrawingType>
                    {
                        DrawingType.FibonacciTimeZones,
                        DrawingType.ArcsLine,
                        DrawingType.ElliotTripleComboWave
                    }
                },
                {
                    a.bj.쓢쓑(),
                    new List<DrawingType>
                    {
                        DrawingType.HPB,
                        DrawingType.VPB,
                        DrawingType.FibonacciExtensionLines
                    }
                },
                {
                    a.bj.쓢쒐(),
                    new List<DrawingType>
                    {
                        DrawingType.InsideCircle,
                        DrawingType.AndrewRoadPitchfork,
                        DrawingType.GannSquareFixed,
                        DrawingType.XABCDPatternFibonacci,
                        DrawingType.RaffChannelClose,
                        DrawingType.Elliot35Pattern,
                        DrawingType.Elliot35PatternFibonacci,
                        DrawingType.ShowTime,
                        DrawingType.TradingSession,
                        DrawingType.ChartTrader,
                        DrawingType.TrendAngle,
                        DrawingType.GannFan,
                        DrawingType.GannSquare,
                        DrawingType.GannMagnifier
                    }
                }
            };
            // Keyed by tool type, so each type gets at most one icon; a repeated type would throw
            // here just as a repeated group key would.
            toolIcons = new Dictionary<DrawingType, ToolIcon>
            {
                {
                    DrawingType.Trendline,
                    new ToolIcon(a.bj.쓢쓷(), a.bj.쓢쓵())
                },
                {
                    DrawingType.VerticalLine,
                    new ToolIcon(a.bj.쓢쒢(), a.bj.쓢쓡())
                },
                {
                    DrawingType.HPB,
                    new ToolIcon(a.bj.쓢쓒(), a.bj.쓢쓹())
                },
                {
                    DrawingType.VPB,
                    new ToolIcon(a.bj.쓢쓪(), a.bj.쓢쓘())
                },
                {
                    DrawingType.RightVPB,
                    new ToolIcon(a.bj.쓢쓪(), a.bj.쓢쓘())
                },
                {
                    DrawingType.FibonacciExtensionLines,
                    new ToolIcon(a.bj.쓢쓜(), a.bj.쓢쒻())
                },
                {
                    DrawingType.RegularChannel,
                    new ToolIcon(a.bj.쓢쒗(), a.bj.쓢쒳())
                },
                {
                    DrawingType.ABCDPattern,
                    new ToolIcon(a.bj.쓢쒴(), a.bj.쓢쒸())
                },
                {
                    DrawingType.ElliotCorrectionWave,
                    new ToolIcon(a.bj.쓢쒋(), a.bj.쓢쒆())
                },
                {
                    DrawingType.XABCDPattern,
                    new ToolIcon(a.bj.쓢쒱(), a.bj.쓢쓩())
                },
                {
                    DrawingType.ElliotImpulseWave,
                    new ToolIcon(a.bj.쓢쒅(), a.bj.쓢쓭())
                },
                {
                    DrawingType.ElliotTriangleWave,
                    new ToolIcon(a.bj.쓢쒖(), a.bj.쓢쓶())
                },
                {
                    DrawingType.Image,
                    new ToolIcon(a.bj.쓢쓂(), a.bj.쓢쒽())
                },
                {
                    DrawingType.Table,
                    new ToolIcon(a.bj.쓢쓨(), a.bj.쓢쒎())
                },
                {
                    DrawingType.NoteText,
                    new ToolIcon(a.bj.쓢쓔(), a.bj.쓢쓓())
                },
                {
                    DrawingType.FiguresSimple,
                    new ToolIcon(a.bj.쓢쓂(), a.bj.쓢쒽())
                },
                {
                    DrawingType.FiguresCurve,
                    new ToolIcon(a.bj.쓢쓂(), a.bj.쓢쒽())
                },
                {
                    DrawingType.ChannelPositionerTool,
                    new ToolIcon(a.bj.쓢쓫(), a.bj.쓢쑼())
                },
                {
                    DrawingType.PolyLine,
                    new ToolIcon(a.bj.쓢쒬(), a.bj.쓢쒨())
                },
                {
                    DrawingType.FilledBlock,
                    new ToolIcon(a.bj.쓢쓫(), a.bj.쓢쑼())
                },
                {
                    DrawingType.ArrowUp,
                    new ToolIcon(a.bj.쓢쓱(), a.bj.쓢쓃())
                },
                {
                    DrawingType.ArrowDown,
                    new ToolIcon(a.bj.쓢쒡(), a.bj.쓢쒪())
                },
                {
                    DrawingType.Sticker,
                    new ToolIcon(a.bj.쓢쓟(), a.bj.쓢쒣())
                },
                {
                    DrawingType.BrushShape,
                    new ToolIcon(a.bj.쓢쓆(), a.bj.쓢쓲())
                },
                {
                    DrawingType.AnchoredVwap,
                    new ToolIcon(a.bj.쓢쓥(), a.bj.쓢쒺())
                },
                {
                    DrawingType.HeadAndShoulders,
                    new ToolIcon(a.bj.쓢쒧(), a.bj.쓢쓚())
                },
                {
                    DrawingType.EquidistantChannels,
                    new ToolIcon(a.bj.쓢쓣(), a.bj.쓢쒭())
                },
                {
                    DrawingType.WavesChannels,
                    new ToolIcon(a.bj.쓢쓇(), a.bj.쓢쒚())
                },
                {
                    DrawingType.HorizontalLine,
                    new ToolIcon(a.bj.쓢쓊(), a.bj.쓢쒈())
                },
                {
                    DrawingType.HorizontalRayLine,
                    new ToolIcon(a.bj.쓢쒼(), a.bj.쓢쓰())
                },
                {
                    DrawingType.HorizontalSegmentLine,
                    new ToolIcon(a.bj.쓢쒶(), a.bj.쓢쒛())
                },
                {
                    DrawingType.DisparityIndex,
                    new ToolIcon(a.bj.쓢쒕(), a.bj.쓢쓙())
                },
                {
                    DrawingType.FibonacciLevels,
                    new ToolIcon(a.bj.쓢쒔(), a.bj.쓢쒾())
                },
                {
                    DrawingType.FibonacciTimeZones,
                    new ToolIcon(a.bj.쓢쒃(), a.bj.쓢쓅())
                },
                {
                    DrawingType.FibonacciChannels,
                    new ToolIcon(a.bj.쓢쓬(), a.bj.쓢쒰())
                },
                {
                    DrawingType.InsideCircle,
                    new ToolIcon(a.bj.쓢쓁(), a.bj.쓢쒝())
                },
                {
                    DrawingType.ArcsLine,
                    new ToolIcon(a.bj.쓢쓦(), a.bj.쓢쒂())
                },
                {
                    DrawingType.XABCDPatternFibonacci,
                    new ToolIcon(a.bj.쓢쒩(), a.bj.쓢쓉())
                },
                {
                    DrawingType.Elliot35Pattern,
                    new ToolIcon(a.bj.쓢쒘(), a.bj.쓢쑿())
                },
                {
                    DrawingType.Elliot35PatternFibonacci,
                    new ToolIcon(a.bj.쓢쒠(), a.bj.쓢쒯())
                },
                {
                    DrawingType.ElliotTripleComboWave,
                    new ToolIcon(a.bj.쓢쒒(), a.bj.쓢쓕())
                },
                {
                    DrawingType.RaffChannelClose,
                    new ToolIcon(a.bj.쓢쒞(), a.bj.쓢쓋())
                },
                {
                    DrawingType.RaffChannelOpen,
                    new ToolIcon(a.bj.쓢쒞(), a.bj.쓢쓋())
                },
                {
                    DrawingType.MiddleRayLine,
                    new ToolIcon(a.bj.쓢쒼(), a.bj.쓢쓰())
                },
                {
                    DrawingType.ShowTime,
                    new ToolIcon(a.bj.쓀쒵(), a.bj.쓀쓢())
                },
                {
                    DrawingType.TradingSession,
                    new ToolIcon(a.bj.쓀쓀(), a.bj.쓀쓴())
                },
                {
                    DrawingType.ChartTrader,
                    new ToolIcon(a.bj.쓀쒇(), a.bj.쓀쑻())
                },
                {
                    DrawingType.TrendAngle,
                    new ToolIcon(a.bj.쓀쒁(), a.bj.쓀쓺())
                },
                {
                    DrawingType.GannFan,
                    new ToolIcon(a.bj.쓀쓠(), a.bj.쓀쒤())
                },
                {
                    DrawingType.GannBox,
                    new ToolIcon(a.bj.쓀쓖(), a.bj.쓀쓯())
                },
                {
                    DrawingType.TwoArrows,
                    new ToolIcon(a.bj.쓀쒉(), a.bj.쓀쒊())
                },
                {
                    DrawingType.AndrewRoadPitchfork,
                    new ToolIcon(a.bj.쓀쓏(), a.bj.쓀쒹())
                },
                {
                    DrawingType.GannSquareFixed,
                    new ToolIcon(a.bj.쓀쒜(), a.bj.쓀쒌())
                },
                {
                    DrawingType.GannSquare,
                    new ToolIcon(a.bj.쓀쒿(), a.bj.쓀쓮())
                },
                {
                    DrawingType.GannMagnifier,
                    new ToolIcon(a.bj.쓀쑾(), a.bj.쓀쓎())
                },
                {
                    DrawingType.GannHighLowSegment,
                    new ToolIcon(a.bj.쓀쓤(), a.bj.쓀쒮())
                }
            };
            // Default favorites, used until the Settings setter replaces the list.
            FavoriteTools = new List<DrawingType>
            {
                DrawingType.Image,
                DrawingType.ElliotCorrectionWave,
                DrawingType.HorizontalRayLine,
                DrawingType.ABCDPattern,
                DrawingType.RegularChannel,
                DrawingType.Trendline
            };
            // A no-op handler is attached to each event so its backing delegate stays non-null:
            // this anonymous handler is held nowhere else and cannot be unsubscribed, and
            // AddFavorite and RemoveFavorite invoke the fields without a null check.
            FavoriteAdded += delegate (DrawingType type)
            {
            };
            FavoriteRemoved += delegate (DrawingType type)
            {
            };
        }
        /// <summary>
        /// Kept in insertion order; duplicates are not filtered by any method here.
        /// </summary>
        public static List<DrawingType> FavoriteTools { get; private set; }
        /// <summary>
        /// Persists the favorites as one integer setting item per tool and restores them from such
        /// items.
        /// </summary>
        public static IList<SettingItem> Settings
        {
            get
            {
                List<SettingItem> list = new List<SettingItem>();
                foreach (DrawingType obj in FavoriteTools)
                {
                    // Each favorite becomes a SettingItemInteger named after the enum member and
                    // holding its integer value, in favorite order. The getter builds a new list
                    // on every call, so changing that list does not touch FavoriteTools.
                    list.Add(new SettingItemInteger(obj.ToString(), (int)obj, 0));
                }
                return list;
            }
            set
            {
                // Replaces the list object rather than clearing it, so a reference taken earlier
                // from FavoriteTools keeps the old contents; no FavoriteAdded or FavoriteRemoved
                // event is raised.
                FavoriteTools = new List<DrawingType>();
                foreach (SettingItem obj in value)
                {
                    // Casts each stored value back to the enum, which relies on the item holding
                    // the integer written by the getter.
                    DrawingType type = (DrawingType)obj.Value;
                    // Only types found in some ToolGroups list are kept, in stored order. For
                    // example, items for Trendline, RightVPB and Trendline restore as Trendline,
                    // Trendline: RightVPB has an icon but no group, and the duplicate stays.
                    if(ToolGroups.Any(o => o.Value.Contains(type)))
                    {
                        FavoriteTools.Add(type);
                    }
                }
            }
        }
        /// <summary>
        /// Backing delegates for the two events; AddFavorite and RemoveFavorite invoke them
        /// directly.
        /// </summary>
        private static Action<DrawingType> favoriteAdded;
        private static Action<DrawingType> favoriteRemoved;
        public static event Action<DrawingType> FavoriteAdded
        {
            add
            {
                // Lock-free subscribe: read the current delegate, build the combined one, and
                // publish it with CompareExchange only if the field still holds what was read. If
                // another thread changed it in between, the loop retries with the newer value, so
                // no subscription is lost.
                Action<DrawingType> action = favoriteAdded;
                Action<DrawingType> action2;
                do
                {
                    action2 = action;
                    Action<DrawingType> value2 = (Action<DrawingType>)global::System.Delegate.Combine(action2, value);
                    action = global::System.Threading.Interlocked.CompareExchange(ref favoriteAdded, value2, action2);
                }
                while (action != action2);
            }
            remove
            {
                // Same retry loop as add, using Delegate.Remove; removing a handler that is not
                // subscribed leaves the delegate unchanged.
                Action<DrawingType> action = favoriteAdded;
                Action<DrawingType> action2;
                do
                {
                    action2 = action;
                    Action<DrawingType> value2 = (Action<DrawingType>)global::System.Delegate.Remove(action2, value);
                    action = global::System.Threading.Interlocked.CompareExchange(ref favoriteAdded, value2, action2);
                }
                while (action != action2);
            }
        }
        public static event Action<DrawingType> FavoriteRemoved
        {
            add
            {
                // The same compare-and-swap loops as FavoriteAdded, over the favoriteRemoved
                // field.
                Action<DrawingType> action = favoriteRemoved;
                Action<DrawingType> action2;
                do
                {
                    action2 = action;
                    Action<DrawingType> value2 = (Action<DrawingType>)global::System.Delegate.Combine(action2, value);
                    action = global::System.Threading.Interlocked.CompareExchange(ref favoriteRemoved, value2, action2);
                }
                while (action != action2);
            }
            remove
            {
                Action<DrawingType> action = favoriteRemoved;
                Action<DrawingType> action2;
                do
                {
                    action2 = action;
                    Action<DrawingType> value2 = (Action<DrawingType>)global::System.Delegate.Remove(action2, value);
                    action = global::System.Threading.Interlocked.CompareExchange(ref favoriteRemoved, value2, action2);
                }
                while (action != action2);
            }
        }
        /// <summary>
        /// Appends without checking for duplicates or group membership, then notifies; adding the
        /// same type twice lists it twice and raises the event twice.
        /// </summary>
        public static void AddFavorite(DrawingType type)
        {
            FavoriteTools.Add(type);
            // Subscribers run synchronously on the caller's thread, after the list already
            // contains the type.
            favoriteAdded(type);
        }
        public static void RemoveFavorite(DrawingType type)
        {
            // List.Remove drops only the first occurrence and returns false when the type is
            // absent; the event below is raised either way.
            FavoriteTools.Remove(type);
            favoriteRemoved(type);
        }
        /// <summary>
        /// The result of TryGetValue is ignored. For a type with no icon entry, obj stays null and
        /// reading Glyph throws NullReferenceException, so callers must pass a type from the icon
        /// table, such as any grouped type.
        /// </summary>
        public static string GetGlyph(DrawingType type)
        {
            toolIcons.TryGetValue(type, out ToolIcon obj);
            return obj.Glyph;
        }
        /// <summary>
        /// Same lookup as GetGlyph, returning the CSS class, with the same need for an icon entry;
        /// DrawingToolButton applies this class to its element during initialization.
        /// </summary>
        public static string GetCssClass(DrawingType type)
        {
            toolIcons.TryGetValue(type, out ToolIcon obj);
            return obj.Class;
        }
    }
}
