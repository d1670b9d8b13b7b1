using System.Collections.Generic;

namespace Selnoren.Apps.Domain.Extensions
{
    public static class IntExtensions
    {
        /// <summary>
        /// Counts from start up to and including end, so 0.StepRange(90, 10) gives 0, 10, ..., 90.
        /// </summary>
        public static IEnumerable<int> StepRange(this int start, int end, int step)
        {
            for (var i = start; i <= end; i += step)
            {
                yield return i;
            }
        }
    }
}
