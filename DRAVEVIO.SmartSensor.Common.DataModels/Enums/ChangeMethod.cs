/*
 * Add, Update, Delete and Get are 0 to 3; the rest are aliases of Add, Update or Get.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum ChangeMethod
    {
        Add,
        Update,
        Delete,
        Get,
        Create = Add,
        Added = Add,
        Insert = Add,
        Post = Add,
        Updated = Update,
        Load = Get
    }
}
