using System.Collections.Generic;
using System.Linq;

namespace FenraNo.CustomControls.ToothSelector.Model
{
    /// <summary>
    /// Orders FDI tooth numbers (quadrant digit, then tooth digit) and tells which quadrants a set of teeth spans.
    /// </summary>
    public class ToothComparer : IComparer<int>
    {
        public int Compare(int x, int y)
        {
            return x.CompareTo(y);
        }

        /// <summary>The distinct quadrants (first digit) of the teeth, in the order met; numbers below 1 (no tooth) are left out.</summary>
        public List<int> GetQuadrants(IEnumerable<int> toothNumbers)
        {
            return toothNumbers.Where(t => t > 0).Select(t => t / 10).Distinct().ToList();
        }
    }
}
