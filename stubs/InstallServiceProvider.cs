// Stand-in for the installation manager's session manager, which can't be had here: the MATLAB
// installations are the <Matlab> elements of SessionManager.xml in SESSIONMANAGER_HOME (see README.md).
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using torneTec.Common.Matlab;

namespace torneTec.SessionManager
{
    /// <summary>
    /// Creates the MATLAB services over the data folder.
    /// </summary>
    public class InstallServiceProvider
    {
        /// <summary>
        /// The MATLAB installation at the root path, null when the data has none there.
        /// </summary>
        public IInstallService CreateInstallService(string matlabRootPath)
        {
            XElement matlab = DataFolder.Load().Elements("Matlab")
                .FirstOrDefault(element => ((string)element.Attribute("RootPath")).PathEquals(matlabRootPath));
            return matlab == null ? null : new InstallService(matlab);
        }

        public IMatlabIntegrationInfo CreateMatlabIntegrationInfo()
        {
            return new MatlabIntegrationInfo();
        }
    }

    internal class InstallService : DataElement, IInstallService
    {
        internal InstallService(XElement element) : base(element) { }

        public string MatlabVersionShort { get { return Text("Version"); } }
        public string MatlabRelease { get { return Text("Release"); } }
        public string MatlabRootFullPath { get { return Path.GetFullPath(Text("RootPath")); } }
        public bool IsNative64Bit { get { return Flag("Is64Bit"); } }
    }

    internal class MatlabIntegrationInfo : IMatlabIntegrationInfo
    {
        private MatlabIntegrationErrorCode errorCode = MatlabIntegrationErrorCode.None;
        private string errorMessage = string.Empty;

        public void Initialize()
        {
            try
            {
                DataFolder.Load();
            }
            catch (Exception ex)
            {
                this.errorCode = MatlabIntegrationErrorCode.DataNotReadable;
                this.errorMessage = ex.Message;
            }
        }

        public bool IsProperlyInitialized(out MatlabIntegrationErrorCode errorCode, out string errorMessage)
        {
            errorCode = this.errorCode;
            errorMessage = this.errorMessage;
            return errorCode == MatlabIntegrationErrorCode.None;
        }
    }
}
