/*
 * Read-only view of one IProductExtension, such as a hotfix or service pack. Most properties read
 * the extension again at each call. Version is the exception: it is built once and kept in a
 * field. DisplayName joins the product's name with that cached version, and each failure is logged
 * and rethrown as InstallationManagerException.
 */
using torneTec.SessionManager;
using torneTec.SessionManager.Services;
using torneTec.SessionManagerInterfaces;
using System;

namespace torneTec.InstallationManager.API.Internal
{
    // Disabling static analysis warning for undocumented code elements.
    // Since most of these classes are known to customers, they'll be documented in detail in the API documentation.
    #pragma warning disable 1591

    /// <summary>
    /// Represents a hotfix or service pack to an installed version of a torneTec product.
    /// </summary>
    public class MaintenanceExtension
    {
        private readonly IProductExtension productExtension;
        /// <summary>
        /// Null until the first Version read fills it; after that, later reads return it without
        /// asking the extension again.
        /// </summary>
        private string version;

        internal MaintenanceExtension(IProductExtension productExtension)
        {
            try
            {
                // The argument is stored without a null check, so a null extension only shows up
                // at the first property read, as a wrapped NullReferenceException.
                this.productExtension = productExtension;
            }
            catch (Exception ex)
            {
                string message = "An error occurred at constructor of class torneTec.InstallationManager.API.MaintenanceExtension";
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
                    // For example, a product named "Tool" with version "2.1" gives "Tool 2.1"; if
                    // Version fails, its exception is wrapped once there and again here.
                    return productExtension.Product.DisplayName + " " + Version;
                }
                catch (Exception ex)
                {
                    string message = "An error occurred at property DisplayName in class torneTec.InstallationManager.API.Internal.MaintenanceExtension";
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                    throw new InstallationManagerException(message, ex);
                }
            }
        }

        public MaintenanceExtensionKind Kind
        {
            get
            {
                try
                {
                    // Passed through unchanged from the extension.
                    return productExtension.Kind;
                }
                catch (Exception ex)
                {
                    string message = "An error occurred at property Kind in class torneTec.InstallationManager.API.Internal.MaintenanceExtension";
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
                    // On the first read the field is null, so the string is built and stored;
                    // later reads return the stored value even if the extension's numbers change.
                    // If the helper returns null, nothing is cached and the string is built again
                    // on the next read.
                    return version
                        ?? (version = VersionHelper.CreateVersionString(
                            productExtension.MajorVersion,
                            productExtension.MinorVersion,
                            productExtension.MaintenanceVersion,
                            productExtension.BuildVersion,
                            productExtension.Version));
                }
                catch (Exception ex)
                {
                    string message = "An error occurred at property Version in class torneTec.InstallationManager.API.Internal.MaintenanceExtension";
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                    throw new InstallationManagerException(message, ex);
                }
            }
        }

        public string InstallationDate
        {
            get
            {
                try
                {
                    // The extension's Date string, returned without parsing.
                    return productExtension.Date;
                }
                catch (Exception ex)
                {
                    string message = "An error occurred at property InstallationDate in class torneTec.InstallationManager.API.Internal.MaintenanceExtension";
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                    throw new InstallationManagerException(message, ex);
                }
            }
        }

        public string InstallationUser
        {
            get
            {
                try
                {
                    // The extension's User string, returned as stored.
                    return productExtension.User;
                }
                catch (Exception ex)
                {
                    string message = "An error occurred at property InstallationUser in class torneTec.InstallationManager.API.Internal.MaintenanceExtension";
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                    throw new InstallationManagerException(message, ex);
                }
            }
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
