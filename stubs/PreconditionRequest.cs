// Stand-in for the installation manager's session manager, which can't be had here: the write right
// and the pending reboot are files in SESSIONMANAGER_HOME (see README.md).
using System.IO;
using torneTec.SessionManagerInterfaces;

namespace torneTec.SessionManager
{
    /// <summary>
    /// The preconditions of changing the configuration.
    /// </summary>
    public sealed class PreconditionRequest
    {
        private static readonly PreconditionRequest instance = new PreconditionRequest();

        /// <summary>
        /// Held for the life of the process once taken.
        /// </summary>
        private FileStream generalWriteLock;

        private PreconditionRequest() { }

        public static PreconditionRequest Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// With requestWriteAccess, tries to take the machine-wide general write right: an exclusive
        /// lock on SessionManager.lock that only one holder can have.
        /// </summary>
        public void Initialize(ISessionManager sessionManager, bool requestWriteAccess)
        {
            if (requestWriteAccess && this.generalWriteLock == null)
            {
                try
                {
                    this.generalWriteLock = new FileStream(DataFolder.PathOf("SessionManager.lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                }
                catch (IOException)
                {
                    // Someone else holds the right.
                }
            }
        }

        public bool HasGeneralWriteAccessRight
        {
            get { return this.generalWriteLock != null; }
        }

        /// <summary>
        /// True while the file RebootPending exists in the data folder.
        /// </summary>
        public bool IsSystemRebootRequired
        {
            get { return File.Exists(DataFolder.PathOf("RebootPending")); }
        }
    }
}
