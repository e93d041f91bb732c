using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using torneTec.SessionManager;

namespace torneTec.InstallationManager.API.Internal
{
    /// <summary>
    /// The <see cref="MatlabIntegrationConfig"/> instances of a configuration.
    /// </summary>
    public class MatlabIntegrationsConfig : IEnumerable<MatlabIntegrationConfig>
    {
        /// <summary>
        /// The integrations are read live from the configuration's inner list, which its
        /// PropertyChanged handler keeps in step.
        /// </summary>
        private readonly Configuration configuration;

        internal MatlabIntegrationsConfig(Configuration configuration)
        {
            this.configuration = configuration;
        }

        /// <summary>
        /// The number of MATLAB integrations.
        /// </summary>
        public int Count
        {
            get
            {
                return this.configuration.InnerMatlabIntegrations.Count;
            }
        }

        /// <summary>
        /// Returns an enumerator over the MATLAB integrations.
        /// </summary>
        /// <returns>The enumerator.</returns>
        public IEnumerator<MatlabIntegrationConfig> GetEnumerator()
        {
            return this.configuration.InnerMatlabIntegrations.Cast<MatlabIntegrationConfig>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Integrates the installation into the MATLAB installation.
        /// </summary>
        /// <param name="installation">The installation.</param>
        /// <param name="matlab">The MATLAB installation.</param>
        public void Add(Installation installation, Matlab matlab)
        {
            RefuseWhenRebootIsPending("Add");

            try
            {
                // The manager saves the integration and reports it through PropertyChanged, whose
                // handler adds it to the configuration's list.
                this.configuration.MatlabIntegrationManager.AddMatlabIntegrationAndSave(installation.RootPath, matlab.RootPath);
            }
            catch (Exception ex)
            {
                string message = "An error occurred at method Add of class torneTec.InstallationManager.API.Internal.MatlabIntegrationsConfig";
                SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                throw new InstallationManagerException(message, ex);
            }
        }

        /// <summary>
        /// Removes the MATLAB integration.
        /// </summary>
        /// <param name="integration">The MATLAB integration.</param>
        public void Remove(MatlabIntegration integration)
        {
            RefuseWhenRebootIsPending("Remove");

            try
            {
                // The handler of the manager's PropertyChanged event removes it from the
                // configuration's list.
                this.configuration.MatlabIntegrationManager.RemoveMatlabIntegrationAndSave(integration.Installation.RootPath, integration.Matlab.RootPath);
            }
            catch (Exception ex)
            {
                string message = "An error occurred at method Remove of class torneTec.InstallationManager.API.Internal.MatlabIntegrationsConfig";
                SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                throw new InstallationManagerException(message, ex);
            }
        }

        /// <summary>
        /// A pending system reboot blocks any change of the MATLAB integrations.
        /// </summary>
        /// <param name="method">The name of the refused method.</param>
        private static void RefuseWhenRebootIsPending(string method)
        {
            if (PreconditionRequest.Instance.IsSystemRebootRequired)
            {
                string message = "An error occurred at method " + method + " in class torneTec.InstallationManager.API.Internal.MatlabIntegrationsConfig. Matlab integrations can not be modified because there is a pending reboot.";
                SessionManagerLogging.WriteErrorLogEntry(message + " Exception will be thrown.");
                throw new InstallationManagerException(message);
            }
        }
    }
}
