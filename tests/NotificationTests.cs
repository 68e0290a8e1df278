/*
 * Exercises NotificationManager dispatch. Filters are consulted newest first, and a notification
 * reaches only the filters it matches. A proceed request denied by one callback is not passed to
 * filters registered before it. Each manager logs into a StringWriter.
 */
using System.Collections.Generic;
using System.IO;
using Fenlelio.Notification;
using Xunit;

namespace Fenlelio.Tests
{
    public class NotificationTests
    {
        [Fact]
        public void NotificationReachesOnlyMatchingFiltersNewestFirst()
        {
            var calls = new List<string>();
            // The log goes to a StringWriter so its text can be read back with ToString, as the
            // second test does.
            var manager = new NotificationManager { LogWriter = new StringWriter() };
            manager.AddNotificationFilter(new NotificationFilterCatchAll(), n => calls.Add("all"));
            manager.AddNotificationFilter(typeof(Notification.Notification), false, n => calls.Add("base"));
            manager.AddNotificationFilter(typeof(NotificationAnnounce), true, n => calls.Add("announce"));

            var request = new NotificationDataRequest(this);
            manager.MakeNotification(request);
            // The base-type filter, added after the catch-all, is called before it, and the
            // announce filter does not match a data request.
            Assert.Equal(new[] { "base", "all" }, calls);
            // CallbackCount equals the two callbacks that ran.
            Assert.Equal(2, request.CallbackCount);

            calls.Clear();
            manager.MakeNotification(new NotificationAnnounce(this));
            Assert.Equal(new[] { "announce", "base", "all" }, calls);
        }

        [Fact]
        public void DeniedProceedRequestStopsLaterFilters()
        {
            var calls = new List<string>();
            var manager = new NotificationManager { LogWriter = new StringWriter() };
            manager.AddNotificationFilter(typeof(NotificationProceedRequest), true, n => calls.Add("older"));
            var deny = new NotificationFilterCatchAll();
            // Added last, this catch-all is consulted first and denies the request.
            manager.AddNotificationFilter(deny, n => { calls.Add("deny"); ((NotificationProceedRequest)n).AllowRequest = false; });

            var request = new NotificationProceedRequest(null);
            manager.MakeNotification(request);
            Assert.False(request.AllowRequest);
            // Once the request is denied, the older filter is not called and the denial is logged.
            Assert.Equal(new[] { "deny" }, calls);
            Assert.Contains("PROCEED REQUEST DENIED", manager.LogWriter.ToString());

            // Removing the deny filter lets the next request reach the older one; calls was not
            // cleared, so it holds both runs.
            manager.ClearNotificationFilters(deny);
            manager.MakeNotification(new NotificationProceedRequest(null));
            Assert.Equal(new[] { "deny", "older" }, calls);
        }
    }
}
