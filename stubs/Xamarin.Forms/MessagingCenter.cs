// Stand-in for Xamarin.Forms (the UI host): MessagingCenter, an in-process publish/subscribe.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Forms
{
    public static class MessagingCenter
    {
        private class Subscription
        {
            public WeakReference Subscriber;
            public string Message;
            public Type SenderType;
            public Action<object> Callback;
        }

        private static readonly List<Subscription> Subscriptions = new List<Subscription>();

        public static void Send<TSender>(TSender sender, string message) where TSender : class
        {
            List<Subscription> targets;
            lock (Subscriptions)
            {
                Subscriptions.RemoveAll(s => !s.Subscriber.IsAlive);
                targets = Subscriptions.Where(s => s.Message == message && s.SenderType == typeof(TSender)).ToList();
            }
            foreach (var target in targets)
                target.Callback(sender);
        }

        public static void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class
        {
            if (subscriber == null) throw new ArgumentNullException(nameof(subscriber));
            if (callback == null) throw new ArgumentNullException(nameof(callback));
            lock (Subscriptions)
            {
                Subscriptions.Add(new Subscription
                {
                    Subscriber = new WeakReference(subscriber),
                    Message = message,
                    SenderType = typeof(TSender),
                    Callback = sender =>
                    {
                        if (source == null || ReferenceEquals(source, sender))
                            callback((TSender)sender);
                    }
                });
            }
        }

        public static void Unsubscribe<TSender>(object subscriber, string message) where TSender : class
        {
            lock (Subscriptions)
            {
                Subscriptions.RemoveAll(s => s.Message == message && s.SenderType == typeof(TSender)
                                             && (!s.Subscriber.IsAlive || ReferenceEquals(s.Subscriber.Target, subscriber)));
            }
        }
    }
}
