/*
 * Defines the callback signature for repository changes and the kinds of change it reports.
 */
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb
{
    public delegate void RepositoryModifiedEventHandler<TData>(RepositoryModifyAction action, IEnumerable<TData> elements);

    public enum RepositoryModifyAction
    {
        Initialize,
        AddOrUpdate,
        Remove,
        Clear,
        /// <summary>
        /// Each alias has the same numeric value as the member it is set to, so the two compare
        /// equal.
        /// </summary>
        UpdateAll = Initialize,
        Add = AddOrUpdate,
        Update = Remove,
        Delete = Clear
    }
}
