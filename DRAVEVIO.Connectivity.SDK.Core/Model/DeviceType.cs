/*
 * Base for device kinds, where two instances are equal when both have the same non-null ID string;
 * a null ID equals nothing, not even itself.
 */
namespace DRAVEVIO.Connectivity.SDK.Core.Model
{
    public abstract class DeviceType
    {
        public abstract string ID { get; }
        public abstract bool HasScanData { get; }

        public override bool Equals(object obj)
        {
            var deviceType = obj as DeviceType;
            return deviceType != null && ID != null && ID.Equals(deviceType.ID);
        }

        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }
    }
}
