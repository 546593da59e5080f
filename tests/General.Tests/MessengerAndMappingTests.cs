/*
 * Checks two shared services. ViewMessenger routes a broadcast by message kind and target through
 * static registrations. MappingConfig reads a mapping file and renames dictionary keys. The
 * messenger test deregisters its targets in finally because the registrations are process-wide and
 * would otherwise reach other tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Galsarel.General.Configuration;
using Galsarel.General.Messenger;
using Xunit;

namespace General.Tests
{
    public class MessengerAndMappingTests
    {
        [Fact]
        public void BroadcastReachesOnlyAddressedTargetsThatWantTheMessage()
        {
            var received = new List<string>();
            ViewMessenger.Register(ViewTarget.TestClassB, (s, e) => received.Add("B:" + e.Data), ViewMessage.SampleCommand);
            ViewMessenger.Register(ViewTarget.TestClassC, (s, e) => received.Add("C:" + e.Data), ViewMessage.SampleCommand);
            ViewMessenger.Register(ViewTarget.TestClassD, (s, e) => received.Add("D:" + e.Data), ViewMessage.SettingChanged);
            try
            {
                // Only B is addressed here. C wants SampleCommand but is not the target, and D
                // wants only SettingChanged.
                ViewMessenger.BroadcastAndWait(ViewMessage.SampleCommand, "one", ViewTarget.TestClassB);
                // With no target, every handler registered for SampleCommand is reached: B and C,
                // but not D.
                ViewMessenger.BroadcastAndWait(ViewMessage.SampleCommand, "all");
                ViewMessenger.Deregister(ViewTarget.TestClassC);
                // ViewTarget.Any acts like no target. After C's deregistration, only B answers.
                ViewMessenger.BroadcastAndWait(ViewMessage.SampleCommand, "any", ViewTarget.Any);
                // Addressed to the deregistered C, this broadcast must reach no handler, because
                // the expected list gains nothing from it.
                ViewMessenger.BroadcastAndWait(ViewMessage.SampleCommand, ViewTarget.TestClassC);
                // BroadcastAndWait returns after delivery, so the list can be checked at once.
                Assert.Equal(new[] { "B:one", "B:all", "C:all", "B:any" }, received);

                var done = new System.Threading.ManualResetEventSlim();
                ViewMessenger.Register(ViewTarget.TestClassE, (s, e) => done.Set(), ViewMessage.SampleCommand);
                // Broadcast does not wait, so delivery is observed through the event, with a
                // five-second limit.
                ViewMessenger.Broadcast(ViewMessage.SampleCommand, null, ViewTarget.TestClassE);
                Assert.True(done.Wait(5000));
            }
            finally
            {
                foreach (var target in new[] { ViewTarget.TestClassB, ViewTarget.TestClassC, ViewTarget.TestClassD, ViewTarget.TestClassE })
                    ViewMessenger.Deregister(target);
            }
        }

        [Fact]
        public void MappingFileRenamesProperties()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "<GalsarelMappingConfig><Mappings><Mapping From=\"From\" To=\"Author\" /><Mapping From=\"Subject\" To=\"Title\" /></Mappings></GalsarelMappingConfig>");
            try
            {
                // From is renamed to Author, while To keeps its own key. Subject is absent from
                // the input, so Title is never added.
                var mapped = MappingConfig.Read(path).AddMappedProperties(new Dictionary<string, object> { { "From", "Ann" }, { "To", "Bob" } });
                Assert.Equal("Ann", mapped["Author"]);
                Assert.Equal("Bob", mapped["To"]);
                Assert.False(mapped.ContainsKey("Title"));
                // A missing file yields a config whose Mappings is null rather than an exception.
                Assert.Null(MappingConfig.Read(path + ".missing").Mappings);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
