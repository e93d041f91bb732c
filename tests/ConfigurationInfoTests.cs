/*
 * Tests the reading side of the API. Each test gets its own copy of the sample data in a new
 * folder and builds a ConfigurationInfo from it. It then checks how the sample's attributes and
 * elements come out as installations, products, extensions, MATLAB installations and integrations.
 * Some tests then rewrite or delete SessionManager.xml to see which values are reread from the
 * file, and how objects read before and after an edit compare.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using torneTec.InstallationManager.API.Internal;
using torneTec.SessionManagerInterfaces;
using Xunit;

namespace torneTec.InstallationManager.API.Tests
{
    /// <summary>
    /// The reading jobs, through <see cref="ConfigurationInfo"/>.
    /// </summary>
    public class ConfigurationInfoTests
    {
        /// <summary>
        /// xUnit makes a new instance for every test, so this initializer writes a fresh folder
        /// each time and one test's edits to the file reach no other test.
        /// </summary>
        private readonly string home = TestData.Use(TestData.Sample);

        [Fact]
        public void InstallationsShowTheirInstallationSets()
        {
            ConfigurationInfo configuration = new ConfigurationInfo();
            Installation installation = configuration.Installations.First();

            Assert.Equal(3, configuration.Installations.Count);
            Assert.Equal("TL 2024-B", installation.DisplayName);
            Assert.Equal("TL 2024-B", installation.ToString());
            // The sample's four numbers 24, 2, 0 and 1 joined with dots, then its Version text p1
            // after a space.
            Assert.Equal("24.2.0.1 p1", installation.Version);
            Assert.Equal("Code generation", installation.Description);
            Assert.Equal("/opt/tt/TL", installation.RootPath);
            Assert.Equal(InstallationType.TargetLink, installation.TypeName);
            Assert.True(installation.Is64Bit);
            Assert.True(installation.IsPrerelease);
            Assert.Equal("2024-B", installation.Release);
            Assert.Equal("2024-11-04", installation.InstallationDate);
            Assert.Equal("admin", installation.InstallationUser);
            Assert.True(installation.IsActive);
            Assert.True(installation.SupportsActivation);
            // The child elements come back in document order; the least supported versions come
            // from separate attributes, not from these lists.
            Assert.Equal(new[] { "8.6" }, installation.SupportedMatlabVersions32Bit);
            Assert.Equal(new[] { "9.14", "23.2" }, installation.SupportedMatlabVersions64Bit);
            Assert.Equal("8.6", installation.LeastSupportedMatlabVersion32Bit);
            Assert.Equal("9.14", installation.LeastSupportedMatlabVersion64Bit);
        }

        [Fact]
        public void KindsMapToTheirInstallationTypes()
        {
            Installation[] installations = new ConfigurationInfo().Installations.ToArray();

            // Type SsdArchiveInstallation maps to FirmwareArchives, and PlatformType x86 gives a
            // 32-bit installation; Undefined, on /opt/tt/Old, maps to Unknown.
            Assert.Equal(InstallationType.FirmwareArchives, installations[1].TypeName);
            Assert.False(installations[1].Is64Bit);
            Assert.Equal(InstallationType.Unknown, installations[2].TypeName);
        }

        [Fact]
        public void ProductsShowTheirMaintenanceExtensions()
        {
            Product product = Assert.Single(new ConfigurationInfo().Installations.First().Products);
            MaintenanceExtension[] maintenanceExtensions = product.MaintenanceExtensions.ToArray();

            Assert.Equal("TL", product.ToString());
            // The Product element gives only MajorVersion and MinorVersion, so the missing
            // maintenance and build numbers come out as 0: 24.2.0.0.
            Assert.Equal("24.2.0.0", product.Version);
            Assert.Equal(2, maintenanceExtensions.Length);
            // The product name TL, then the extension's numbers 24.2.1 with build 0, then its
            // Version text SP1.
            Assert.Equal("TL 24.2.1.0 SP1", maintenanceExtensions[0].DisplayName);
            Assert.Equal(MaintenanceExtensionKind.ServicePack, maintenanceExtensions[0].Kind);
            Assert.Equal("2025-02-10", maintenanceExtensions[0].InstallationDate);
            Assert.Equal("ops", maintenanceExtensions[0].InstallationUser);
            Assert.Equal(MaintenanceExtensionKind.HotFix, maintenanceExtensions[1].Kind);
            // The hotfix has no Version text, so its version is the four numbers alone.
            Assert.Equal("24.2.1.3", maintenanceExtensions[1].Version);
        }

        [Fact]
        public void ExtensionsShowTheirAppExtensions()
        {
            Extension extension = Assert.Single(new ConfigurationInfo().Installations.First().Extensions);

            Assert.Equal("AR Blockset", extension.DisplayName);
            Assert.Equal("2.1.0", extension.Version);
            Assert.Equal("AR modeling", extension.Description);
            Assert.Equal("tl.ar", extension.UniqueName);
            Assert.Equal("/opt/tt/TL/ar", extension.RootPath);
        }

        [Fact]
        public void OnlyThe64BitMatlabInstallationsAreListed()
        {
            Matlab[] matlabs = new ConfigurationInfo().MatlabInstallations.ToArray();

            // /opt/ml/R2015b is left out because its Is64Bit is false, even though the TL
            // installation lists 8.6 among its 32-bit versions.
            Assert.Equal(new[] { "/opt/ml/R2023a", "/opt/ml/R2023b" }, matlabs.Select(matlab => matlab.RootPath));
            Assert.Equal("MATLAB 9.14", matlabs[0].DisplayName);
            Assert.Equal("9.14", matlabs[0].Version);
            Assert.Equal("R2023a", matlabs[0].Release);
            Assert.True(matlabs[0].Is64Bit);

            string data = Path.Combine(home, "SessionManager.xml");
            // Upper case and a trailing slash on the root path. The newly read object must still
            // be found in a HashSet of the old ones, so equality and hash code ignore both.
            File.WriteAllText(data, File.ReadAllText(data).Replace("/opt/ml/R2023a", "/OPT/ML/R2023A/"));
            Assert.Contains(new ConfigurationInfo().MatlabInstallations.First(), new HashSet<Matlab>(matlabs));
        }

        [Fact]
        public void IntegrationsAreTheIntegratedPairsWithLivePreference()
        {
            ConfigurationInfo configuration = new ConfigurationInfo();
            MatlabIntegration[] integrations = configuration.MatlabIntegrations.ToArray();

            // The sample's third integration, with the 32-bit R2015b, is not listed.
            Assert.Equal(new[] { "TL 2024-B : MATLAB 9.14", "TL 2024-B : MATLAB 23.2" }, integrations.Select(integration => integration.DisplayName));
            Assert.True(integrations[0].IsPreferred);
            Assert.False(integrations[1].IsPreferred);

            string data = Path.Combine(home, "SessionManager.xml");
            // The file changes after integrations was read, and the first one now reports false:
            // IsPreferred comes from the data on each read rather than being kept.
            File.WriteAllText(data, File.ReadAllText(data).Replace("IsPreferred='true'", "IsPreferred='false'"));
            Assert.False(integrations[0].IsPreferred);

            // The quotes on both sides match RootDirectory and InstallationRootPath but not the
            // extension's /opt/tt/TL/ar, so only the installation's path changes.
            File.WriteAllText(data, File.ReadAllText(data).Replace("'/opt/tt/TL'", "'/OPT/TT/TL/'"));
            Assert.Contains(new ConfigurationInfo().MatlabIntegrations.First(), new HashSet<MatlabIntegration>(integrations));
        }

        [Fact]
        public void A64BitProcessNeedsIMAPIALLOW64SetToOne()
        {
            // No value and the value true are both refused. The variable stays true afterwards,
            // which the ConfigurationChangeTests constructor resets.
            Environment.SetEnvironmentVariable("IMAPIALLOW64", null);
            Assert.Throws<InstallationManagerException>(() => new ConfigurationInfo());
            Environment.SetEnvironmentVariable("IMAPIALLOW64", "true");
            Assert.Throws<InstallationManagerException>(() => new ConfigurationInfo());
        }

        [Fact]
        public void AMissingDataFileSurfacesAsInstallationManagerException()
        {
            File.Delete(Path.Combine(home, "SessionManager.xml"));

            InstallationManagerException exception = Assert.Throws<InstallationManagerException>(() => new ConfigurationInfo());
            // GetBaseException follows InnerException to the innermost exception, so this checks
            // that the missing file's exception is carried inside rather than replaced.
            Assert.IsType<FileNotFoundException>(exception.GetBaseException());
        }
    }
}
