/*
 * Enumerates Baidu push event kinds: binding, messages, notifications, and unbinding.
 */
namespace DRAVEVIO.SmartSensor.Apps.Droid.NotificationService
{
    internal enum BaiduEventType
    {
        Bind,
        Message,
        NotificationArrived,
        NotificationClicked,
        Unbind,
    }
}
