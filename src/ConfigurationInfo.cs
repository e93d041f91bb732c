/*
 * Builds a read-only snapshot of the local installation manager configuration. The constructor
 * refuses 64-bit processes unless they are opted in. It then runs the inherited Initialize, which
 * creates the session manager and fills the inner lists of installations, Matlab installations and
 * the integrations between them. Each list is exposed through a ReadOnlyCollection wrapper, so
 * callers can read items but not add or remove them, while the base class keeps the List instances
 * it owns. Unlike ConfigurationChange, it checks no write-access precondition, and its
 * installations and integrations come from the base class factories unchanged.
 */
using System;
using torneTec.InstallationManager.API.Internal;
using torneTec.SessionManager;
using System.Collections.ObjectModel;

namespace torneTec.InstallationManager.API
{
    /// <summary>
    /// Represents a read only configuration of the local installation manager.
    /// </summary>
    public class ConfigurationInfo : Configuration
    {
        /// <summary>
        /// Wrappers over the base class lists, set once in the constructor; ReadOnlyCollection
        /// wraps rather than copies, so any change made to an inner List shows through these
        /// collections.
        /// </summary>
        private readonly ReadOnlyCollection<Installation> installations;
        private readonly ReadOnlyCollection<Matlab> matlabInstallations;
        private readonly ReadOnlyCollection<MatlabIntegration> matlabIntegrations;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ConfigurationInfo()
        {
            // The variable is read before the bitness check but only consulted in a 64-bit
            // process; only the exact string "1" unlocks it, so values such as "true" or " 1"
            // still lead to the exception below.
            string value = System.Environment.GetEnvironmentVariable("IMAPIALLOW64");
            if (System.Environment.Is64BitProcess)
            {
                // 64 bit processes are only allowed when explicitly enabled by the environment variable.
                if (value == null || !value.Equals("1"))
                {
                    // Thrown outside the try block, so this error is neither logged nor wrapped a
                    // second time.
                    throw new InstallationManagerException("The InstallationManageAPI is currently only supported to run in 32 bit processes.");
                }
            }

            try
            {
                SessionManagerLogging.WriteInfoLogEntry("Constructor of " + typeof(ConfigurationInfo).FullName + ": Start.");
                // Initialize must run before the wrappers are built, because the inner lists stay
                // null until it succeeds; if it fails, it logs, resets the session manager and
                // throws an InstallationManagerException, which the catch below logs again and
                // wraps once more.
                Initialize();
                this.installations = new ReadOnlyCollection<Installation>(this.InnerInstallations);
                this.matlabInstallations = new ReadOnlyCollection<Matlab>(this.InnerMatlabInstallations);
                this.matlabIntegrations = new ReadOnlyCollection<MatlabIntegration>(this.InnerMatlabIntegrations);
                SessionManagerLogging.WriteInfoLogEntry("Constructor of " + typeof(ConfigurationInfo).FullName + ": End.");
            }
            catch (Exception e)
            {
                // Inside a constructor GetCurrentMethod returns the constructor itself, so
                // DeclaringType names this class in the message.
                string message = "An error occurred at constructor of class " +
                    System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.ToString();
                SessionManagerLogging.WriteExceptionLogEntry(true, message, e);
                throw new InstallationManagerException(message, e);
            }
        }

        /// <summary>
        /// Available <see cref="API.Internal.Installation">Installation</see> instances for this configuration.
        /// </summary>
        public ReadOnlyCollection<Installation> Installations
        {
            get
            {
                try
                {
                    return this.installations;
                }
                catch (Exception e)
                {
                    string message = "An error occurred at property Installations in class " +
                        System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.ToString();
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, e);
                    throw new InstallationManagerException(message, e);
                }
            }
        }

        /// <summary>
        /// Available <see cref="API.Internal.Matlab">Matlab</see> instances for this configuration.
        /// </summary>
        public ReadOnlyCollection<Matlab> MatlabInstallations
        {
            get
            {
                try
                {
                    return this.matlabInstallations;
                }
                catch (Exception e)
                {
                    string message = "An error occurred at property MatlabInstallations in class " +
                        System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.ToString();
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, e);
                    throw new InstallationManagerException(message, e);
                }
            }
        }

        /// <summary>
        /// Available <see cref="API.Internal.MatlabIntegration">MatlabIntegration</see> instances for this configuration.
        /// </summary>
        public ReadOnlyCollection<MatlabIntegration> MatlabIntegrations
        {
            get
            {
                try
                {
                    return this.matlabIntegrations;
                }
                catch (Exception e)
                {
                    string message = "An error occurred at property MatlabIntegrations in class " +
                        System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.ToString();
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, e);
                    throw new InstallationManagerException(message, e);
                }
            }
        }
    }
}
