using System;
using System.Collections.Generic;
using torneTec.SessionManagerInterfaces;
using torneTec.SessionManager;
using torneTec.InstallationManager.API;
using torneTec.SessionManager.Services;
using torneTec.SessionManager.EventArgs;

namespace torneTec.InstallationManager.API.Internal
{
    /// <summary>
    /// Represents the configuration of the local machine installation manager.
    /// </summary>
    public class Configuration
    {
        /// <summary>
        /// All members stay null until Initialize runs; a null session manager is the marker that
        /// initialization has not happened or did not complete.
        /// </summary>
        private ISessionManager sessionManager = null;
        private MatlabIntegrationManager matlabIntegrationManager = null;

        private List<Installation> innerInstallations = null;
        private List<Matlab> innerMatlabInstallations = null;
        private List<MatlabIntegration> innerMatlabIntegrations = null;

        /// <summary>
        /// Registration happens once per process, before the first instance of any derived
        /// configuration is built.
        /// </summary>
        static Configuration()
        {
            UnhandledExceptionHandler.Register();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        internal Configuration() { }

        #region Methods

        /// <summary>
        /// Initializes class members, including the session manager, when this has not been done yet.
        /// </summary>
        protected void Initialize()
        {
            // Repeated calls are no-ops once the session manager exists, so derived constructors
            // can call this without rebuilding the lists.
            if (this.sessionManager == null)
            {
                try
                {
                    // If anything below throws, the session manager is reset, so a later call to
                    // Initialize runs the whole block again.
                    this.sessionManager = InternalAccess.CreateSessionManager();
                    this.matlabIntegrationManager = new MatlabIntegrationManager(this.sessionManager);

                    this.innerInstallations = new List<Installation>();
                    // The virtual factory is called here, from a base method, so a derived type's
                    // overrides decide the concrete element type of every list.
                    foreach (IInstallationSet installationSet in sessionManager.InstallationSets)
                    {
                        this.innerInstallations.Add(this.CreateInstallation(this.sessionManager, installationSet));
                    }

                    // Only 64-bit Windows MATLAB installations are listed; other platforms never
                    // appear in the configuration.
                    var matlabInstallations = MatlabIntegrationManager.GetMatlabInstallations(Common.Matlab.MatlabPlatformFilter.WinX64Only);
                    this.innerMatlabInstallations = new List<Matlab>();
                    foreach (var matlabInstallationPath in matlabInstallations)
                    {
                        this.innerMatlabInstallations.Add(this.CreateMatlab(matlabInstallationPath));
                    }

                    // Must run after both lists are filled, because it pairs every installation
                    // with every MATLAB installation.
                    this.innerMatlabIntegrations = this.CreateMatlabIntegrations();
                }
                catch (Exception e)
                {
                    this.sessionManager = null;
                    // Every failure is logged and rethrown wrapped, so callers only ever see
                    // InstallationManagerException with the original as inner exception.
                    string message = "An error occurred at method " +
                        System.Reflection.MethodInfo.GetCurrentMethod().Name + " of class " +
                        System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.ToString();
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, e);
                    throw new InstallationManagerException(message, e);
                }
            }
        }

        /// <summary>
        /// Null until Initialize has run.
        /// </summary>
        internal ISessionManager SessionManager
        {
            get
            {
                return this.sessionManager;
            }
        }

        /// <summary>
        /// Null until Initialize has run.
        /// </summary>
        internal MatlabIntegrationManager MatlabIntegrationManager
        {
            get
            {
                return this.matlabIntegrationManager;
            }
        }

        /// <summary>
        /// Override this part of the configuration to create the implementation of the <see cref="Installation"/>.
        /// </summary>
        /// <param name="relevantSessionManager">The session manager which is relevant for the instance to create.</param>
        /// <param name="installationSet">The installation set.</param>
        /// <returns>The created <see cref="Installation"/> instance.</returns>
        protected virtual Installation CreateInstallation(ISessionManager relevantSessionManager, IInstallationSet installationSet)
        {
            return new Installation(relevantSessionManager, installationSet);
        }

        /// <summary>
        /// Override this part of the configuration to create the implementation of the <see cref="MatlabIntegration"/>.
        /// </summary>
        /// <param name="installation">The installation.</param>
        /// <param name="matlab">The Matlab installation.</param>
        /// <returns>The created <see cref="MatlabIntegration"/> instance.</returns>
        protected virtual MatlabIntegration CreateMatlabIntegration(Installation installation, Matlab matlab)
        {
            return new MatlabIntegration(this, installation, matlab);
        }

        /// <summary>
        /// Override this part of the configuration to create the implementation of the <see cref="Matlab"/>.
        /// </summary>
        /// <param name="matlabRootPath">The root path of the Matlab installation to represent.</param>
        /// <returns>The created <see cref="Matlab"/> instance.</returns>
        protected virtual Matlab CreateMatlab(string matlabRootPath)
        {
            return new Matlab(matlabRootPath);
        }

        /// <summary>
        /// Creates the list of <see cref="MatlabIntegration">MatlabIntegrations</see> for the current configuration.
        /// </summary>
        /// <returns>The created list of <see cref="MatlabIntegration">MatlabIntegrations</see>.</returns>
        protected List<MatlabIntegration> CreateMatlabIntegrations()
        {
            try
            {
                List<MatlabIntegration> result = new List<MatlabIntegration>();
                foreach (Installation installation in this.innerInstallations)
                {
                    // Uses the field directly, so it must not be called before Initialize has set
                    // the manager.
                    foreach (Matlab matlab in this.innerMatlabInstallations)
                    {
                        if (matlabIntegrationManager.IsIntegrated(installation.RootPath, matlab.RootPath))
                        {
                            result.Add(this.CreateMatlabIntegration(installation, matlab));
                        }
                    }
                }
                return result;
            }
            catch (Exception e)
            {
                string message = "An error occurred at method " +
                    System.Reflection.MethodInfo.GetCurrentMethod().Name + " of class " +
                    System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.ToString();
                SessionManagerLogging.WriteExceptionLogEntry(true, message, e);
                throw new InstallationManagerException(message, e);
            }
        }

        /// <summary>
        /// The list of <see cref="Installation"/> instances contained in this configuration.
        /// </summary>
        protected internal List<Installation> InnerInstallations
        {
            get
            {
                return this.innerInstallations;
            }
        }

        /// <summary>
        /// The list of <see cref="Matlab"/> instances contained in this configuration.
        /// </summary>
        protected internal List<Matlab> InnerMatlabInstallations
        {
            get
            {
                return this.innerMatlabInstallations;
            }
        }

        /// <summary>
        /// The list of <see cref="MatlabIntegration"/> instances contained in this configuration.
        /// </summary>
        protected internal List<MatlabIntegration> InnerMatlabIntegrations
        {
            get
            {
                return this.innerMatlabIntegrations;
            }
        }

        #endregion
    }
}
