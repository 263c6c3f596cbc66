/*
 * Reports missing permissions; IsOK is true when the list is null or empty, so the shared Ok
 * instance, built with a null list, always reports OK.
 */
using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Core.Model
{
    public class PermissionsState
    {
        public PermissionsState(string[] missingPermissions = default)
        {
            MissingPermissions = missingPermissions;
        }

        public static PermissionsState Ok { get; } = new PermissionsState();

        public bool IsOK => MissingPermissions?.Any() != true;
        public string[] MissingPermissions { get; private set; }
    }
}
