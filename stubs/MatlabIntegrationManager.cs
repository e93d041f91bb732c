// Stand-in for the installation manager's session manager, which can't be had here: the MATLAB
// integrations are the <MatlabIntegration> elements of SessionManager.xml in SESSIONMANAGER_HOME
// (see README.md).
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using torneTec.Common.Matlab;
using torneTec.SessionManager.EventArgs;
using torneTec.SessionManagerInterfaces;

namespace torneTec.SessionManager.Services
{
    /// <summary>
    /// Reads and changes which MATLAB installations the installations are integrated into.
    /// </summary>
    public class MatlabIntegrationManager : INotifyPropertyChanged
    {
        public MatlabIntegrationManager(ISessionManager sessionManager) { }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The root paths of the MATLAB installations that pass the filter.
        /// </summary>
        public static IEnumerable<string> GetMatlabInstallations(MatlabPlatformFilter filter)
        {
            return DataFolder.Load().Elements("Matlab")
                .Where(matlab => filter != MatlabPlatformFilter.WinX64Only || ((bool?)matlab.Attribute("Is64Bit") ?? false))
                .Select(matlab => (string)matlab.Attribute("RootPath")).ToList();
        }

        public bool IsIntegrated(string installationRootPath, string matlabRootPath)
        {
            return Find(DataFolder.Load(), installationRootPath, matlabRootPath) != null;
        }

        public bool IsPreferredMatlabInstallation(string installationRootPath, string matlabRootPath)
        {
            XElement integration = Find(DataFolder.Load(), installationRootPath, matlabRootPath);
            return integration != null && ((bool?)integration.Attribute("IsPreferred") ?? false);
        }

        /// <summary>
        /// Makes the MATLAB installation the only preferred one of the installation's integrations.
        /// </summary>
        public void SetPreferredMatlabInstallationAndSave(string installationRootPath, string matlabRootPath)
        {
            DataFolder.Change(data =>
            {
                foreach (XElement integration in Integrations(data, installationRootPath))
                {
                    integration.SetAttributeValue("IsPreferred", ((string)integration.Attribute("MatlabRootPath")).PathEquals(matlabRootPath));
                }
            });
            OnPropertyChanged(false, false, installationRootPath, matlabRootPath);
        }

        /// <summary>
        /// Integrates the installation into the MATLAB installation.
        /// </summary>
        public void AddMatlabIntegrationAndSave(string installationRootPath, string matlabRootPath)
        {
            DataFolder.Change(data =>
            {
                if (Find(data, installationRootPath, matlabRootPath) == null)
                {
                    data.Add(new XElement("MatlabIntegration",
                        new XAttribute("InstallationRootPath", installationRootPath),
                        new XAttribute("MatlabRootPath", matlabRootPath),
                        new XAttribute("IsPreferred", false)));
                }
            });
            OnPropertyChanged(true, false, installationRootPath, matlabRootPath);
        }

        /// <summary>
        /// Removes the integration of the installation into the MATLAB installation.
        /// </summary>
        public void RemoveMatlabIntegrationAndSave(string installationRootPath, string matlabRootPath)
        {
            DataFolder.Change(data => Find(data, installationRootPath, matlabRootPath)?.Remove());
            OnPropertyChanged(false, true, installationRootPath, matlabRootPath);
        }

        private void OnPropertyChanged(bool integrationAdded, bool integrationRemoved, string installationRootPath, string matlabRootPath)
        {
            PropertyChanged?.Invoke(this, new MatlabIntegrationChangedEventArgs(integrationAdded, integrationRemoved, installationRootPath, matlabRootPath));
        }

        private static IEnumerable<XElement> Integrations(XElement data, string installationRootPath)
        {
            return data.Elements("MatlabIntegration")
                .Where(integration => ((string)integration.Attribute("InstallationRootPath")).PathEquals(installationRootPath));
        }

        private static XElement Find(XElement data, string installationRootPath, string matlabRootPath)
        {
            return Integrations(data, installationRootPath)
                .FirstOrDefault(integration => ((string)integration.Attribute("MatlabRootPath")).PathEquals(matlabRootPath));
        }
    }
}

namespace torneTec.SessionManager.EventArgs
{
    /// <summary>
    /// Tells which integration changed, and whether it was added or removed.
    /// </summary>
    public class MatlabIntegrationChangedEventArgs : PropertyChangedEventArgs
    {
        public MatlabIntegrationChangedEventArgs(bool integrationAdded, bool integrationRemoved, string installationRootPath, string matlabRootPath)
            : base("MatlabIntegrations")
        {
            this.IntegrationAdded = integrationAdded;
            this.IntegrationRemoved = integrationRemoved;
            this.InstallationRootPath = installationRootPath;
            this.MatlabRootPath = matlabRootPath;
        }

        public bool IntegrationAdded { get; }
        public bool IntegrationRemoved { get; }
        public string InstallationRootPath { get; }
        public string MatlabRootPath { get; }
    }
}
