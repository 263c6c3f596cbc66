using System;
using System.Runtime.CompilerServices;

namespace DRAVEVIO.Connectivity.SDK.Core.Utils
{
    /// <summary>
    /// Base class for extendable enum implementations. To be used as a base for any extandable enum classes.
    /// </summary>
    public abstract class ExtendableEnum<T> where T : ExtendableEnum<T>, new()
    {
        /// <summary>
        /// CallerMemberName fills id with the name of the calling member, such as the static
        /// property declaring the value, and that name becomes the ID.
        /// </summary>
        protected static T CreateValue([CallerMemberName] string id = null)
        {
            // Only reachable when a caller passes null explicitly.
            if (id == null)
            {
                throw new NotSupportedException("ID cannot be null");
            }

            var value = new T
            {
                ID = id
            };
            return value;
        }

        /// <summary>
        /// ID of the value.
        /// </summary>
        public string ID { get; private set; }
    }
}
