/*
 * Represents one Matlab root through an IInstallService that the constructor creates from the root
 * path. All properties read that service at each call, and each failure is logged and rethrown as
 * InstallationManagerException. Equality and hashing use the service's full root path, so two
 * objects built from different spellings of one directory can compare equal.
 */
using System;
using System.IO;
using torneTec.Common.Matlab;
using torneTec.SessionManager;

namespace torneTec.InstallationManager.API.Internal
{
    /// <summary>
    /// Represents a MATLAB installation.
    /// </summary>
    public class Matlab : IEquatable<Matlab>
    {
        /// <summary>
        /// Created once in the constructor; every property depends on it.
        /// </summary>
        private readonly IInstallService installService;

        internal Matlab(string matlabRootPath)
        {
            try
            {
                // CreateInstallService already logs and wraps its own failures, so a failure here
                // is logged again and wrapped a second time.
                this.installService = InternalAccess.CreateInstallService(matlabRootPath);
            }
            catch (Exception ex)
            {
                string message = "An error occurred at constructor of class torneTec.InstallationManager.API.Matlab";
                SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                throw new InstallationManagerException(message, ex);
            }
        }

        public string DisplayName
        {
            get
            {
                try
                {
                    // The fixed prefix is joined to the short version, for example "MATLAB " plus
                    // "9.5" gives "MATLAB 9.5".
                    return "MATLAB " + this.Version;
                }
                catch (Exception ex)
                {
                    string message = "An error occurred at property DisplayName in class torneTec.InstallationManager.API.Internal.Product";
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                    throw new InstallationManagerException(message, ex);
                }
            }
        }

        public string Version
        {
            get
            {
                try
                {
                    // Read from the service at each call.
                    return installService.MatlabVersionShort;
                }
                catch (Exception ex)
                {
                    string message = "An error occurred at property Version in class torneTec.InstallationManager.API.Matlab";
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                    throw new InstallationManagerException(message, ex);
                }
            }
        }

        public string Release
        {
            get
            {
                try
                {
                    return installService.MatlabRelease;
                }
                catch (Exception ex)
                {
                    string message = "An error occurred at property Release in class torneTec.InstallationManager.API.Matlab";
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                    throw new InstallationManagerException(message, ex);
                }
            }
        }

        public string RootPath
        {
            get
            {
                try
                {
                    // This is the full path the service reports, not the string given to the
                    // constructor, and it is the value that Equals and GetHashCode use.
                    return installService.MatlabRootFullPath;
                }
                catch (Exception ex)
                {
                    string message = "An error occurred at property RootPath in class torneTec.InstallationManager.API.Matlab";
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                    throw new InstallationManagerException(message, ex);
                }
            }
        }

        public bool Is64Bit
        {
            get
            {
                try
                {
                    // Taken from the service's IsNative64Bit flag.
                    return installService.IsNative64Bit;
                }
                catch (Exception ex)
                {
                    string message = "An error occurred at property PlatformType in class torneTec.InstallationManager.API.Matlab";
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
        /// Hashes the full RootPath without its trailing separator and ignoring case, so paths
        /// that PathEquals treats as equal hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            // Uses the same hashing scheme as Installation, over the root path that the service
            // reports.
            return StringComparer.OrdinalIgnoreCase.GetHashCode(Path.TrimEndingDirectorySeparator(Path.GetFullPath(RootPath)));
        }

        public bool Equals(Matlab other)
        {
            // A null argument gives false; otherwise both root paths are read from their services
            // at each comparison.
            return other != null
                && RootPath.PathEquals(other.RootPath);
        }

        public override bool Equals(object obj)
        {
            // The as-cast turns any non-Matlab object into null, which the typed Equals answers
            // with false.
            return Equals(obj as Matlab);
        }
    }
}
