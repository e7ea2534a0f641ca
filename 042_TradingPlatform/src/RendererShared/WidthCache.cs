/*
 * Keeps a running maximum width per string id. Update stores the first width it sees and
 * afterwards returns the larger of the stored and new widths, so a width never shrinks until Clear
 * empties the map.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RendererShared
{
    class WidthCache
    {
        /// <summary>
        /// Id -> Width. 
        /// Cleared when the font changes
        /// </summary>
        private Dictionary<string, int> widths;

        public WidthCache()
        {
            widths = new Dictionary<string, int>();
        }

        /// <summary>
        /// Example: Update("a", 40) returns 40, then Update("a", 25) returns 40, then Update("a",
        /// 60) stores and returns 60.
        /// </summary>
        public int Update(string id, int width)
        {
            if (this.Contains(id))
            {
                return this.UpdateMax(id, width);
            }

            this.Add(id, width);
            return width;
        }


        public void Clear()
        {
            widths.Clear();
        }

        private bool Contains(string id)
        {
            return widths.ContainsKey(id);
        }

        private void Add(string id, int width)
        {
            widths.Add(id, width);
        }

        private int UpdateMax(string id, int width)
        {
            // Stores the larger value back, so later calls compare against the highest width so
            // far.
            var maxWidth = Math.Max(width, widths[id]);
            widths[id] = maxWidth;

            return maxWidth;
        }
    }
}
