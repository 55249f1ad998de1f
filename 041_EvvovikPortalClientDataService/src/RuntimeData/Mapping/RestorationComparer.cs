using System.Collections.Generic;
using System.Linq;
using Evvovik.PortalClient.Domain.Model;

namespace Evvovik.PortalClient.DataService.RuntimeData.Mapping
{
    /// <summary>
    /// Orders the restorations of an imported order by their lowest tooth number, so that their
    /// SortOrder follows the dental arch; restorations without elements come last. The order
    /// converters sort with it before they number the restorations. No file held it; written from
    /// its callers.
    /// </summary>
    public class RestorationComparer : IComparer<Restoration>
    {
        public int Compare(Restoration x, Restoration y)
        {
            return lowestToothNumber(x).CompareTo(lowestToothNumber(y));
        }

        private static int lowestToothNumber(Restoration restoration)
        {
            return restoration?.RestorationElements != null && restoration.RestorationElements.Count > 0
                ? restoration.RestorationElements.Min(element => element.ToothNumber)
                : int.MaxValue;
        }
    }
}
