/*
 * Adds SetAsPreferred to MatlabIntegration. It refuses while a system reboot is pending; otherwise
 * it hands the installation's and the Matlab root paths to the configuration's integration
 * manager.
 */
using System;
using torneTec.SessionManager;

namespace torneTec.InstallationManager.API.Internal
{
    /// <summary>
    /// Represents the connection between a concrete <see cref="Internal.Installation"/> and a <see cref="Matlab"/> object.
    /// </summary>
    public class MatlabIntegrationConfig : MatlabIntegration
    {
        /// <summary>
        /// All three arguments are stored by the base constructor.
        /// </summary>
        internal MatlabIntegrationConfig(Configuration configuration, Installation installation, Matlab matlab) : base(configuration, installation, matlab) { }

        /// <summary>
        /// Sets this MATLAB integration as the preferred one.
        /// </summary>
        public void SetAsPreferred()
        {
            // Only the reboot state is checked here; unlike Activate, there is no
            // SupportsActivation check.
            if (PreconditionRequest.Instance.IsSystemRebootRequired)
            {
                string message = "An error occurred at method SetAsPreferred in class torneTec.InstallationManager.API.Internal.MatlabIntegrationConfig. Matlab integrations can not be modified because there is a pending reboot. Exception will be thrown.";
                SessionManagerLogging.WriteErrorLogEntry(message);
                throw new InstallationManagerException("An error occurred at method SetAsPreferred in class torneTec.InstallationManager.API.Internal.MatlabIntegrationConfig. Matlab integrations can not be modified because there is a pending reboot.");
            }

            try
            {
                // The installation root goes first and the Matlab root second, the same order that
                // IsPreferred uses when it asks whether this pair is preferred.
                Configuration.MatlabIntegrationManager.SetPreferredMatlabInstallationAndSave(this.Installation.RootPath, Matlab.RootPath);
            }
            catch (Exception ex)
            {
                // Any failure from the manager call, including a failing RootPath read, is logged
                // and wrapped with the cause as inner exception.
                string message = "An error occurred at method SetAsPreferred of class torneTec.InstallationManager.API.Internal.MatlabIntegration";
                SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                throw new InstallationManagerException(message, ex);
            }
        }
    }
}
