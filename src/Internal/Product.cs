/*
 * Wraps a session manager product for API callers and exposes its name, its version string and its
 * hotfixes and service packs as MaintenanceExtension objects. The constructor builds the
 * maintenance extension list once, while DisplayName and Version go back to the wrapped product on
 * each read. Each member that can fail logs the exception through SessionManagerLogging and throws
 * an InstallationManagerException. That exception's message names the member and its inner
 * exception is the original, so callers need to catch only that one type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using torneTec.SessionManagerInterfaces;
using torneTec.SessionManager;
using torneTec.SessionManager.Services;

namespace torneTec.InstallationManager.API.Internal
{
    // Disabling static analysis warning for undocumented code elements.
    // Since most of these classes are known to customers, they'll be documented in detail in the API documentation.
    #pragma warning disable 1591

    /// <summary>
    /// Represents an installed torneTec product with its hotfixes and service packs.
    /// </summary>
    public class Product
    {
        /// <summary>
        /// The maintenance extensions are copied into a read-only list once here; the other
        /// properties read the product live on each call.
        /// </summary>
        private readonly IProduct product;
        /// <summary>
        /// Held as a ReadOnlyCollection, so callers of MaintenanceExtensions cannot add or remove
        /// entries even after casting it to IList, which throws NotSupportedException.
        /// </summary>
        private readonly ReadOnlyCollection<MaintenanceExtension> maintenanceExtensions;

        /// <summary>
        /// Any failure here is logged and rethrown as InstallationManagerException with the
        /// original as inner exception, so no half-built Product is returned. This includes a null
        /// product, a failing ProductExtensions read or a failing MaintenanceExtension constructor.
        /// </summary>
        internal Product(ISessionManager sessionManager, IProduct product)
        {
            try
            {
                this.product = product;

                // create maintenance extension info cache
                List<MaintenanceExtension> maintenanceExtensionList = new List<MaintenanceExtension>();
                // One MaintenanceExtension is made per product extension, in the order the product
                // yields them. A product without extensions gives an empty list, not null.
                foreach (IProductExtension productExtension in product.ProductExtensions)
                {
                    maintenanceExtensionList.Add(new MaintenanceExtension(productExtension));
                }
                maintenanceExtensions = new ReadOnlyCollection<MaintenanceExtension>(maintenanceExtensionList);
            }
            catch (Exception ex)
            {
                string message = "An error occurred at constructor of class torneTec.InstallationManager.API.Product";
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
                    // Read from the wrapped product on every call, so a change or failure there
                    // shows up here at once.
                    return product.DisplayName;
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
                    // VersionHelper builds the string from the four numeric parts and the
                    // product's own Version text, passed in that order.
                    return VersionHelper.CreateVersionString(product.MajorVersion,
                        product.MinorVersion,
                        product.MaintenanceVersion,
                        product.BuildVersion,
                        product.Version);
                }
                catch (Exception ex)
                {
                    string message = "An error occurred at property Version in class torneTec.InstallationManager.API.Internal.Product";
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                    throw new InstallationManagerException(message, ex);
                }
            }
        }

        public IEnumerable<MaintenanceExtension> MaintenanceExtensions
        {
            get
            {
                try
                {
                    // Returns the same cached collection on every call, so two reads give the same
                    // instance.
                    return maintenanceExtensions;
                }
                catch (Exception ex)
                {
                    string message = "An error occurred at property MaintenanceExtensions in class torneTec.InstallationManager.API.Internal.Product";
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                    throw new InstallationManagerException(message, ex);
                }
            }
        }

        public override string ToString()
        {
            // A DisplayName failure propagates as InstallationManagerException, so concatenating a
            // Product into a string, as the example program does, can throw.
            return DisplayName;
        }
    }
}
