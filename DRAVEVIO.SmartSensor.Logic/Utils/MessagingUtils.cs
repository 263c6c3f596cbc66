/*
 * Thin static wrappers over Xamarin.Forms MessagingCenter let callers send, subscribe to and
 * unsubscribe from messages keyed by sender type and string id without referencing Xamarin.Forms
 * directly.
 */
using System;
using xForms = Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public static class MessagingUtils
    {
        public static void Send<TSender>(TSender sender, string id) where TSender : class
        {
            xForms.MessagingCenter.Send(sender, id);
        }

        /// <summary>
        /// A non-null source limits the callback to messages sent by that instance. Null accepts
        /// any sender of type TSender.
        /// </summary>
        public static void Subscribe<TSender>(object subscriber, string id, Action<TSender> callback, TSender source = null) where TSender : class
        {
            xForms.MessagingCenter.Subscribe(subscriber, id, callback, source);
        }

        /// <summary>
        /// TSender and id must match the subscription for it to be removed.
        /// </summary>
        public static void Unsubscribe<TSender>(object subscriber, string id) where TSender : class
        {
            xForms.MessagingCenter.Unsubscribe<TSender>(subscriber, id);
        }
    }
}
