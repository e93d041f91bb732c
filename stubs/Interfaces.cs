// Stand-in for the interfaces of the installation manager's session manager, which can't be had here.
// Only the members that the InstallationManager API calls are declared (see README.md).
using System.Collections.Generic;
using torneTec.SessionManagerInterfaces.Enums;

namespace torneTec.SessionManagerInterfaces
{
    /// <summary>
    /// The session manager: the installation sets of the machine.
    /// </summary>
    public interface ISessionManager
    {
        void Initialize();

        IEnumerable<IInstallationSet> InstallationSets { get; }
    }

    /// <summary>
    /// An installation of a product set.
    /// </summary>
    public interface IInstallationSet
    {
        string RootDirectory { get; }
        string DisplayName { get; }
        string Description { get; }
        InstallationSetKind Type { get; }
        PlatformType PlatformType { get; }
        int MajorVersion { get; }
        int MinorVersion { get; }
        int MaintenanceVersion { get; }
        int BuildVersion { get; }
        string Version { get; }
        string Release { get; }
        bool IsPreRelease { get; }
        string InstallationDate { get; }
        string InstallationUser { get; }
        bool IsActive { get; }
        IEnumerable<string> SupportedMatlabVersions32Bit { get; }
        IEnumerable<string> SupportedMatlabVersions64Bit { get; }
        string LeastSupportedMatlabVersion32Bit { get; }
        string LeastSupportedMatlabVersion64Bit { get; }
        IEnumerable<IProduct> Products { get; }
        IEnumerable<IAppExtension> AppExtensions { get; }

        bool SupportsActivation();

        void Activate();

        void Deactivate();
    }

    /// <summary>
    /// A product of an installation set.
    /// </summary>
    public interface IProduct
    {
        string DisplayName { get; }
        int MajorVersion { get; }
        int MinorVersion { get; }
        int MaintenanceVersion { get; }
        int BuildVersion { get; }
        string Version { get; }
        IEnumerable<IProductExtension> ProductExtensions { get; }
    }

    /// <summary>
    /// A hotfix or service pack of a product.
    /// </summary>
    public interface IProductExtension
    {
        IProduct Product { get; }
        MaintenanceExtensionKind Kind { get; }
        int MajorVersion { get; }
        int MinorVersion { get; }
        int MaintenanceVersion { get; }
        int BuildVersion { get; }
        string Version { get; }
        string Date { get; }
        string User { get; }
    }

    /// <summary>
    /// An extension of an installation set.
    /// </summary>
    public interface IAppExtension
    {
        string DisplayName { get; }
        System.Version Version { get; }
        string Description { get; }
        string UniqueName { get; }
        string RootPath { get; }
    }

    public enum MaintenanceExtensionKind
    {
        HotFix,
        ServicePack
    }
}

namespace torneTec.SessionManagerInterfaces.Enums
{
    public enum InstallationSetKind
    {
        Undefined,
        General,
        Solution,
        torneTecReleaseClassic,
        RCP_HIL,
        TargetLink,
        ModelCompare,
        TargetLinkBlocksetStandalone,
        SystemDesk,
        ControlDesk,
        ControlDeskFrontend,
        RealTimeTesting,
        VEOS,
        PythonExtensions,
        AutomationDesk,
        HIL_XIL_APIDotNet,
        AcstellarBase,
        Synect,
        GenericModel,
        VirtualVECU,
        SsdToolbox,
        RapCP,
        SsdArchiveInstallation,
        FirmwareManager,
        MCD3Client,
        SynectAppLoadBalancer,
        SynectTestExec,
        ArcticCore,
        SolutionManagerInstallation,
        BlockLibraryRuntime,
        ECUEncapsulation,
        AssemblyEncapsulation
    }

    public enum PlatformType
    {
        x86,
        x64
    }

    public enum MatlabVersionSupport
    {
        NotSupported,
        NotOfficiallySupported,
        Supported
    }
}

namespace torneTec.Common.Matlab
{
    /// <summary>
    /// Which MATLAB installations are listed.
    /// </summary>
    public enum MatlabPlatformFilter
    {
        WinX64Only
    }

    public enum MatlabIntegrationErrorCode
    {
        None,
        DataNotReadable
    }

    /// <summary>
    /// Facts of one MATLAB installation.
    /// </summary>
    public interface IInstallService
    {
        string MatlabVersionShort { get; }
        string MatlabRelease { get; }
        string MatlabRootFullPath { get; }
        bool IsNative64Bit { get; }
    }

    /// <summary>
    /// The MATLAB integration data of the machine.
    /// </summary>
    public interface IMatlabIntegrationInfo
    {
        void Initialize();

        bool IsProperlyInitialized(out MatlabIntegrationErrorCode errorCode, out string errorMessage);
    }
}
