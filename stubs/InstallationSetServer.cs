// Stand-in for the installation manager's session manager, which can't be had here: the installation
// sets are the <InstallationSet> elements of SessionManager.xml in SESSIONMANAGER_HOME (see README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using torneTec.SessionManagerInterfaces;
using torneTec.SessionManagerInterfaces.Enums;

namespace torneTec.SessionManager
{
    /// <summary>
    /// The session manager over the data folder.
    /// </summary>
    public class InstallationSetServer : ISessionManager
    {
        private List<IInstallationSet> installationSets;

        /// <summary>
        /// Reads the installation sets from SessionManager.xml.
        /// </summary>
        public void Initialize()
        {
            this.installationSets = DataFolder.Load().Elements("InstallationSet")
                .Select(element => (IInstallationSet)new InstallationSet(element)).ToList();
        }

        public IEnumerable<IInstallationSet> InstallationSets
        {
            get { return this.installationSets; }
        }
    }

    /// <summary>
    /// An element with the five version parts.
    /// </summary>
    internal abstract class VersionedElement : DataElement
    {
        protected VersionedElement(XElement element) : base(element) { }

        public int MajorVersion { get { return Number("MajorVersion"); } }
        public int MinorVersion { get { return Number("MinorVersion"); } }
        public int MaintenanceVersion { get { return Number("MaintenanceVersion"); } }
        public int BuildVersion { get { return Number("BuildVersion"); } }
        public string Version { get { return Text("Version"); } }
    }

    internal class InstallationSet : VersionedElement, IInstallationSet
    {
        internal InstallationSet(XElement element) : base(element) { }

        public string RootDirectory { get { return Text("RootDirectory"); } }
        public string DisplayName { get { return Text("DisplayName"); } }
        public string Description { get { return Text("Description"); } }
        public InstallationSetKind Type { get { return Enum.Parse<InstallationSetKind>(Text("Type") ?? "Undefined"); } }
        public PlatformType PlatformType { get { return Enum.Parse<PlatformType>(Text("PlatformType") ?? "x86"); } }
        public string Release { get { return Text("Release"); } }
        public bool IsPreRelease { get { return Flag("IsPreRelease"); } }
        public string InstallationDate { get { return Text("InstallationDate"); } }
        public string InstallationUser { get { return Text("InstallationUser"); } }
        public bool IsActive { get { return Flag("IsActive"); } }
        public string LeastSupportedMatlabVersion32Bit { get { return Text("LeastSupportedMatlabVersion32Bit"); } }
        public string LeastSupportedMatlabVersion64Bit { get { return Text("LeastSupportedMatlabVersion64Bit"); } }

        public IEnumerable<string> SupportedMatlabVersions32Bit
        {
            get { return Element.Elements("SupportedMatlabVersion32Bit").Select(version => version.Value).ToList(); }
        }

        public IEnumerable<string> SupportedMatlabVersions64Bit
        {
            get { return Element.Elements("SupportedMatlabVersion64Bit").Select(version => version.Value).ToList(); }
        }

        public IEnumerable<IProduct> Products
        {
            get { return Element.Elements("Product").Select(product => new Product(product)).ToList(); }
        }

        public IEnumerable<IAppExtension> AppExtensions
        {
            get { return Element.Elements("AppExtension").Select(extension => new AppExtension(extension)).ToList(); }
        }

        public bool SupportsActivation()
        {
            return Flag("SupportsActivation");
        }

        public void Activate()
        {
            SaveIsActive(true);
        }

        public void Deactivate()
        {
            SaveIsActive(false);
        }

        private void SaveIsActive(bool isActive)
        {
            string rootDirectory = this.RootDirectory;
            DataFolder.Change(data => data.Elements("InstallationSet")
                .First(set => ((string)set.Attribute("RootDirectory")).PathEquals(rootDirectory))
                .SetAttributeValue("IsActive", isActive));
            Element.SetAttributeValue("IsActive", isActive);
        }
    }

    internal class Product : VersionedElement, IProduct
    {
        internal Product(XElement element) : base(element) { }

        public string DisplayName { get { return Text("DisplayName"); } }

        public IEnumerable<IProductExtension> ProductExtensions
        {
            get { return Element.Elements("ProductExtension").Select(extension => new ProductExtension(this, extension)).ToList(); }
        }
    }

    internal class ProductExtension : VersionedElement, IProductExtension
    {
        internal ProductExtension(IProduct product, XElement element) : base(element)
        {
            this.Product = product;
        }

        public IProduct Product { get; }
        public MaintenanceExtensionKind Kind { get { return Enum.Parse<MaintenanceExtensionKind>(Text("Kind")); } }
        public string Date { get { return Text("Date"); } }
        public string User { get { return Text("User"); } }
    }

    internal class AppExtension : DataElement, IAppExtension
    {
        internal AppExtension(XElement element) : base(element) { }

        public string DisplayName { get { return Text("DisplayName"); } }
        public Version Version { get { return System.Version.Parse(Text("Version")); } }
        public string Description { get { return Text("Description"); } }
        public string UniqueName { get { return Text("UniqueName"); } }
        public string RootPath { get { return Text("RootPath"); } }
    }
}
