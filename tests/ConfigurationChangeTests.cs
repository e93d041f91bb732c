/*
 * Tests the changing side of the API against one data folder that all tests in this class share.
 * The fixture writes that folder once and records the refusals of the first
 * ConfigurationChange.Instance calls. The constructor points the environment back at the folder
 * before each test. A test changes the configuration through the single instance, then reads it
 * back with a new ConfigurationInfo to check that the change reached the data file. Changes stay
 * in the folder from one test to the next within the class.
 */
using System;
using System.IO;
using System.Linq;
using torneTec.InstallationManager.API.Internal;
using Xunit;

namespace torneTec.InstallationManager.API.Tests
{
    /// <summary>
    /// The first calls of ConfigurationChange.Instance in the process, made before any test gets
    /// the one instance: in a 64-bit process without IMAPIALLOW64, and while another open of the
    /// lock file holds the write right.
    /// </summary>
    public class ChangeFixture
    {
        public ChangeFixture()
        {
            Home = TestData.Use(TestData.Sample);
            Environment.SetEnvironmentVariable("IMAPIALLOW64", null);
            // Record.Exception returns whatever the call throws, or null, so the fixture keeps the
            // refusal instead of failing its own construction.
            BitnessRefusal = Record.Exception(() => ConfigurationChange.Instance());
            // Set back to 1 before the lock case, so that call can fail only for the held write
            // right and not again for bitness.
            Environment.SetEnvironmentVariable("IMAPIALLOW64", "1");
            // FileShare.None makes PreconditionRequest's own exclusive open of the same file throw
            // IOException, so the write right is not granted. Disposing the stream at the end of
            // the block frees the file for the later calls in the tests.
            using (new FileStream(Path.Combine(Home, "SessionManager.lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
            {
                LockRefusal = Record.Exception(() => ConfigurationChange.Instance());
            }
        }

        public string Home { get; }
        public Exception BitnessRefusal { get; }
        public Exception LockRefusal { get; }
    }

    /// <summary>
    /// The changing jobs, through ConfigurationChange, each seen by a new ConfigurationInfo.
    /// </summary>
    public class ConfigurationChangeTests : IClassFixture<ChangeFixture>
    {
        private readonly ChangeFixture fixture;

        public ConfigurationChangeTests(ChangeFixture fixture)
        {
            this.fixture = fixture;
            // xUnit builds a new instance of this class for every test, and tests run one at a
            // time. Resetting both variables here undoes what ConfigurationInfoTests can leave
            // behind: a folder of their own in SESSIONMANAGER_HOME, and IMAPIALLOW64 set to true.
            Environment.SetEnvironmentVariable("SESSIONMANAGER_HOME", fixture.Home);
            Environment.SetEnvironmentVariable("IMAPIALLOW64", "1");
        }

        private static InstallationConfig Installation(string rootPath)
        {
            // Single throws unless exactly one installation has the root path; every RootDirectory
            // in the sample is distinct.
            return ConfigurationChange.Instance().Installations.Single(installation => installation.RootPath == rootPath);
        }

        [Fact]
        public void A64BitProcessNeedsIMAPIALLOW64SetToOne()
        {
            Assert.IsType<InstallationManagerException>(fixture.BitnessRefusal);
        }

        [Fact]
        public void TheWriteRightIsRefusedWhileHeldAndGrantedAfter()
        {
            Assert.IsType<InstallationManagerException>(fixture.LockRefusal);
            // The test expects both calls to return the same object once the lock is free, so the
            // refused calls in the fixture left no instance behind.
            Assert.Same(ConfigurationChange.Instance(), ConfigurationChange.Instance());
        }

        [Fact]
        public void ActivateAndDeactivateAreSaved()
        {
            InstallationConfig installation = Installation("/opt/tt/Old");

            installation.Deactivate();
            Assert.False(installation.IsActive);
            // Index 2 is the sample's third InstallationSet, /opt/tt/Old. A new ConfigurationInfo
            // rereads the data, so this checks that the change was saved and not just held in the
            // object.
            Assert.False(new ConfigurationInfo().Installations[2].IsActive);

            installation.Activate();
            Assert.True(installation.IsActive);
            Assert.True(new ConfigurationInfo().Installations[2].IsActive);
        }

        [Fact]
        public void SetAsPreferredMovesThePreference()
        {
            MatlabIntegrationConfig[] integrations = ConfigurationChange.Instance().MatlabIntegrations
                .Where(integration => integration.Installation.RootPath == "/opt/tt/TL").ToArray();
            // The sample's two 64-bit TL integrations start with R2023a preferred, so other is the
            // R2023b pair.
            MatlabIntegrationConfig other = integrations.First(integration => !integration.IsPreferred);

            other.SetAsPreferred();

            // Compares the two bool sequences in order. With other at index 1, the expected
            // sequence is false, true: the preference left its former holder.
            Assert.Equal(integrations.Select(integration => integration == other), integrations.Select(integration => integration.IsPreferred));
            Assert.Equal(other.DisplayName, new ConfigurationInfo().MatlabIntegrations.Single(integration => integration.IsPreferred).DisplayName);
        }

        [Fact]
        public void AddedAndRemovedIntegrationsAreListedAndSaved()
        {
            MatlabIntegrationsConfig integrations = ConfigurationChange.Instance().MatlabIntegrations;
            int count = integrations.Count;

            // MatlabInstallations[1] is /opt/ml/R2023b, version 23.2, and Old has no integration
            // yet. The new pair's name is the installation's DisplayName, a colon, then MATLAB and
            // the version: Old : MATLAB 23.2.
            integrations.Add(Installation("/opt/tt/Old"), ConfigurationChange.Instance().MatlabInstallations[1]);
            MatlabIntegrationConfig added = integrations.Single(integration => integration.DisplayName == "Old : MATLAB 23.2");
            Assert.Equal(count + 1, integrations.Count);
            Assert.Contains(new ConfigurationInfo().MatlabIntegrations, integration => integration.Equals(added));

            // Removing the added pair returns the count to its start, so later tests in the shared
            // folder still see two integrations.
            integrations.Remove(added);
            Assert.Equal(count, integrations.Count);
            Assert.DoesNotContain(new ConfigurationInfo().MatlabIntegrations, integration => integration.Equals(added));
        }

        [Fact]
        public void AnInstallationWithoutActivationSupportIsRefused()
        {
            InstallationConfig installation = Installation("/opt/tt/FA");

            Assert.Throws<InstallationManagerException>(() => installation.Activate());
            Assert.Throws<InstallationManagerException>(() => installation.Deactivate());
            // Index 1 is /opt/tt/FA, inactive in the sample; the refused Activate must leave it
            // inactive in the saved data.
            Assert.False(new ConfigurationInfo().Installations[1].IsActive);
        }

        [Fact]
        public void APendingRebootRefusesChanges()
        {
            ConfigurationChange change = ConfigurationChange.Instance();
            string rebootPending = Path.Combine(fixture.Home, "RebootPending");
            // PreconditionRequest.IsSystemRebootRequired only checks that this file exists, so
            // empty content is enough.
            File.WriteAllText(rebootPending, string.Empty);
            try
            {
                Assert.Throws<InstallationManagerException>(() => Installation("/opt/tt/Old").Activate());
                Assert.Throws<InstallationManagerException>(() => change.MatlabIntegrations.First().SetAsPreferred());
                Assert.Throws<InstallationManagerException>(() => change.MatlabIntegrations.Add(Installation("/opt/tt/Old"), change.MatlabInstallations[0]));
                // Two is the sample's count of listed 64-bit integrations, so the refused Add
                // saved nothing.
                Assert.Equal(2, new ConfigurationInfo().MatlabIntegrations.Count);
            }
            finally
            {
                // The folder is shared by every test in this class, so the marker must go even
                // when an assertion fails; otherwise later change tests would be refused too.
                File.Delete(rebootPending);
            }
        }
    }
}
