/*
 * Exercises four foundation pieces: an automation entry point reached by reflection, activation
 * documents exported to and reloaded from temporary XML files, the event-log provider writing into
 * a folder named by MONO_EVENTLOG_TYPE, and the ContentAttributes lookups by type and name. The
 * test classes share no state, and the activation tests delete the files they create.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using Galsarel.Activation;
using Galsarel.Diagnostics.Logging;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Xunit;

namespace Foundation.Tests
{
    public class AutomationProgramTests
    {
        [Fact]
        public void MainWithoutRestartDoesNothing()
        {
            var args = new[] { "Unknown" };
            // Main is static and non-public, so it is found by name through reflection on the
            // assembly that holds OutlookOnline.ComContainer. The test passes only if invoking it
            // with an unrecognised argument throws nothing.
            var main = typeof(OutlookOnline.ComContainer).Assembly.GetType("Galsarel.Util.Automation.Program")
                .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            // A null target suits a static method. The args array is wrapped in an object array so
            // that it becomes Main's single string[] parameter instead of being spread out as the
            // argument list.
            main.Invoke(null, new object[] { args });
        }
    }

    public class ActivationDocumentTests
    {
        [Fact]
        public void ResultDocumentIsWrittenAndReadBack()
        {
            var info = new ActivationInformation { ResultCode = ActivationResultCode.Success, ResultMessage = "ok", ActivationCount = 2, LicenseKey = "KEY", Authentication = "AUTH", Sequence = "7" };
            // The exported content comes from ActivationDocument, which is built from the same
            // information, so the XML read back should reflect info.
            var task = new ActivationTask(info) { ActivationDocument = info.getActivationDocument() };
            // A GUID file name in the temp folder keeps repeated runs from colliding.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            task.ExportActivationFile(path);

            var doc = new XmlDocument();
            doc.Load(path);
            // The file is deleted right after loading, before any assertion can fail and leave it
            // behind.
            File.Delete(path);
            var root = doc.SelectSingleNode("/" + ActivationXmlTags.XMLTAG_ACTIVATION_DOCUMENT);
            // Success is expected to serialize as "0". ResultMessage and Sequence are set but not
            // checked.
            Assert.Equal("0", root[ActivationXmlTags.XMLTAG_RESULT_CODE].InnerText);
            Assert.Equal("2", root[ActivationXmlTags.XMLTAG_ACTIVATION_COUNT].InnerText);
            Assert.Equal("KEY", root[ActivationXmlTags.XMLTAG_LICENSE].InnerText);
            Assert.Equal("AUTH", root[ActivationXmlTags.XMLTAG_AUTHENTICATION].InnerText);
        }

        [Fact]
        public void RequestRoundTripsAndRejectsAnotherRoot()
        {
            var info = new ActivationInformation("1.0", "MID", "user", "org", "a@b.c", "KEY", true, false, null, null, null, null);
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            // ExportActivationRequest writes a request file, and LoadActivationRequest(path)
            // parses it back into a new task whose ActivationInfo is compared field by field.
            new ActivationTask(info).ExportActivationRequest(path);
            var loaded = ActivationTask.LoadActivationRequest(path).ActivationInfo;
            File.Delete(path);
            // Both sides are packed into object arrays so that one assertion compares all eight
            // values in order, including the two flags and the client version passed first to the
            // constructor.
            Assert.Equal(new object[] { "MID", "user", "org", "a@b.c", "KEY", true, false, "1.0" },
                new object[] { loaded.MachineId, loaded.UserName, loaded.Organization, loaded.Email, loaded.LicenseKey, loaded.SendProductInfo, loaded.SendSalesInfo, loaded.ClientVersion });

            var other = new XmlDocument();
            other.LoadXml("<Other><MachineId>x</MachineId></Other>");
            // The XmlDocument overload must throw ApplicationException for a root other than the
            // request tag, even though the document has a MachineId child.
            Assert.Throws<ApplicationException>(() => ActivationTask.LoadActivationRequest(other));
        }
    }

    public class EventLoggingProviderTests
    {
        [Fact]
        public void EntryIsWrittenToTheEventLog()
        {
            string dir = Path.Combine(Path.GetTempPath(), "eventlog-" + Guid.NewGuid());
            // With local:<dir>, Mono's EventLog keeps its entries as files under dir, so the test
            // can read them back as text.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + dir);
            // Error formats the message with its arguments, so "disk {0} is full" with "C" is
            // expected to appear as "disk C is full".
            EventLoggingProvider.Instance.Error("disk {0} is full", "C");
            // Every file under the folder is read and concatenated, so the test does not depend on
            // how Mono lays out its log files.
            string text = string.Concat(Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Select(File.ReadAllText));
            Assert.Contains("disk C is full", text);
        }
    }

    public class ContentAttributesTests
    {
        /// <summary>
        /// A minimal IContentAttribute whose ID is fixed at construction, so one instance keeps the
        /// same ID through Add, Remove and the duplicate check.
        /// </summary>
        class Attr : IContentAttribute
        {
            public Guid ID { get; } = Guid.NewGuid();
            public string Name { get; set; }
            public AttributeTypes Type { get; set; }
        }

        [Fact]
        public void LookupsFollowTypeNameAndIdRules()
        {
            var attrs = new ContentAttributes();
            var account = new Attr { Name = "acct", Type = AttributeTypes.Account };
            attrs.Add(account);
            attrs.Add(new Attr { Name = "root", Type = AttributeTypes.Root });

            Assert.Same(account, attrs[AttributeTypes.Account]);
            Assert.False(attrs.ContainsType(AttributeTypes.Stream));
            // The indexer throws InvalidOperationException for a type with no attribute, while
            // ContainsType only reports false.
            Assert.Throws<InvalidOperationException>(() => attrs[AttributeTypes.Stream]);
            // FindName is case-sensitive: "ACCT" does not find "acct".
            Assert.Null(attrs.FindName("ACCT"));
            // Adding the same instance a second time throws ArgumentException.
            Assert.Throws<ArgumentException>(() => attrs.Add(account));
            attrs.Remove(account);
            // A second Remove of an attribute that is already gone must not throw.
            attrs.Remove(account);
            Assert.False(attrs.ContainsName("acct"));
        }
    }
}
