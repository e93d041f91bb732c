using System;
using torneTec.SessionManager;

namespace torneTec.InstallationManager.API.Internal
{
    // Disabling static analysis warning for undocumented code elements.
    // Since most of these classes are known to customers, they'll be documented in detail in the API documentation.
    #pragma warning disable 1591

    /// <summary>
    /// Represents the connection between a concrete <see cref="Internal.Installation"/> and a <see cref="Matlab"/> object.
    /// </summary>
    public class MatlabIntegration : IEquatable<MatlabIntegration>
    {
        /// <summary>
        /// Installation and MATLAB are fixed at construction; the preferred state is not stored
        /// here and is queried through the configuration on each read.
        /// </summary>
        private readonly Installation installation;
        private readonly Matlab matlab;
        private Configuration configuration;

        internal MatlabIntegration(Configuration configuration, Installation installation, Matlab matlab)
        {
            try
            {
                this.configuration = configuration;
                this.installation = installation;
                this.matlab = matlab;
            }
            catch (Exception ex)
            {
                string message = "An error occurred at constructor of class torneTec.InstallationManager.API.Internal.MatlabIntegration";
                SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                throw new InstallationManagerException(message, ex);
            }
        }

        protected Configuration Configuration
        {
            get { return configuration; }
        }

        public string DisplayName
        {
            get
            {
                try
                {
                    return this.Installation.DisplayName + " : " + Matlab.DisplayName;
                }
                catch (Exception ex)
                {
                    string message = "An error occurred at property DisplayName in class torneTec.InstallationManager.API.Internal.MatlabIntegration";
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                    throw new InstallationManagerException(message, ex);
                }
            }
        }

        public Installation Installation
        {
            get
            {
                try
                {
                    return installation;
                }
                catch (Exception ex)
                {
                    string message = "An error occurred at property Installation of class torneTec.InstallationManager.API.Internal.MatlabIntegration";
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                    throw new InstallationManagerException(message, ex);
                }
            }
        }

        public Matlab Matlab
        {
            get { return matlab; }
        }

        public bool IsPreferred
        {
            get
            {
                try
                {
                    // Reads the current preference from the configuration every time, so the value
                    // reflects changes made by SetAsPreferred on any object.
                    return Configuration.MatlabIntegrationManager.IsPreferredMatlabInstallation(Installation.RootPath, Matlab.RootPath);
                }
                catch (Exception ex)
                {
                    string message = "An error occurred at property IsPreferred of class torneTec.InstallationManager.API.Internal.MatlabIntegration";
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                    throw new InstallationManagerException(message, ex);
                }
            }
        }

        public override string ToString()
        {
            return DisplayName;
        }

        /// <summary>
        /// The installation hash XORed with the MATLAB hash, each taken from its root path as
        /// PathEquals compares it; swapping the two paths gives the same hash, which is allowed
        /// because Equals still compares each side in its own role.
        /// </summary>
        public override int GetHashCode()
        {
            return Installation.GetHashCode() ^ Matlab.GetHashCode();
        }

        /// <summary>
        /// Two integrations are equal only when both the installation root and the MATLAB root
        /// match by PathEquals.
        /// </summary>
        public bool Equals(MatlabIntegration other)
        {
            return other != null
                && Installation.RootPath.PathEquals(other.Installation.RootPath)
                && Matlab.RootPath.PathEquals(other.Matlab.RootPath);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as MatlabIntegration);
        }
    }
}
