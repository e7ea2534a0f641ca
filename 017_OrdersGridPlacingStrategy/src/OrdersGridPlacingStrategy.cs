/*
 * Splits one limit order request into a grid of limit orders stepping away from the fill price,
 * with an optional opposite-side stop order beyond the last level. The Settings getter builds UI
 * items from the private fields, and the setter reads them back by the same nameof keys.
 * OnPlaceOrder first calls Validate, which checks the request, resolves the base price and asks
 * TryDistributeQuantities for per-level sizes. It then prices each level with CalculatePrice. The
 * resulting requests are sent together or one by one with a delay.
 */
using OrdersGridPlacingStrategy.Misc;
using OrdersGridPlacingStrategy.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Modules;
using TradingPlatform.BusinessLayer.Utils;

namespace OrdersGridPlacingStrategy
{
    public class OrdersGridPlacingStrategy : OrderPlacingStrategy
    {
        private int ordersCount;
        private PriceStepMeasurement priceStepMeasurement;
        private double priceStep;
        private int placementDelay;
        private QuantityDistribution quantityDistribution;
        private double pyramidSlope;
        private bool isStopLossEnabled;
        private double stopLossOffset;

        public override IList<SettingItem> Settings
        {
            get
            {
                // Base settings are extended each time, so the returned list holds fresh items
                // built from the current field values.
                var settings = base.Settings;

                var opticksSelector = new SelectItem(loc._("Ticks"), (int)PriceStepMeasurement.Ticks);
                var percentageSelector = new SelectItem(loc._("Percentage"), (int)PriceStepMeasurement.Percentage);
                // The same relation instance is attached to both price step and stop loss offset,
                // so both follow the selected unit's limits and dimension.
                var priceStepFormattingRelation = new SettingItemValueFormattingRelation(nameof(priceStepMeasurement), opticksSelector, percentageSelector);

                var flatDistribution = new SelectItem(loc._("Flat"), (int)QuantityDistribution.Flat);
                var pyramidDistribution = new SelectItem(loc._("Pyramid"), (int)QuantityDistribution.Pyramid);
                var invertedPyramidDistribution = new SelectItem(loc._("Inverted pyramid"), (int)QuantityDistribution.InvertedPyramid);

                settings.Add(new SettingItemInteger(nameof(ordersCount), ordersCount)
                {
                    Text = loc._("Orders count"),
                    Minimum = 1,
                    Maximum = 100,
                    SortIndex = 10
                });

                settings.Add(new SettingItemSelectorLocalized(nameof(priceStepMeasurement), (int)priceStepMeasurement, new List<SelectItem>
                {
                    opticksSelector,
                    percentageSelector,
                })
                {
                    Text = loc._("Price step measurement"),
                    SortIndex = 20
                });

                // No limits are set here; Minimum, Maximum, Increment and DecimalPlaces come from
                // the formatting relation when the measurement selector is applied.
                settings.Add(new SettingItemDouble(nameof(priceStep), priceStep)
                {
                    Text = loc._("Price step"),
                    Relation = priceStepFormattingRelation,
                    SortIndex = 30
                });

                settings.Add(new SettingItemInteger(nameof(placementDelay), placementDelay)
                {
                    Text = loc._("Placement delay"),
                    Minimum = 0,
                    Maximum = 60_000,
                    Increment = 1,
                    Dimension = loc._("ms"),
                    SortIndex = 33
                });

                settings.Add(new SettingItemSelectorLocalized(nameof(quantityDistribution), (int)quantityDistribution, new List<SelectItem>
                {
                    flatDistribution,
                    pyramidDistribution,
                    invertedPyramidDistribution,
                })
                {
                    Text = loc._("Quantity distribution"),
                    Description = "Defines how exactly quantity will be distributed across all levels",
                    SortIndex = 35
                });

                // Only shown for the two pyramid modes; a slope of 2 means the largest level gets
                // twice the quantity of the smallest.
                settings.Add(new SettingItemDouble(nameof(pyramidSlope), pyramidSlope)
                {
                    Text = loc._("Pyramid slope"),
                    Description = loc._("Ratio between minimum and maximum quantity value"),
                    Relation = new SettingItemRelationVisibility(nameof(quantityDistribution), pyramidDistribution, invertedPyramidDistribution),
                    SortIndex = 37,
                    Minimum = 1.5,
                    Maximum = 100,
                    Increment = .1,
                    DecimalPlaces = 1
                });

                settings.Add(new SettingItemBoolean(nameof(isStopLossEnabled), isStopLossEnabled)
                {
                    Text = loc._("Place SL"),
                    SortIndex = 40
                });

                // Visible only while SL is enabled, and measured in the same unit as the price
                // step.
                settings.Add(new SettingItemDouble(nameof(stopLossOffset), stopLossOffset)
                {
                    Text = loc._("SL price"),
                    Relation = new SettingItemMultipleRelation(new SettingItemRelationVisibility(nameof(isStopLossEnabled), true), priceStepFormattingRelation),
                    SortIndex = 50,
                });

                return settings;
            }
            set
            {
                // Each key must match the nameof used in the getter, otherwise the field silently
                // keeps its previous value.
                ordersCount = value.GetValueOrDefault(ordersCount, nameof(ordersCount));
                priceStepMeasurement = (PriceStepMeasurement)value.GetValueOrDefault((int)priceStepMeasurement, nameof(priceStepMeasurement));
                priceStep = value.GetValueOrDefault(priceStep, nameof(priceStep));
                placementDelay = value.GetValueOrDefault(placementDelay, nameof(placementDelay));
                quantityDistribution = (QuantityDistribution)value.GetValueOrDefault((int)quantityDistribution, nameof(quantityDistribution));
                pyramidSlope = value.GetValueOrDefault(pyramidSlope, nameof(pyramidSlope));
                isStopLossEnabled = value.GetValueOrDefault(isStopLossEnabled, nameof(isStopLossEnabled));
                stopLossOffset = value.GetValueOrDefault(stopLossOffset, nameof(stopLossOffset));
            }
        }

