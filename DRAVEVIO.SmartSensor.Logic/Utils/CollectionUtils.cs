using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public static class CollectionUtils
    {
        /// <summary>
        /// Makes the collection hold exactly the given items, in their order.
        /// </summary>
        public static void UpdateWith<T>(this IList<T> target, IEnumerable<T> items)
        {
            // Items are copied before Clear, so passing the target itself, or a query over it,
            // still works. A null items argument leaves the target empty.
            var list = items?.ToList() ?? new List<T>();
            target.Clear();
            foreach (var item in list)
                target.Add(item);
        }
    }
}
