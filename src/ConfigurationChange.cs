using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.InstallationManager.API.Internal;
using torneTec.SessionManager;
using torneTec.SessionManager.EventArgs;
using System.ComponentModel;
using torneTec.SessionManagerInterfaces;
using System.Collections.ObjectModel;

namespace torneTec.InstallationManager.API
{
    /// <summary>
    /// Represents a change of the local installation manager configuration.
    /// </summary>
    public class ConfigurationChange : Configuration
    {
        /// <summary>
        /// Holds the single shared instance; once created, every call to Instance returns it for
        /// the rest of the process.
        /// </summary>
        private static ConfigurationChange instance;
        private static readonly object instanceLock = new object();
        private readonly PreconditionRequest preconditions = null;

        private readonly ReadOnlyCollection<InstallationConfig> installations;
        private readonly ReadOnlyCollection<Matlab> matlabInstallations;
        private readonly MatlabIntegrationsConfig matlabIntegrations;

        /// <summary>
        /// Constructor.
        /// </summary>
        private ConfigurationChange()
        {
            // Read before the bitness check; on a 64-bit process only the exact value "1" lets
            // construction go on.
            string value = System.Environment.GetEnvironmentVariable("IMAPIALLOW64");
            if (System.Environment.Is64BitProcess)
            {
                // 64 bit processes are only allowed when explicitly enabled by the environment variable.
                if (value == null || !value.Equals("1"))
                {
                    throw new InstallationManagerException("The InstallationManageAPI is currently only supported to run in 32 bit processes.");
                }
            }

            try
            {
                // Always true here because the field is only set in this constructor; the guard
                // has no effect on a fresh instance.
                if (this.preconditions == null)
                {
                    SessionManagerLogging.WriteInfoLogEntry("Constructor of " + this.GetType().FullName + ": Creating new PreconditionRequest instance.");
                    this.preconditions = PreconditionRequest.Instance;
                    // SessionManager is still null at this point because Initialize runs further
                    // down, so the request is initialized with a null session manager.
                    this.preconditions.Initialize(this.SessionManager, true);
                    SessionManagerLogging.WriteInfoLogEntry("Constructor of " + this.GetType().FullName + ": Created and initialized new PreconditionRequest instance.");
                }
            }
            catch (Exception e)
            {
                string message = "An error occurred at constructor of class " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.ToString();
                SessionManagerLogging.WriteExceptionLogEntry(true, message, e);
                throw new InstallationManagerException(message, e);
            }

            // Only one process may hold the general write right; without it construction fails and
            // no instance is stored, so a later Instance call tries again.
            if (!preconditions.HasGeneralWriteAccessRight)
            {
                this.preconditions = null;
                throw new InstallationManagerException("Creation of ConfigurationChange instance failed because "
                    + "it is currently not allowed to modify any settings. Some other process (e.g. InstallationManager) "
                    + "has this right and it is not allowed to have this right for more than one process at a time.");
            }

            try
            {
                SessionManagerLogging.WriteInfoLogEntry("Constructor of " + this.GetType().FullName + ": Initializing instance.");
                // Runs the overridden factories, so installations are InstallationConfig and
                // integrations are MatlabIntegrationConfig.
                Initialize();
                // Subscribed before the wrapping collections are built; the handler keeps the
                // inner integration list in step with changes made through the manager.
                this.MatlabIntegrationManager.PropertyChanged += MatlabIntegrationManagerOnPropertyChanged;
                // The as cast yields null for any element that is not an InstallationConfig; with
                // the factory override above every element is one.
                this.installations = new ReadOnlyCollection<InstallationConfig>(this.InnerInstallations.ConvertAll(input =>
                {
                    return input as InstallationConfig;
                }));
                // A read-only view, not a copy, so it reflects the inner list.
                this.matlabInstallations = new ReadOnlyCollection<Matlab>(this.InnerMatlabInstallations);
                this.matlabIntegrations = new MatlabIntegrationsConfig(this);
                SessionManagerLogging.WriteInfoLogEntry("Constructor of " + this.GetType().FullName + ": Initialized instance.");
            }
            catch (Exception e)
            {
                string message = "An error occurred at constructor of class " +
                    System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.ToString();
                SessionManagerLogging.WriteExceptionLogEntry(true, message, e);

                throw new InstallationManagerException(message, e);
            }
        }

