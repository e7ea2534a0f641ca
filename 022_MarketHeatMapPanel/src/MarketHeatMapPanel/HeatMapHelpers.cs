/*
 * Tiles a rectangle with one rectangle per value, in the squarified treemap manner. Squarify
 * repeatedly lets GetRowRect take values from the front of the list while the worst aspect ratio
 * keeps falling. NextSlice then lays that run out as a strip and shrinks the space left through
 * HeatMapHelpers. Rectangles come back in value order, so rectangle i belongs to value i.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace MarketHeatMapPanel
{
    /// <summary>
    /// Tracks the part of the area not yet covered; as a struct it is passed by ref, so each shrink
    /// reaches the caller.
    /// </summary>
    internal struct HeatMapHelpers
    {
        public Rectangle SpaceLeft;
        public HeatMapHelpers(Rectangle area)
        {
            SpaceLeft = area;
        }
        /// <summary>
        /// n is an absolute x coordinate: the left edge jumps to it while the right edge stays put,
        /// e.g. X 0, width 6, n 3 gives X 3, width 3.
        /// </summary>
        public void LeftSliceMove(int n)
        {
            SpaceLeft.Width -= (n - SpaceLeft.X);
            SpaceLeft.X = n;
        }

        public void TopSliceMove(int n)
        {
            SpaceLeft.Height -= (n - SpaceLeft.Y);
            SpaceLeft.Y = n;
        }

        public int GetMinSize()
        {
            return System.Math.Min(SpaceLeft.Width, SpaceLeft.Height);
        }
    }

    static class HeatMapSquarifier
    {
        /// <summary>
        /// values must hold at least one item, and the list is emptied as rows are taken, so pass a
        /// copy if the caller still needs it.
        /// </summary>
        public static List<Rectangle> Squarify(List<double> values, Rectangle area)
        {
            HeatMapHelpers data = new HeatMapHelpers(area);
            List<Rectangle> lstoRet = new List<Rectangle>();

            do
            {
                NextSlice(GetRowRect(values, ref data), ref data, ref lstoRet);
            } while (values.Count > 0);

            return lstoRet;
        }

        private static void NextSlice(List<double> slice, ref HeatMapHelpers nodeData, ref List<Rectangle> nodeList)
        {
            Rectangle tmpRect = nodeData.SpaceLeft;
            int maxX = nodeData.SpaceLeft.Right;
            int maxY = nodeData.SpaceLeft.Bottom;

            // Strips run along the shorter side: a tall space gets a row across its top, and a
            // wide or square one gets a column down its left.
            if (nodeData.SpaceLeft.Width < nodeData.SpaceLeft.Height)
            {
                // Values are taken as pixel areas: the strip is as thick as its sum divided by the
                // side length, rounded up and clamped to the space left.
                double rectHeight = System.Math.Ceiling(slice.Sum() / nodeData.SpaceLeft.Width);
                if (tmpRect.Y + rectHeight >= maxY)
                    rectHeight = maxY - tmpRect.Y;

                for (int i = 0; i < slice.Count; i++)
                {
                    double rectWidth = System.Math.Ceiling(slice[i] / rectHeight);
                    // The last item, or any item that would overrun, stretches to the far edge, so
                    // rounding leaves no gap and never spills past the area.
                    if (tmpRect.X + rectWidth > maxX || i + 1 == slice.Count)
                        rectWidth = maxX - tmpRect.X;

                    nodeList.Add(
                        new Rectangle()
                        {
                            X = tmpRect.X,
                            Y = tmpRect.Y,
                            Height = (int)System.Math.Ceiling(rectHeight),
                            Width = (int)System.Math.Ceiling(rectWidth)
                        }
                    );
                    tmpRect.X += (int)System.Math.Ceiling(rectWidth);
                }
                nodeData.TopSliceMove(tmpRect.Y + (int)System.Math.Ceiling(rectHeight));
            }
            else
            {
                // E.g. a 6×4 space with row [6, 6] gives width ceil(12/4)=3 and heights 2 and, as
                // the last item, 4-2=2; LeftSliceMove(3) then leaves a 3×4 space.
                double rectWidth = System.Math.Ceiling(slice.Sum() / nodeData.SpaceLeft.Height);
                if (tmpRect.X + rectWidth >= maxX)
                    rectWidth = maxX - tmpRect.X;

                for (int i = 0; i < slice.Count; i++)
                {
                    double rectHeight = System.Math.Ceiling(slice[i] / rectWidth);
                    if (tmpRect.Y + rectHeight > maxY || i + 1 == slice.Count)
                        rectHeight = maxY - tmpRect.Y;

                    nodeList.Add(
                        new Rectangle()
                        {
                            X = tmpRect.X,
                            Y = tmpRect.Y,
                            Height = (int)System.Math.Ceiling(rectHeight),
                            Width = (int)System.Math.Ceiling(rectWidth)
                        }
                    );
                    tmpRect.Y += (int)System.Math.Ceiling(rectHeight);
                }
                nodeData.LeftSliceMove(tmpRect.X + (int)System.Math.Ceiling(rectWidth));
            }
        }

        private static List<double> GetRowRect(List<double> rectList, ref HeatMapHelpers nodeData)
        {
            List<double> returnRect = new List<double>() { rectList[0] };
            rectList.RemoveAt(0);
            if (rectList.Count == 0)
            { return returnRect; }

            List<double> tmp = new List<double>();
            tmp.AddRange(returnRect);
            // The shorter side of the space left stays fixed for the whole row, since the strip
            // will lie along it.
            int minSize = nodeData.GetMinSize();

            do
            {
                tmp.Add(rectList[0]);
                // Stops as soon as adding the next value does not strictly lower the worst ratio;
                // the rejected value stays in rectList for the next row.
                if (!(CalculateWorstRatio(returnRect, minSize) > CalculateWorstRatio(tmp, minSize)))
                    break;

                returnRect = new List<double>();
                returnRect.AddRange(tmp);

                rectList.RemoveAt(0);
            } while (rectList.Count > 0);

            return returnRect;
        }

        /// <summary>
        /// With w the given side and s the sum, returns the larger of w²·max/s² and s²/(w²·min);
        /// for w=4, [6] gives 2.67 and [6, 6] gives 1.5, so the pair is kept.
        /// </summary>
        private static double CalculateWorstRatio(List<double> rectList, int squareRect)
        {
            double maxList = rectList.Max();
            double minList = rectList.Min();
            double squareArea = rectList.Sum();
            double squareArea_2 = squareArea * squareArea;

            double tmpRat = squareRect * squareRect;
            double ratio_1 = (tmpRat) * maxList / squareArea_2;
            double ratio_2 = squareArea_2 / (tmpRat * minList);

            return System.Math.Max(ratio_1, ratio_2);
        }
    }
}
