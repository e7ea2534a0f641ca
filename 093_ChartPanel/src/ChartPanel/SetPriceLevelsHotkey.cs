/*
 * Sends a fixed sequence of 248 PriceLevel values to the panel through SetPriceLevels, one call
 * each, then logs a line built from three key names and a.bj.쑻쑫(). Every PriceLevel gets two
 * doubles, PriceLevelStyle.Solid and 2. The first double runs from about 142.69 down to 0.6, and
 * the second from 143.52 down to about 25.912. Numbers in the comments below are rounded to four
 * decimals, so literals such as 142.68999999999999 appear as 142.69. GetHotkeyText turns a key
 * into an uppercase display name.
 */
using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.BusinessLayer.Utils.Extensions;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;

namespace ChartPanel
{
    /// <summary>
    /// A HotkeyV2 whose Execute never reads its key or modifier arguments, so every press sets the
    /// same levels.
    /// </summary>
    public class SetPriceLevelsHotkey : HotkeyV2
    {
        /// <summary>
        /// Calls run in source order, so the panel receives the levels from the highest first value
        /// to the lowest. Whether each call adds or replaces is up to SetPriceLevels.
        /// </summary>
        public override bool Execute(NativeKey key, NativeModifierKeys modifierKeys)
        {
            // First level: the first value, 142.69, sits 0.83 below the second, 143.52.
            Panel.SetPriceLevels(new PriceLevel(142.68999999999999, 143.52, PriceLevelStyle.Solid, 2));
            // The second value drops by 0.48 (143.52 to 143.04), a step the second values take in
            // many later calls. The first value drops by 0.67 (142.69 to 142.02).
            Panel.SetPriceLevels(new PriceLevel(142.01999999999998, 143.04, PriceLevelStyle.Solid, 2));
            // The first value steps by only 0.1499 here (142.02 to 141.8701), and the second by
            // 0.4399 (143.04 to 142.6001).
            Panel.SetPriceLevels(new PriceLevel(141.87010000000001, 142.60010000000003, PriceLevelStyle.Solid, 2));
            // From here the first value falls in steps of 0.36 for several calls, starting with
            // 141.8701 to 141.5101, while the second keeps stepping by 0.48.
            Panel.SetPriceLevels(new PriceLevel(141.51010000000002, 142.12010000000004, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(141.15010000000001, 141.6401, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(140.79010000000003, 141.16010000000003, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(140.43010000000004, 140.68009999999998, PriceLevelStyle.Solid, 2));
            // The second step is 0.4801 here (140.6801 to 140.2), and the gap between the two
            // values has shrunk to 0.1299 (140.0701 against 140.2).
            Panel.SetPriceLevels(new PriceLevel(140.0701, 140.20000000000002, PriceLevelStyle.Solid, 2));
            // The first call where the first value is the larger: 140.0 against 139.72, a gap of
            // 0.28. The first value dropped only 0.0701 (from 140.0701); in every call before this
            // one, the second value was higher.
            Panel.SetPriceLevels(new PriceLevel(140.00000000000003, 139.72, PriceLevelStyle.Solid, 2));
            // The first value moves just 0.08 (140.0 to 139.92) while the second keeps its 0.48
            // step, so the first is now 0.68 above.
            Panel.SetPriceLevels(new PriceLevel(139.91999999999996, 139.24, PriceLevelStyle.Solid, 2));
            // A larger first step of 0.56 (139.92 to 139.36), while the second falls 0.48 to
            // 138.76.
            Panel.SetPriceLevels(new PriceLevel(139.36, 138.76, PriceLevelStyle.Solid, 2));
            // First step of 0.2299 (139.36 to 139.1301); the second keeps its 0.48 step to 138.28.
            Panel.SetPriceLevels(new PriceLevel(139.13010000000003, 138.28, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(138.77010000000001, 137.79999999999998, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(138.41010000000003, 137.32, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(138.04999999999998, 136.84, PriceLevelStyle.Solid, 2));
            // The first value drops only 0.06 (138.05 to 137.99), widening its lead over the
            // second, 136.36, to 1.63.
            Panel.SetPriceLevels(new PriceLevel(137.98999999999998, 136.35999999999998, PriceLevelStyle.Solid, 2));
            // First step of 0.30 (137.99 to 137.69); second step of 0.48 (136.36 to 135.88).
            Panel.SetPriceLevels(new PriceLevel(137.69, 135.88, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(137.33, 135.4, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(136.97010000000003, 134.91999999999996, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(136.61, 134.44, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(136.25000000000003, 133.96, PriceLevelStyle.Solid, 2));
            // First step of 0.14 (136.25 to 136.11) and second step of 0.4801 (133.96 to
            // 133.4799).
            Panel.SetPriceLevels(new PriceLevel(136.10999999999999, 133.47990000000004, PriceLevelStyle.Solid, 2));
            // The second step is 0.4799 here (133.4799 to 133), which with the previous 0.4801
            // keeps the two-call drop at 0.96. The first step is 0.22 (136.11 to 135.89).
            Panel.SetPriceLevels(new PriceLevel(135.89, 133, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(135.52999999999997, 132.52, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(135.17000000000002, 132.03999999999996, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(134.80999999999997, 131.56, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(134.45, 131.08009999999999, PriceLevelStyle.Solid, 2));
            // Two smaller first steps of 0.18 follow: 134.45 to 134.27 here, then 134.27 to 134.09
            // on the next call.
            Panel.SetPriceLevels(new PriceLevel(134.26999999999998, 130.6, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(134.08999999999997, 130.12, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(133.73, 129.64, PriceLevelStyle.Solid, 2));
            // The second value drops 0.52 here (129.64 to 129.12) instead of 0.48, while the first
            // keeps its 0.36 step (133.73 to 133.37).
            Panel.SetPriceLevels(new PriceLevel(133.36999999999998, 129.11999999999995, PriceLevelStyle.Solid, 2));
            // First step of 0.35 (133.37 to 133.02); the second returns to 0.48 (129.12 to
            // 128.64).
            Panel.SetPriceLevels(new PriceLevel(133.02, 128.64, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(132.66, 128.16, PriceLevelStyle.Solid, 2));
            // First step of 0.1499 (132.66 to 132.5101), followed by 0.2201 on the next call (to
            // 132.29).
            Panel.SetPriceLevels(new PriceLevel(132.51010000000002, 127.67999999999998, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(132.29, 127.20009999999996, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(131.93000000000004, 126.71999999999998, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(131.56999999999996, 126.24020000000003, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(131.20999999999998, 125.76, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(130.84999999999997, 125.28, PriceLevelStyle.Solid, 2));
            // First step of 0.184 (130.85 to 130.666), then 0.176 on the next call (130.666 to
            // 130.49), together 0.36.
            Panel.SetPriceLevels(new PriceLevel(130.666, 124.80000000000001, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(130.49, 124.32, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(130.13, 123.83999999999997, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(129.76999999999995, 123.36, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(129.41, 122.88, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(129.05000000000004, 122.39999999999999, PriceLevelStyle.Solid, 2));
            // First step of 0.0899 (129.05 to 128.9601), then 0.2701 on the next call (to 128.69),
            // again summing to 0.36.
            Panel.SetPriceLevels(new PriceLevel(128.9601, 121.91999999999996, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(128.69, 121.44020000000002, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(128.32999999999998, 120.95999999999998, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(127.96999999999996, 120.47999999999995, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(127.61009999999999, 120.00000000000003, PriceLevelStyle.Solid, 2));
            // First step of 0.3701 (127.6101 to 127.24); second step of 0.4798 (120.0 to
            // 119.5202).
            Panel.SetPriceLevels(new PriceLevel(127.24, 119.52020000000005, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(126.88000000000001, 119.03999999999996, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(126.51999999999997, 118.55999999999995, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(126.1601, 118.08020000000005, PriceLevelStyle.Solid, 2));
            // Both values barely move: the first by 0.0801 (126.1601 to 126.08), the second by
            // 0.0802 (118.0802 to 118.0).
            Panel.SetPriceLevels(new PriceLevel(126.07999999999998, 117.99999999999999, PriceLevelStyle.Solid, 2));
            // Then a first step of 0.28 (126.08 to 125.80) and a second step of 0.40 (118.0 to
            // 117.60).
            Panel.SetPriceLevels(new PriceLevel(125.80000000000001, 117.60000000000002, PriceLevelStyle.Solid, 2));
            // Steps settle back to 0.36 and 0.48 (125.80 to 125.44, and 117.60 to 117.12).
            Panel.SetPriceLevels(new PriceLevel(125.44, 117.12, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(125.08000000000003, 116.64000000000004, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(124.71999999999998, 116.16020000000003, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(124.35999999999997, 115.67999999999995, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(123.99999999999997, 115.20000000000002, PriceLevelStyle.Solid, 2));
            // First step of 0.34 (124.0 to 123.66), then 0.38 on the next call (to 123.28),
            // summing to 0.72 over two calls.
            Panel.SetPriceLevels(new PriceLevel(123.66000000000003, 114.72000000000003, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(123.28000000000003, 114.24, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(122.91999999999996, 113.75999999999996, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(122.55999999999997, 113.28030000000001, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(122.19999999999999, 112.80000000000001, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(121.84000000000003, 112.31999999999997, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(121.48, 111.83999999999999, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(121.11999999999999, 111.35999999999996, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(120.75999999999998, 110.88, PriceLevelStyle.Solid, 2));
            // The gap between the two values is exactly 10.0 here (120.4 against 110.4).
            Panel.SetPriceLevels(new PriceLevel(120.40000000000003, 110.40000000000003, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(120.04, 109.91999999999996, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(119.6801, 109.43999999999997, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(119.32, 108.96, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(118.95999999999998, 108.48, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(118.60000000000002, 108.00030000000004, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(118.24, 107.52, PriceLevelStyle.Solid, 2));
            // First step of 0.5599 (118.24 to 117.6801), then 0.1201 on the next call (to 117.56),
            // summing to 0.68.
            Panel.SetPriceLevels(new PriceLevel(117.6801, 107.04, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(117.55999999999997, 106.56, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(117.2, 106.07999999999996, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(116.83999999999999, 105.60000000000002, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(116.47999999999996, 105.1201, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(116.12, 104.64000000000003, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(115.75999999999999, 104.16, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(115.39999999999998, 103.68, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(115.03999999999999, 103.2, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(114.67999999999998, 102.72020000000003, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(114.32, 102.24, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(113.95999999999998, 101.75999999999999, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(113.60000000000002, 101.28020000000004, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(113.24, 100.80000000000001, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(112.87999999999997, 100.31999999999997, PriceLevelStyle.Solid, 2));
            // First step of 0.16 (112.88 to 112.72), then 0.20 (to 112.52); the second keeps its
            // 0.48 step (100.32 to 99.84).
            Panel.SetPriceLevels(new PriceLevel(112.71999999999997, 99.839999999999989, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(112.52, 99.36, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(112.16, 98.87999999999997, PriceLevelStyle.Solid, 2));
            // The second step is 0.4685 (98.88 to 98.4115). The next two second values, 97.932 and
            // 97.452, follow with steps of 0.4795 and 0.48.
            Panel.SetPriceLevels(new PriceLevel(111.8, 98.411499999999975, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(111.44, 97.931999999999988, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(111.08, 97.451999999999998, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(110.72, 96.971999999999994, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(110.36, 96.492000000000019, PriceLevelStyle.Solid, 2));
            // The first value reaches a whole number, 110, with the second at 96.012, a gap of
            // 13.988.
            Panel.SetPriceLevels(new PriceLevel(110, 96.012000000000029, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(109.63999999999999, 95.531999999999996, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(109.28, 95.051999999999978, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(108.92, 94.571999999999989, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(108.56, 94.092000000000013, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(108.2, 93.611999999999995, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(107.84, 93.132000000000005, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(107.48000000000002, 92.652000000000015, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(107.12, 92.172000000000011, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(106.76, 91.692000000000007, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(106.4, 91.212000000000031, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(106.04, 90.731999999999999, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(105.68, 90.251999999999981, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(105.32000000000001, 89.771999999999991, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(104.96000000000001, 89.292000000000016, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(104.60000000000001, 88.811999999999998, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(104.24000000000001, 88.332000000000008, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(103.88000000000001, 87.852000000000018, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(103.52000000000001, 87.372000000000014, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(103.16000000000001, 86.892000000000024, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(102.8, 86.412000000000006, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(102.44, 85.932000000000002, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(102.08, 85.452000000000012, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(101.72, 84.972000000000008, PriceLevelStyle.Solid, 2));
            // Second step of 0.46 (84.972 to 84.512), then 0.50 on the next call (to 84.012),
            // keeping 0.96 over two calls.
            Panel.SetPriceLevels(new PriceLevel(101.36, 84.512000000000029, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(101, 84.012, PriceLevelStyle.Solid, 2));
            // First step of 0.2 (101 to 100.8), then 0.16 (to 100.64), together 0.36.
            Panel.SetPriceLevels(new PriceLevel(100.8, 83.532000000000011, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(100.64, 83.052000000000007, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(100.28, 82.572000000000017, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(99.920000000000002, 82.091999999999999, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(99.56, 81.612000000000023, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(99.2, 81.132000000000005, PriceLevelStyle.Solid, 2));
            // Second step of 0.46 (81.132 to 80.672), then 0.50 (to 80.172).
            Panel.SetPriceLevels(new PriceLevel(98.84, 80.671999999999997, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(98.48, 80.171999999999997, PriceLevelStyle.Solid, 2));
            // Here both values fall by 0.48: 98.48 to 98, and 80.172 to 79.692.
            Panel.SetPriceLevels(new PriceLevel(98, 79.691999999999979, PriceLevelStyle.Solid, 2));
            // First step of 0.24 (98 to 97.76), after which the first steps grow.
            Panel.SetPriceLevels(new PriceLevel(97.760000000000005, 79.211999999999989, PriceLevelStyle.Solid, 2));
            // The first steps are now 0.72 (97.76 to 97.04, then to 96.32).
            Panel.SetPriceLevels(new PriceLevel(97.040000000000006, 78.731999999999943, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(96.32, 78.251999999999953, PriceLevelStyle.Solid, 2));
            // First steps of 1.44 begin: 96.32 to 94.88, then 93.44 and 92.0, and on down to 84.8,
            // while the second keeps near 0.48.
            Panel.SetPriceLevels(new PriceLevel(94.879999999999995, 77.771999999999991, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(93.439999999999998, 77.292000000000002, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(91.999999999999986, 76.812000000000012, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(90.559999999999988, 76.332000000000008, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(89.120000000000019, 75.85199999999999, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(87.68, 75.372000000000014, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(86.24, 74.892000000000024, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(84.800000000000011, 74.412000000000006, PriceLevelStyle.Solid, 2));
            // First step of 1.36 (84.8 to 83.44), then 1.44 (to 82.0).
            Panel.SetPriceLevels(new PriceLevel(83.440000000000026, 73.932000000000002, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(82.000000000000014, 73.452000000000012, PriceLevelStyle.Solid, 2));
            // The first steps become 2.0 (82.0 to 80.0) and stay at 2 down to 34, so the first
            // value closes on the second by about 1.5 per call.
            Panel.SetPriceLevels(new PriceLevel(80.000000000000014, 72.972000000000008, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(78.000000000000014, 72.492000000000004, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(76, 72.012, PriceLevelStyle.Solid, 2));
            // Second step of 0.50 (72.012 to 71.512), then 0.46 (to 71.052).
            Panel.SetPriceLevels(new PriceLevel(74, 71.511999999999986, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(72, 71.051999999999992, PriceLevelStyle.Solid, 2));
            // The first value drops below the second again: 70 against 70.572, a gap of 0.572. It
            // stays below through the last call.
            Panel.SetPriceLevels(new PriceLevel(70, 70.571999999999989, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(68, 70.072000000000003, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(66, 69.591999999999985, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(64, 69.111999999999995, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(62, 68.632000000000005, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(60.000000000000007, 68.152000000000015, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(58.000000000000007, 67.671999999999997, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(56, 67.191999999999993, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(54, 66.712000000000003, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(52, 66.232000000000028, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(50, 65.772000000000006, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(48, 65.272000000000006, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(46, 64.79199999999996, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(44, 64.312000000000026, PriceLevelStyle.Solid, 2));
            // The second step here is 0.48 (64.312 to 63.832), then 0.482 (to 63.35).
            Panel.SetPriceLevels(new PriceLevel(42, 63.831999999999844, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(40, 63.350000000000009, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(38, 62.871199999999949, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(36, 62.391999999999918, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(34, 61.911999999999878, PriceLevelStyle.Solid, 2));
            // The first steps shrink to 1.2 (34 to 32.8), then to 0.8 per call down to 23.2.
            Panel.SetPriceLevels(new PriceLevel(32.800000000000004, 61.43199999999998, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(32, 60.952000000000048, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(31.200000000000003, 60.47199999999998, PriceLevelStyle.Solid, 2));
            // Second step of 0.482 (60.472 to 59.99), then 0.478 (to 59.512).
            Panel.SetPriceLevels(new PriceLevel(30.400000000000002, 59.989999999999867, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(29.6, 59.511999999999851, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(28.8, 59.032000000000046, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(28, 58.551199999999921, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(27.2, 58.071199999999962, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(26.400000000000002, 57.591999999999971, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(25.6, 57.111999999999931, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(24.8, 56.632000000000012, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(24.000000000000004, 56.15199999999996, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(23.200000000000003, 55.672000000000033, PriceLevelStyle.Solid, 2));
            // First steps of 0.72 (23.2 to 22.48 to 21.76), while the second drops 0.50 then 0.46
            // (55.672 to 55.172 to 54.712).
            Panel.SetPriceLevels(new PriceLevel(22.480000000000004, 55.172000000000026, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(21.760000000000002, 54.71200000000001, PriceLevelStyle.Solid, 2));
            // First steps of 0.68 (21.76 to 21.08 to 20.40). The second steps are 0.4848 then
            // 0.4752, together 0.96.
            Panel.SetPriceLevels(new PriceLevel(21.080000000000002, 54.227199999999982, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(20.400000000000002, 53.75199999999998, PriceLevelStyle.Solid, 2));
            // First step of 0.64 (20.40 to 19.76), then 0.48 per call from 19.76 down to 16.40.
            Panel.SetPriceLevels(new PriceLevel(19.760000000000002, 53.272000000000048, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(19.280000000000001, 52.791999999999839, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(18.800000000000001, 52.311999999999962, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(18.32, 51.831999999999873, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(17.84, 51.352000000000075, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(17.36, 50.87199999999993, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(16.88, 50.391199999999955, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(16.400000000000002, 49.911999999999899, PriceLevelStyle.Solid, 2));
            // The first steps drop to 0.32 (16.40 to 16.08) and continue at that size down to
            // 13.84.
            Panel.SetPriceLevels(new PriceLevel(16.080000000000002, 49.432000000000045, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(15.760000000000002, 48.951999999999864, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(15.440000000000001, 48.472000000000037, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(15.120000000000001, 47.991999999999933, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(14.800000000000001, 47.511999999999958, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(14.48, 47.051999999999907, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(14.16, 46.551999999999907, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(13.84, 46.072000000000031, PriceLevelStyle.Solid, 2));
            // A short run of uneven steps: the first value moves 0.24 then 0.08 (13.84 to 13.60 to
            // 13.52), and the second 0.20 then 0.28 (46.072 to 45.872 to 45.592).
            Panel.SetPriceLevels(new PriceLevel(13.600000000000001, 45.87199999999993, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(13.520000000000001, 45.591999999999857, PriceLevelStyle.Solid, 2));
            // The second step returns to 0.48 (45.592 to 45.112) with a first step of 0.24 (13.52
            // to 13.28). First steps of 0.32 then run down to 9.12.
            Panel.SetPriceLevels(new PriceLevel(13.280000000000001, 45.111999999999988, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(12.96, 44.631999999999898, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(12.64, 44.15199999999993, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(12.32, 43.671999999999898, PriceLevelStyle.Solid, 2));
            // Second step of 0.4808 (43.672 to 43.1912).
            Panel.SetPriceLevels(new PriceLevel(12, 43.191199999999931, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(11.68, 42.711999999999975, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(11.36, 42.23199999999998, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(11.040000000000001, 41.751999999999846, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(10.720000000000001, 41.271199999999965, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(10.4, 40.791200000000003, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(10.08, 40.31200000000016, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(9.7600000000000016, 39.831999999999851, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(9.4400000000000013, 39.350999999999971, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(9.1200000000000028, 38.871999999999865, PriceLevelStyle.Solid, 2));
            // The first steps shrink to 0.24, 0.16 and 0.08 over three calls (9.12 to 8.88 to 8.72
            // to 8.64), summing to 0.48.
            Panel.SetPriceLevels(new PriceLevel(8.8800000000000008, 38.392000000000024, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(8.7199999999999989, 37.912000000000006, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(8.64, 37.431999999999874, PriceLevelStyle.Solid, 2));
            // The first steps return to 0.32 (8.64 to 8.32) and run down to 5.76.
            Panel.SetPriceLevels(new PriceLevel(8.3199999999999985, 36.951999999999899, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(7.9999999999999991, 36.471999999999923, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(7.6799999999999979, 35.991999999999891, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(7.3599999999999985, 35.512000000000022, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(7.0399999999999991, 35.032000000000053, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(6.7199999999999989, 34.551999999999857, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(6.4, 34.072000000000003, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(6.08, 33.591999999999871, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(5.76, 33.111999999999938, PriceLevelStyle.Solid, 2));
            // First steps of 0.96 (5.76 to 4.80, then 3.84, 2.88 and 1.92).
            Panel.SetPriceLevels(new PriceLevel(4.8000000000000007, 32.63199999999995, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(3.8400000000000003, 32.151999999999873, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(2.88, 31.672000000000025, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(1.92, 31.192000000000021, PriceLevelStyle.Solid, 2));
            // First step of 0.20 (1.92 to 1.72), then 0.20 and 0.16, then three steps of 0.12 down
            // to 1.0.
            Panel.SetPriceLevels(new PriceLevel(1.7200000000000002, 30.711999999999961, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(1.5200000000000002, 30.231199999999898, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(1.36, 29.751999999999928, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(1.24, 29.272000000000006, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(1.1200000000000001, 28.791999999999938, PriceLevelStyle.Solid, 2));
            // Second step of 0.50 (28.792 to 28.292), then 0.46 (to 27.832).
            Panel.SetPriceLevels(new PriceLevel(1, 28.292000000000048, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(0.88, 27.831999999999883, PriceLevelStyle.Solid, 2));
            // First steps of 0.08 (0.88 to 0.80 to 0.72 to 0.64).
            Panel.SetPriceLevels(new PriceLevel(0.8, 27.351999999999851, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(0.72000000000000008, 26.872000000000028, PriceLevelStyle.Solid, 2));
            Panel.SetPriceLevels(new PriceLevel(0.64, 26.391999999999903, PriceLevelStyle.Solid, 2));
            // Last level: 0.6 against 25.912, a gap of 25.312. The first value fell 0.04 from
            // 0.64.
            Panel.SetPriceLevels(new PriceLevel(0.6, 25.911999999999875, PriceLevelStyle.Solid, 2));
            // Logs a newline, then the names for keys 2, 5 and 92 (each passed with modifier value
            // 1) run together, then " / " and a.bj.쑻쑫(). A null name from GetHotkeyText adds
            // nothing, because string concatenation treats null as empty.
            TradingPlatform.BusinessLayer.Core.Instance.Loggers.Log(Environment.NewLine + GetHotkeyText((NativeKey)2, (NativeModifierKeys)1) + GetHotkeyText((NativeKey)5, (NativeModifierKeys)1) + GetHotkeyText((NativeKey)92, (NativeModifierKeys)1) + " / " + a.bj.쑻쑫());
            return true;
        }

        /// <summary>
        /// Builds an uppercase display name for a key. modifierKeys only enters the zero test, and
        /// with key 2, 5 or 92 that test fails whatever the modifier, so the result depends on the
        /// key alone.
        /// </summary>
        private static string GetHotkeyText(NativeKey key, NativeModifierKeys modifierKeys)
        {
            // When both are zero the result is null rather than text, and a caller concatenating
            // it gets nothing for this key.
            if (key == 0 && modifierKeys == 0)
            {
                return null;
            }

            // An empty modifier set. OR-ing it with the modifier derived from key leaves just that
            // modifier, since default | x equals x for any enum value.
            NativeModifierKeys noModifiers = default(NativeModifierKeys);
            // An ordinary key uses its own friendly name. A modifier key is turned into its
            // modifier flag, named through NativeModifierKeysExtensions.GetFriendlyName, and given
            // the suffix a.bj.쒟().
            string text = !key.IsModifierKey()
                ? key.GetFriendlyName()
                : NativeModifierKeysExtensions.GetFriendlyName(noModifiers, noModifiers | noModifiers.GetNativeModifierKey(key)) + a.bj.쒟();
            // ?. keeps a null name null instead of throwing, and ToUpperInvariant gives the same
            // casing under every culture.
            return text?.ToUpperInvariant();
        }
    }
}
