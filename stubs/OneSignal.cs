// Stand-in for the OneSignal push SDK, for GameManager.Start: initialising prints what it was given.
// No notification ever arrives.
using System;

public class OSNotificationOpenedResult { }

public class OneSignal
{
    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public static UnityBuilder StartInit(string appID) => new UnityBuilder { appID = appID };

    public class UnityBuilder
    {
        internal string appID;
        NotificationOpened opened;

        public UnityBuilder HandleNotificationOpened(NotificationOpened handler)
        {
            opened = handler;
            return this;
        }

        public void EndInit() => Console.WriteLine("OneSignal initialised: " + appID + (opened != null ? ", notification-opened handler set" : ""));
    }
}