        /// <summary>
        /// Stop loss stays disabled with a zero offset unless changed through settings.
        /// </summary>
        public OrdersGridPlacingStrategy()
            : base()
        {
            Name = "Orders grid";
            ordersCount = 5;
            priceStepMeasurement = PriceStepMeasurement.Ticks;
            priceStep = 1;
            placementDelay = 0;
            quantityDistribution = QuantityDistribution.Flat;
            pyramidSlope = 2;
        }

        protected override void OnPlaceOrder(PlaceOrderRequestParameters request)
        {
            // Validate throws on any rejected request, so nothing is placed unless every check and
            // the quantity split succeed.
            Validate(request, out var basePrice, out var gridQuantities, out var stopLossOrderType);

            var gridPrices = new double[ordersCount];
            for (int i = 0; i < ordersCount; i++)
            {
                // Level i sits i steps from the base price, so level 0 is priced at the base price
                // itself, rounded to tick size.
                gridPrices[i] = CalculatePrice(request.Symbol, request.Side, basePrice, i * priceStep);
            }

            var createdRequests = new List<PlaceOrderRequestParameters>();
            for (int i = 0; i < ordersCount; i++)
            {
                var price = gridPrices[i];
                var quantity = gridQuantities[i];

                // Each grid order is a clone of the incoming request, so it keeps its symbol,
                // side, order type and other fields and only price and quantity change.
                var opt = (PlaceOrderRequestParameters)request.Clone();
                opt.Price = price;
                opt.Quantity = quantity;
                createdRequests.Add(opt);
            }

            if (isStopLossEnabled)
            {
                var opt = request.Clone() as PlaceOrderRequestParameters;

                if (opt != null)
                {
                    // The stop order closes the position, so it takes the opposite side and keeps
                    // the original request's full quantity.
                    opt.Side = request.Side == Side.Buy ? Side.Sell : Side.Buy;
                    opt.OrderTypeId = stopLossOrderType.Id;
                    // The stop order uses the entry side's direction from the farthest grid price.
                    // For example, a buy grid ending at 98 with a 2-tick offset triggers 2 ticks
                    // lower.
                    opt.TriggerPrice = CalculatePrice(request.Symbol, request.Side, gridPrices.Last(), stopLossOffset);

                    createdRequests.Add(opt);
                }
            }

            // With no delay, all requests go in one batch call. Otherwise they are sent one at a
            // time with cancellation checked between them.
            if (placementDelay == 0)
            {
                Core.Instance.PlaceOrders(createdRequests);
            }
            else
            {
                foreach (var requestParameters in createdRequests)
                {
                    if (request.CancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    Core.Instance.PlaceOrder(requestParameters);
                    // Blocks this call for the delay. If cancellation happens during the wait,
                    // Wait throws OperationCanceledException instead of reaching the early return.
                    Task.Delay(placementDelay, request.CancellationToken).Wait(request.CancellationToken);
                }
            }
        }

        protected override void OnCancel() { }

        public override string FormatParameters()
        {
            return $"{ordersCount} orders with {priceStep} price step";
        }

        private void Validate(OrderRequestParameters request, out double basePrice, out double[] gridQuantities, out OrderType stopLossOrderType)
        {
            basePrice = 0;
            gridQuantities = null;
            stopLossOrderType = default;

            var symbol = request.Symbol;
            var orderType = request.OrderType;

            if (symbol is null)
            {
                throw new ArgumentNullException(nameof(symbol));
            }

            if (orderType is null)
            {
                throw new ArgumentNullException(nameof(orderType));
            }

            // Only limit behaviour is accepted, because every grid order reuses the request's
            // order type with its own price.
            if (orderType.Behavior != OrderTypeBehavior.Limit)
            {
                throw new ArgumentException($"Only limit orders are allowed");
            }

            if (!TryDistributeQuantities(request, out gridQuantities))
            {
                throw new ArgumentException($"Can't distribute quantity. Please, increase order's quantity or decrease orders count");
            }

            if (isStopLossEnabled)
            {
                // The first allowed stop-behaviour order type for the symbol is used for the SL
                // order.
                stopLossOrderType = symbol.GetAlowedOrderTypes(OrderTypeUsage.Order).FirstOrDefault(ot => ot.Behavior == OrderTypeBehavior.Stop);
                if (stopLossOrderType is null)
                {
                    throw new InvalidOperationException($"Can't find stop order type for SL order");
                }
            }

            // The fill price of the request's order type becomes the level 0 price; NaN means no
            // usable price was found.
            basePrice = orderType.GetFillPrice(request);

            if (double.IsNaN(basePrice))
            {
                throw new InvalidOperationException($"Can't find order price");
            }
        }

        private bool TryDistributeQuantities(OrderRequestParameters request, out double[] quantities)
        {
            // Sizes come from request.Quantity, rounded to the symbol's LotStep, and each must
            // reach MinLot or the whole split fails.
            quantities = new double[ordersCount];

            switch (quantityDistribution)
            {
                case QuantityDistribution.Flat:
                    {
                        // Example: quantity 10 over 3 orders with a lot step of 1 gives 3 each, so
                        // the grid totals 9 rather than 10.
                        var flatQuantity = CoreMath.RoundToIncrement(request.Quantity / ordersCount, request.Symbol.LotStep);
                        if (flatQuantity < request.Symbol.MinLot)
                        {
                            return false;
                        }

                        for (int i = 0; i < quantities.Length; i++)
                        {
                            quantities[i] = flatQuantity;
                        }

                        return true;
                    }

                case QuantityDistribution.Pyramid:
                    {
                        // Progression items ascend, so the smallest quantity lands at level 0
                        // nearest the base price and the largest at the farthest level.
                        var progressionItems = FindProgressionItems(request.Quantity, ordersCount, pyramidSlope);

                        for (int i = 0; i < progressionItems.Length - 1; i++)
                        {
                            var quantity = CoreMath.RoundToIncrement(progressionItems[i], request.Symbol.LotStep);
                            if (quantity < request.Symbol.MinLot)
                            {
                                return false;
                            }

                            quantities[i] = quantity;
                        }

                        // The last level takes whatever remains after the rounded levels, so
                        // rounding error is absorbed there and the grid sums to the requested
                        // quantity.
                        var lastQuantity = request.Quantity - quantities.Sum();
                        if (lastQuantity < request.Symbol.MinLot)
                        {
                            return false;
                        }

                        quantities[quantities.Length - 1] = lastQuantity;

                        return true;
                    }

                case QuantityDistribution.InvertedPyramid:
                    {
                        var progressionItems = FindProgressionItems(request.Quantity, ordersCount, pyramidSlope);

                        // Items are written from the last index downward, so the farthest level
                        // gets the smallest quantity; index 0 is left for the remainder.
                        for (int i = 0, j = quantities.Length - 1; i < progressionItems.Length - 1 && j > 0; i++, j--)
                        {
                            var quantity = CoreMath.RoundToIncrement(progressionItems[i], request.Symbol.LotStep);
                            if (quantity < request.Symbol.MinLot)
                            {
                                return false;
                            }

                            quantities[j] = quantity;
                        }

                        // Index 0 is still zero at this point, so the sum covers only the levels
                        // filled by the loop.
                        var lastQuantity = request.Quantity - quantities.Sum();
                        if (lastQuantity < request.Symbol.MinLot)
                        {
                            return false;
                        }

                        quantities[0] = lastQuantity;

                        return true;
                    }
            }

            return true;
        }

        /// <summary>
        /// Builds an arithmetic progression of count terms whose total is sum and whose last term
        /// is slope times the first. Example: sum 15, count 5, slope 2 gives first term 2 and step
        /// 0.5, producing 2, 2.5, 3, 3.5, 4.
        /// </summary>
        private static double[] FindProgressionItems(double sum, int count, double slope)
        {
            var a = sum * 2 / count / (slope + 1);
            // The step spreads the gap between the first term a and the last term a times slope
            // over count minus 1 intervals.
            var d = ((a * slope) - a) / (count - 1);

            var result = new double[count];
            for (int i = 0; i < count; i++)
            {
                result[i] = a + i * d;
            }

            return result;
        }

        private double CalculatePrice(Symbol symbol, Side side, double price, double offset)
        {
            // Buy grids step downward from the price and sell grids upward.
            var direction = side switch
            {
                Side.Buy => -1,
                Side.Sell => 1,
            };

            // Ticks delegate to the symbol's tick arithmetic, while percentage scales the price.
            // For example, 100 with an offset of 1.5 on a buy gives 98.5.
            var resultPrice = priceStepMeasurement switch
            {
                PriceStepMeasurement.Ticks => symbol.CalculatePrice(price, offset * direction),
                PriceStepMeasurement.Percentage => price + (price * offset * direction) / 100,
                _ => double.NaN
            };

            // The result is snapped to the symbol's tick size so every order price is valid for
            // the instrument.
            return symbol.RoundPriceToTickSize(resultPrice, double.NaN);
        }
    }
}
