using System;
using System.Collections.Generic;
using System.Reflection;
using PatcherStub;
using UNPATCHERLib;
using Xunit;

namespace Tests
{
    public class PatcherEventsTests
    {
        // The provider is internal: the runtime makes it from the ComEventInterface attribute of
        // _IPatcherEvents_Event, and so does this test.
        static _IPatcherEvents_Event Provider(object container)
        {
            Type type = typeof(_IPatcherEvents_Event).Assembly.GetType("UNPATCHERLib._IPatcherEvents_EventProvider");
            return (_IPatcherEvents_Event)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, new object[] { container }, null);
        }

        [Fact]
        public void OnProgressReachesEveryHandlerAndRemovalUnadvisesItsOwnCookie()
        {
            var container = new PatcherEventsContainer();
            _IPatcherEvents_Event events = Provider(container);
            var seen = new List<string>();
            _IPatcherEvents_OnProgressEventHandler first = (cur, max) => seen.Add("first " + cur + "/" + max);
            _IPatcherEvents_OnProgressEventHandler second = (cur, max) => seen.Add("second " + cur + "/" + max);

            events.OnProgress += first;
            events.OnProgress += second;
            container.RaiseOnProgress(3, 10);
            Assert.Equal(new[] { "first 3/10", "second 3/10" }, seen);
            Assert.Equal(new[] { 1, 2 }, container.Cookies);
            Assert.Equal(1, container.FindCount);

            events.OnProgress -= first;
            Assert.Equal(new[] { 2 }, container.Cookies);
            Assert.NotEqual(0, container.PointReferences);

            events.OnProgress -= second;
            Assert.Empty(container.Cookies);
            Assert.Equal(0, container.PointReferences);
            events.OnProgress -= second;

            events.OnProgress += first;
            Assert.Equal(2, container.FindCount);
            seen.Clear();
            container.RaiseOnProgress(10, 10);
            Assert.Equal(new[] { "first 10/10" }, seen);
        }

        [Fact]
        public void DisposeUnadvisesAllSinksAndReleasesThePoint()
        {
            var container = new PatcherEventsContainer();
            _IPatcherEvents_Event events = Provider(container);
            events.OnProgress += (cur, max) => { };
            events.OnProgress += (cur, max) => { };

            ((IDisposable)events).Dispose();

            Assert.Empty(container.Cookies);
            Assert.Equal(0, container.PointReferences);
        }
    }
}
