/*
 * Adds Activate and Deactivate to Installation. Both run the same steps in the same order: refuse
 * a set that does not support activation, refuse while a system reboot is pending, then call the
 * set's own operation and wrap any failure in InstallationManagerException.
 */
using System;
using torneTec.SessionManager;
using torneTec.SessionManagerInterfaces;

namespace torneTec.InstallationManager.API.Internal
{
    /// <summary>
    /// Holds no state of its own; the wrapped set comes from the base class through the protected
    /// InstallationSet property.
    /// </summary>
    public class InstallationConfig : Installation
    {
        /// <summary>
        /// The session manager is only passed to the base constructor for building the Product
        /// list.
        /// </summary>
        public InstallationConfig(ISessionManager relevantSessionManager, IInstallationSet installationSet) : base(relevantSessionManager, installationSet) { }

        /// <summary>
        /// Activates this installation.
        /// </summary>
        /// <exception cref="InstallationManagerException">
        /// Thrown, if the installation could not be activated.
        /// </exception>
        public void Activate()
        {
            // Checked first, so an unsupported set reports this error even when a reboot is also
            // pending; if reading SupportsActivation fails, its own InstallationManagerException
            // leaves Activate unchanged.
            if (!this.SupportsActivation)
            {
                string message = "An error occurred at method Activate in class torneTec.InstallationManager.API.Internal.InstallationConfig. The installation does not support to be activated or deactivated.";
                // Logged as a plain error entry, and the exception thrown has no inner exception
                // because nothing failed below it.
                SessionManagerLogging.WriteErrorLogEntry(message);
                throw new InstallationManagerException(message);
            }

            // PreconditionRequest is asked again at each call, so the result reflects the reboot
            // state at that moment.
            if (PreconditionRequest.Instance.IsSystemRebootRequired)
            {
                string message = "An error occurred at method Activate in class torneTec.InstallationManager.API.Internal.InstallationConfig. Installations can not be activated/deactivated because there is a pending reboot. Exception will be thrown.";
                SessionManagerLogging.WriteErrorLogEntry(message);
                // The thrown message leaves out the closing sentence that the log entry carries.
                throw new InstallationManagerException("An error occurred at method Activate in class torneTec.InstallationManager.API.Internal.InstallationConfig. Installations can not be activated/deactivated because there is a pending reboot.");
            }

            try
            {
                // Only this call is inside the try, so the two refusals above are logged once and
                // not wrapped a second time.
                this.InstallationSet.Activate();
            }
            catch (Exception ex)
            {
                string message = "An error occurred at method Activate in class torneTec.InstallationManager.API.Internal.InstallationConfig.";
                SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                throw new InstallationManagerException(message, ex);
            }
        }

        /// <summary>
        /// Deactivates this installation.
        /// </summary>
        /// <exception cref="InstallationManagerException">
        /// Thrown, if the installation could not be deactivated.
        /// </exception>
        public void Deactivate()
        {
            // Same support check as in Activate, in the same position, with the same message apart
            // from the method name.
            if (!this.SupportsActivation)
            {
                string message = "An error occurred at method Deactivate in class torneTec.InstallationManager.API.Internal.InstallationConfig. The installation does not support to be activated or deactivated.";
                SessionManagerLogging.WriteErrorLogEntry(message);
                throw new InstallationManagerException(message);
            }

            // Same pending-reboot check as in Activate, placed after the support check.
            if (PreconditionRequest.Instance.IsSystemRebootRequired)
            {
                string message = "An error occurred at method Deactivate in class torneTec.InstallationManager.API.Internal.InstallationConfig. Installations can not be activated/deactivated because there is a pending reboot. Exception will be thrown.";
                SessionManagerLogging.WriteErrorLogEntry(message);
                throw new InstallationManagerException("An error occurred at method Deactivate in class torneTec.InstallationManager.API.Internal.InstallationConfig. Installations can not be activated/deactivated because there is a pending reboot.");
            }
            try
            {
                // Failures from the set's deactivation are logged and wrapped with the cause kept
                // as inner exception.
                this.InstallationSet.Deactivate();
            }
            catch (Exception ex)
            {
                string message = "An error occurred at method Deactivate in class torneTec.InstallationManager.API.Internal.InstallationConfig.";
                SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                throw new InstallationManagerException(message, ex);
            }
        }
    }
}
