/*
 * Gives every test a data folder of its own. Use writes the given XML as SessionManager.xml into a
 * new temporary folder and points SESSIONMANAGER_HOME at it. Sample is the XML the tests read and
 * change. Test indexes such as Installations[1] and MatlabInstallations[1] rely on the order of
 * the elements in Sample.
 */
using System;
using System.IO;
using Xunit;

// Environment variables and the write right are process-wide, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace torneTec.InstallationManager.API.Tests
{
    /// <summary>
    /// Writes a data folder for the session manager stand-in and points the process at it.
    /// </summary>
    internal static class TestData
    {
        /// <summary>
        /// Three installation sets cover the type mappings TargetLink, SsdArchiveInstallation and
        /// Undefined, and both platforms. Two MATLABs are 64-bit and one is 32-bit. The TL set has
        /// one integration per MATLAB, with the R2023a pair preferred. Old has no integration,
        /// which the add test relies on.
        /// </summary>
        internal const string Sample = @"<SessionManager>
  <InstallationSet RootDirectory='/opt/tt/TL' DisplayName='TL 2024-B' Description='Code generation' Type='TargetLink' PlatformType='x64'
                   MajorVersion='24' MinorVersion='2' MaintenanceVersion='0' BuildVersion='1' Version='p1' Release='2024-B' IsPreRelease='true'
                   InstallationDate='2024-11-04' InstallationUser='admin' IsActive='true' SupportsActivation='true'
                   LeastSupportedMatlabVersion32Bit='8.6' LeastSupportedMatlabVersion64Bit='9.14'>
    <SupportedMatlabVersion32Bit>8.6</SupportedMatlabVersion32Bit>
    <SupportedMatlabVersion64Bit>9.14</SupportedMatlabVersion64Bit>
    <SupportedMatlabVersion64Bit>23.2</SupportedMatlabVersion64Bit>
    <Product DisplayName='TL' MajorVersion='24' MinorVersion='2'>
      <ProductExtension Kind='ServicePack' MajorVersion='24' MinorVersion='2' MaintenanceVersion='1' Version='SP1' Date='2025-02-10' User='ops' />
      <ProductExtension Kind='HotFix' MajorVersion='24' MinorVersion='2' MaintenanceVersion='1' BuildVersion='3' Date='2025-05-20' User='ops' />
    </Product>
    <AppExtension UniqueName='tl.ar' DisplayName='AR Blockset' Version='2.1.0' Description='AR modeling' RootPath='/opt/tt/TL/ar' />
  </InstallationSet>
  <InstallationSet RootDirectory='/opt/tt/FA' DisplayName='FA' Type='SsdArchiveInstallation' PlatformType='x86' IsActive='false' SupportsActivation='false' />
  <InstallationSet RootDirectory='/opt/tt/Old' DisplayName='Old' Type='Undefined' PlatformType='x64' IsActive='true' SupportsActivation='true' />
  <Matlab RootPath='/opt/ml/R2023a' Version='9.14' Release='R2023a' Is64Bit='true' />
  <Matlab RootPath='/opt/ml/R2023b' Version='23.2' Release='R2023b' Is64Bit='true' />
  <Matlab RootPath='/opt/ml/R2015b' Version='8.6' Release='R2015b' Is64Bit='false' />
  <MatlabIntegration InstallationRootPath='/opt/tt/TL' MatlabRootPath='/opt/ml/R2023a' IsPreferred='true' />
  <MatlabIntegration InstallationRootPath='/opt/tt/TL' MatlabRootPath='/opt/ml/R2023b' IsPreferred='false' />
  <MatlabIntegration InstallationRootPath='/opt/tt/TL' MatlabRootPath='/opt/ml/R2015b' IsPreferred='false' />
</SessionManager>";

        /// <summary>
        /// Writes SessionManager.xml into a new temporary folder, sets SESSIONMANAGER_HOME to it
        /// and IMAPIALLOW64 to 1.
        /// </summary>
        /// <returns>The data folder.</returns>
        internal static string Use(string sessionManagerXml)
        {
            // A new GUID in format N, 32 hex digits without hyphens, makes the folder name unique
            // per call, so each call starts from an untouched copy.
            string home = Path.Combine(Path.GetTempPath(), "imapi-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            File.WriteAllText(Path.Combine(home, "SessionManager.xml"), sessionManagerXml);
            // Both variables are process-wide: they hold for every later test until another call
            // or a test constructor sets them again.
            Environment.SetEnvironmentVariable("SESSIONMANAGER_HOME", home);
            Environment.SetEnvironmentVariable("IMAPIALLOW64", "1");
            return home;
        }
    }
}
