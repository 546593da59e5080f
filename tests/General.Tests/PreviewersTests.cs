using Galsarel.General.Previewers;
using Microsoft.Win32;
using Xunit;

namespace General.Tests
{
    /// <summary>
    /// The preview handlers that Windows registers, here in Mono's registry files (tests/run points MONO_REGISTRY_PATH at
    /// a folder of the run's own); the test's keys are removed again.
    /// </summary>
    public class PreviewersTests
    {
        private const string HandlerId = "{0B0E7C61-5E1A-4C3A-9E55-7A1D2C3B4E5F}";
        private const string HandlersKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\PreviewHandlers";

        [Fact]
        public void RegisteredPreviewHandlersAreLoadedOnce()
        {
            using (RegistryKey handlers = Registry.LocalMachine.CreateSubKey(HandlersKey))
                handlers.SetValue(HandlerId, "Test Previewer");
            using (RegistryKey extension = Registry.ClassesRoot.CreateSubKey(@".gsltest\shellex\{8895b1c6-b41f-4c1c-a562-0d564250836f}"))
                extension.SetValue("", HandlerId);
            try
            {
                Assert.True(PreviewersManager.Instance.PreviewersLoaded);
                Assert.Equal("Test Previewer", PreviewersManager.Instance[".gsltest"].Handler.Name);
            }
            finally
            {
                Registry.ClassesRoot.DeleteSubKeyTree(".gsltest");
                using (RegistryKey handlers = Registry.LocalMachine.OpenSubKey(HandlersKey, true))
                    handlers.DeleteValue(HandlerId);
            }
        }
    }
}