        /// <summary>
        /// Creates an instance of the class.
        /// </summary>
        /// <returns>The created instance of the class.</returns>
        public static ConfigurationChange Instance()
        {
            // Synchronized, so two threads calling this at once get the same instance.
            lock (instanceLock)
            {
                if (instance == null)
                {
                    instance = new ConfigurationChange();
                }
                return instance;
            }
        }

        /// <summary>
        /// Available <see cref="API.Internal.InstallationConfig">InstallationConfig</see> instances for this configuration.
        /// </summary>
        public ReadOnlyCollection<InstallationConfig> Installations
        {
            get
            {
                return this.installations;
            }
        }

        /// <summary>
        /// Available <see cref="API.Internal.Matlab">Matlab</see> instances for this configuration.
        /// </summary>
        public ReadOnlyCollection<API.Internal.Matlab> MatlabInstallations
        {
            get
            {
                return this.matlabInstallations;
            }
        }

        /// <summary>
        /// Available <see cref="API.Internal.MatlabIntegrationsConfig">MatlabIntegrationConfig</see> instances for this configuration.
        /// </summary>
        public MatlabIntegrationsConfig MatlabIntegrations
        {
            get
            {
                return this.matlabIntegrations;
            }
        }

        /// <summary>
        /// Eventhandler for MatlabIntegrationManager.PropertyChanged event.
        /// </summary>
        /// <param name="sender">The object raised the event.</param>
        /// <param name="propertyChangedEventArgs">Informational parameters.</param>
        private void MatlabIntegrationManagerOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Direct cast, so any other PropertyChanged argument type raised by the manager throws
            // InvalidCastException here.
            var matlabIntegrationChangedEventArgs = (MatlabIntegrationChangedEventArgs) propertyChangedEventArgs;
            if (matlabIntegrationChangedEventArgs.IntegrationAdded)
            {
                // Prevents duplicates when the same integration is reported as added twice.
                bool matlabIntegrationAlreadyInList = this.InnerMatlabIntegrations.Contains(matlabIntegrationChangedEventArgs.InstallationRootPath, matlabIntegrationChangedEventArgs.MatlabRootPath);
                if (!matlabIntegrationAlreadyInList)
                {
                    // Either lookup can return null if the root path is not in the list, and the
                    // null is passed on to the factory.
                    Installation installation = this.InnerInstallations.Find(matlabIntegrationChangedEventArgs.InstallationRootPath);
                    Matlab matlab = this.InnerMatlabInstallations.Find(matlabIntegrationChangedEventArgs.MatlabRootPath);
                    this.InnerMatlabIntegrations.Add(this.CreateMatlabIntegration(installation, matlab));
                }
            }
            else
            {
                // An event reporting neither an addition nor a removal changes nothing.
                if (matlabIntegrationChangedEventArgs.IntegrationRemoved)
                {
                    MatlabIntegration matlabIntegration = this.InnerMatlabIntegrations.Find(matlabIntegrationChangedEventArgs.InstallationRootPath, matlabIntegrationChangedEventArgs.MatlabRootPath);
                    // A removal for a pair that is not in the list is ignored.
                    if (matlabIntegration != null)
                    {
                        this.InnerMatlabIntegrations.Remove(matlabIntegration);
                    }
                }
            }
        }

        /// <summary>
        /// The factory overridden not to use the same implementation of the API as is used by the <see cref="Configuration"/>.
        /// </summary>
        /// <param name="relevantSessionManager">The session manager which is relevant for the instance to create.</param>
        /// <param name="installationSet">The installation set.</param>
        /// <returns>The created <see cref="Installation"/> instance.</returns>
        protected override Internal.Installation CreateInstallation(ISessionManager relevantSessionManager, IInstallationSet installationSet)
        {
            return new InstallationConfig(relevantSessionManager, installationSet);
        }

        /// <summary>
        /// The factory overridden not to use the same implementation of the API as is used by the <see cref="Configuration"/>.
        /// </summary>
        /// <param name="installation">The installation.</param>
        /// <param name="matlab">The Matlab installation.</param>
        /// <returns>The created <see cref="MatlabIntegration"/> instance.</returns>
        protected override Internal.MatlabIntegration CreateMatlabIntegration(Internal.Installation installation, Internal.Matlab matlab)
        {
            return new MatlabIntegrationConfig(this, installation, matlab);
        }
    }
}
