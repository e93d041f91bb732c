/*
 * Static factories for the services the API objects wrap: a session manager, an initialized
 * integration info object and an install service for one root path. Each factory logs and wraps
 * any failure as InstallationManagerException, and the two later ones also turn a bad result into
 * that exception.
 */
using System;
using torneTec.SessionManager;
using torneTec.SessionManagerInterfaces;
using torneTec.Common.Matlab;

namespace torneTec.InstallationManager.API.Internal
{
    /// <summary>
    /// This class provides access to some classes of the InstallationManager's implementation.
    /// </summary>
    internal static class InternalAccess
    {
        internal static ISessionManager CreateSessionManager()
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry("Method torneTec.InstallationManager.API.Internal.InternalAccess.CreateSessionManager: Creating SessionManager.");

                // Initialize runs before the object is returned, so callers never receive an
                // uninitialized session manager.
                ISessionManager sessionManager = new InstallationSetServer();
                sessionManager.Initialize();

                SessionManagerLogging.WriteInfoLogEntry("Method torneTec.InstallationManager.API.Internal.InternalAccess.CreateSessionManager: Created and initialized SessionManager.");

                return sessionManager;
            }
            catch (Exception ex)
            {
                string message = "An error occurred at method CreateSessionManager in class torneTec.InstallationManager.API.Internal.InternalAccess";
                SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                throw new InstallationManagerException(message, ex);
            }
        }

        /// <summary>
        /// A new InstallServiceProvider is created for each call; nothing is shared between calls.
        /// </summary>
        internal static IMatlabIntegrationInfo CreateMatlabIntegrationInfo()
        {
            try
            {
                InstallServiceProvider provider = new InstallServiceProvider();

                IMatlabIntegrationInfo result = provider.CreateMatlabIntegrationInfo();
                // Initialize is followed by an explicit status check, because a completed
                // Initialize does not yet prove a usable object.
                result.Initialize();

                MatlabIntegrationErrorCode errorCode;
                string errorMessage;
                // The error code and message are only used when the check fails.
                if (!result.IsProperlyInitialized(out errorCode, out errorMessage))
                {
                    string message = "Failed to properly initialize a MatlabIntegrationInfo object. Received error code: " + errorCode + " Received error message: " + errorMessage;
                    // Thrown inside the try, so the catch below logs it and wraps it again; the
                    // caller gets an exception whose inner exception holds the code and message.
                    throw new InstallationManagerException(message);
                }

                return result;
            }
            catch (Exception ex)
            {
                string message = "An error occurred at method CreateMatlabIntegrationInfo in class torneTec.InstallationManager.API.Internal.InternalAccess";
                SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                throw new InstallationManagerException(message, ex);
            }
        }

        /// <summary>
        /// The root path is passed on unchanged; the Matlab constructor calls this with the path it
        /// was given.
        /// </summary>
        internal static IInstallService CreateInstallService(string matlabRootPath)
        {
            try
            {
                InstallServiceProvider provider = new InstallServiceProvider();

                IInstallService result = provider.CreateInstallService(matlabRootPath);

                // A null result counts as a failure and goes through the same log-and-wrap catch,
                // so callers never receive null.
                if (result == null)
                {
                    string message = "Failed to properly create and initialize an InstallService object for the following MATLAB root path: " + matlabRootPath;
                    throw new InstallationManagerException(message);
                }

                return result;
            }
            catch (Exception ex)
            {
                string message = "An error occurred at method CreateInstallService in class torneTec.InstallationManager.API.Internal.InternalAccess";
                SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                throw new InstallationManagerException(message, ex);
            }
        }
    }
}
