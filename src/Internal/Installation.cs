/*
 * Wraps one IInstallationSet from the session manager as a read-only installation object. The
 * constructor copies the set's extensions and products once into read-only lists, while every
 * other property reads the set again at each call. Each failure is logged through
 * SessionManagerLogging and rethrown as InstallationManagerException with the cause as inner
 * exception, so callers only ever catch that one type from here. Equality and hashing look at
 * RootPath alone, so two objects over the same directory count as one installation in sets and
 * dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

using torneTec.SessionManagerInterfaces;
using torneTec.SessionManagerInterfaces.Enums;
using torneTec.SessionManager;
using torneTec.SessionManager.Services;

namespace torneTec.InstallationManager.API.Internal
{
    // Disabling static analysis warning for undocumented code elements.
    // Since most of these classes are known to customers, they'll be documented in detail in the API documentation.
    #pragma warning disable 1591

    /// <summary>
    /// Represents an installation of a torneTec product set.
    /// </summary>
    public class Installation : IEquatable<Installation>
    {
        /// <summary>
        /// The wrapped set, which the scalar properties query live; if the set's values change
        /// after construction, those properties show the new values.
        /// </summary>
        private readonly IInstallationSet installationSet;
        /// <summary>
        /// Filled once in the constructor and never rebuilt, so products added to or removed from
        /// the set later do not appear here.
        /// </summary>
        private readonly ReadOnlyCollection<Product> products;
        /// <summary>
        /// Built once in the constructor like the product list, with one Extension per entry of the
        /// set's AppExtensions at that moment.
        /// </summary>
        private readonly ReadOnlyCollection<Extension> extensions;


        /// <summary>
        /// The session manager is only handed to each Product constructor and is not stored, so
        /// this object cannot reach it later.
        /// </summary>
        internal Installation(ISessionManager sessionManager, IInstallationSet installationSet)
        {
            try
            {
                // This must run before the loops, because they read the set through the
                // InstallationSet property, which returns this field; left unset, the loops would
                // fail with a null reference that the catch below wraps.
                this.installationSet = installationSet;

                // create extension info cache
                List<Extension> extensionsList = new List<Extension>();
                // Extensions are built before products, so if wrapping an extension fails, no
                // Product is created and the whole construction fails.
                foreach (IAppExtension appExtension in InstallationSet.AppExtensions)
                {
                    extensionsList.Add(new Extension(appExtension));
                }
                // The read-only wrapper sits over a list that only this constructor can reach, so
                // no caller can add or remove entries.
                extensions = new ReadOnlyCollection<Extension>(extensionsList);

                // create product info cache
                List<Product> productList = new List<Product>();
                foreach (IProduct product in InstallationSet.Products)
                {
                    // Every Product receives the same session manager that was passed to this
                    // constructor.
                    productList.Add(new Product(sessionManager, product));
                }
                products = new ReadOnlyCollection<Product>(productList);
            }
            catch (Exception ex)
            {
                string message = "An error occurred at constructor of class torneTec.InstallationManager.API.Installation";
                // The failure is logged before it is wrapped, so the original exception is
                // recorded even if a caller later discards the wrapper.
                SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                // When construction fails, no object exists and any partly built lists are
                // dropped.
                throw new InstallationManagerException(message, ex);
            }
        }

        /// <summary>
        /// Read from the set at each call; ToString returns this value too, so ToString can also
        /// throw InstallationManagerException.
        /// </summary>
        public string DisplayName
        {
            get
            {
                try
                {
                    return InstallationSet.DisplayName;
                }
                catch (Exception ex)
                {
                    string message = "An error occurred at property DisplayName in class torneTec.InstallationManager.API.Internal.Installation";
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
                    // VersionHelper builds one string from the four numeric parts and the set's
                    // own Version value; the format is decided there.
                    return VersionHelper.CreateVersionString(InstallationSet.MajorVersion,
                        InstallationSet.MinorVersion,
                        InstallationSet.MaintenanceVersion,
                        InstallationSet.BuildVersion,
                        InstallationSet.Version);
                }
                catch (Exception ex)
                {
                    string message = "An error occurred at property Version in class torneTec.InstallationManager.API.Internal.Installation";
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                    throw new InstallationManagerException(message, ex);
                }
            }
        }

        public string Description
        {
            get
            {
                try
                {
                    return InstallationSet.Description;
                }
                catch (Exception ex)
                {
                    string message = "An error occurred at property Description in class torneTec.InstallationManager.API.Internal.Installation";
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                    throw new InstallationManagerException(message, ex);
                }
            }
        }

        /// <summary>
        /// This is the identity key used by Equals and GetHashCode, and MatlabIntegration uses it
        /// to name this side of an integration.
        /// </summary>
        public string RootPath
        {
            get
            {
                try
                {
                    return InstallationSet.RootDirectory;
                }
                catch (Exception ex)
                {
                    string message = "An error occurred at property RootPath in class torneTec.InstallationManager.API.Internal.Installation";
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                    throw new InstallationManagerException(message, ex);
                }
            }
        }

        public InstallationType TypeName
        {
            get
            {
                try
                {
                    // ToInstallationType maps the set's type to the API's InstallationType enum.
                    return InstallationSet.Type.ToInstallationType();
                }
                catch (Exception ex)
                {
                    string message = "An error occurred at property TypeName in class torneTec.InstallationManager.API.Internal.Installation";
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
                    // True only when the platform is x64; any other platform value gives false.
                    return InstallationSet.PlatformType == PlatformType.x64;
                }
                catch (Exception ex)
                {
                    string message = "An error occurred at property PlatformType in class torneTec.InstallationManager.API.Internal.Installation";
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                    throw new InstallationManagerException(message, ex);
                }
            }
        }

        public bool IsPrerelease
        {
            get
            {
                try
                {
                    return InstallationSet.IsPreRelease;
                }
                catch (Exception ex)
                {
                    string message = "An error occurred at property IsPreRelease in class torneTec.InstallationManager.API.Internal.Installation";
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
                    return InstallationSet.Release;
                }
                catch (Exception ex)
                {
                    string message = "An error occurred at property Release in class torneTec.InstallationManager.API.Internal.Installation";
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                    throw new InstallationManagerException(message, ex);
                }
            }
        }

        /// <summary>
        /// Passed through as the string the set stores, with no parsing or date conversion.
        /// </summary>
        public string InstallationDate
        {
            get
            {
                try
                {
                    return InstallationSet.InstallationDate;
                }
                catch (Exception ex)
                {
                    string message = "An error occurred at property InstallationDate in class torneTec.InstallationManager.API.Internal.Installation";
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
                    return InstallationSet.InstallationUser;
                }
                catch (Exception ex)
                {
                    string message = "An error occurred at property InstallationUser in class torneTec.InstallationManager.API.Internal.Installation";
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                    throw new InstallationManagerException(message, ex);
                }
            }
        }

        /// <summary>
        /// Read live, so after Activate or Deactivate on an InstallationConfig, the next read shows
        /// the new state if the set has updated it.
        /// </summary>
        public bool IsActive
        {
            get
            {
                try
                {
                    return InstallationSet.IsActive;
                }
                catch (Exception ex)
                {
                    string message = "An error occurred at property IsActive in class torneTec.InstallationManager.API.Internal.Installation";
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                    throw new InstallationManagerException(message, ex);
                }
            }
        }

        public bool SupportsActivation
        {
            get
            {
                try
                {
                    // This calls a method on the set at each read, not a stored flag;
                    // InstallationConfig checks it before every Activate and Deactivate.
                    return InstallationSet.SupportsActivation();
                }
                catch (Exception ex)
                {
                    string message = "An error occurred at property SupportsDeactivation in class torneTec.InstallationManager.API.Internal.Installation";
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                    throw new InstallationManagerException(message, ex);
                }
            }
        }

        public IEnumerable<Product> Products
        {
            get
            {
                try
                {
                    // Returns the same cached collection on every call; its runtime type is
                    // ReadOnlyCollection, so casting it to IList still does not allow changes.
                    return products;
                }
                catch (Exception ex)
                {
                    string message = "An error occurred at property Products in class torneTec.InstallationManager.API.Internal.Installation";
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                    throw new InstallationManagerException(message, ex);
                }
            }
        }

        public IEnumerable<Extension> Extensions
        {
            get
            {
                try
                {
                    return extensions;
                }
                catch (Exception ex)
                {
                    string message = "An error occurred at property Extensions in class torneTec.InstallationManager.API.Internal.Installation";
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                    throw new InstallationManagerException(message, ex);
                }
            }
        }

        public IEnumerable<string> SupportedMatlabVersions32Bit
        {
            get
            {
                try
                {
                    // Returned as the set gives it, without copying, so its contents are whatever
                    // the set holds at the time it is enumerated.
                    return InstallationSet.SupportedMatlabVersions32Bit;
                }
                catch (Exception ex)
                {
                    string message = "An error occurred at property SupportedMatlabVersions32Bit in class torneTec.InstallationManager.API.Internal.Installation";
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                    throw new InstallationManagerException(message, ex);
                }
            }
        }

        public IEnumerable<string> SupportedMatlabVersions64Bit
        {
            get
            {
                try
                {
                    return InstallationSet.SupportedMatlabVersions64Bit;
                }
                catch (Exception ex)
                {
                    string message = "An error occurred at property SupportedMatlabVersions64Bit in class torneTec.InstallationManager.API.Internal.Installation";
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                    throw new InstallationManagerException(message, ex);
                }
            }
        }

        public string LeastSupportedMatlabVersion32Bit
        {
            get
            {
                try
                {
                    return InstallationSet.LeastSupportedMatlabVersion32Bit;
                }
                catch (Exception ex)
                {
                    string message = "An error occurred at property LeastSupportedMatlabVersion32Bit in class torneTec.InstallationManager.API.Internal.Installation";
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                    throw new InstallationManagerException(message, ex);
                }
            }
        }

        public string LeastSupportedMatlabVersion64Bit
        {
            get
            {
                try
                {
                    return InstallationSet.LeastSupportedMatlabVersion64Bit;
                }
                catch (Exception ex)
                {
                    string message = "An error occurred at property LeastSupportedMatlabVersion64Bit in class torneTec.InstallationManager.API.Internal.Installation";
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, ex);
                    throw new InstallationManagerException(message, ex);
                }
            }
        }

        /// <summary>
        /// Protected so that InstallationConfig can call Activate and Deactivate on the set, which
        /// this class never does itself.
        /// </summary>
        protected IInstallationSet InstallationSet
        {
            get { return installationSet; }
        }

        public override string ToString()
        {
            // Shows the display name, so the text comes from the set at each call.
            return DisplayName;
        }

        /// <summary>
        /// Hashes the full RootPath without its trailing separator and ignoring case, so paths
        /// that PathEquals treats as equal hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            // GetFullPath makes a relative RootPath absolute against the current directory before
            // trimming; for example "C:\Prog\Set\" and "c:\prog\set" both hash from "…\Set"
            // ignoring case, while a drive root such as "C:\" keeps its separator.
            return StringComparer.OrdinalIgnoreCase.GetHashCode(Path.TrimEndingDirectorySeparator(Path.GetFullPath(RootPath)));
        }

        /// <summary>
        /// Identity is the root path only: two objects over the same directory are equal whatever
        /// their other properties say. Null-safe, like Matlab.Equals.
        /// </summary>
        public bool Equals(Installation other)
        {
            // RootPath is read from both sets at each comparison, so a failing set makes Equals
            // throw InstallationManagerException.
            return other != null
                && RootPath.PathEquals(other.RootPath);
        }

        public override bool Equals(object obj)
        {
            // The as-cast gives null for any object that is not an Installation, so the result is
            // false; a subclass such as InstallationConfig passes the cast and equals a plain
            // Installation on the same root.
            Installation other = obj as Installation;
            return other != null
                && Equals(other);
        }
    }
}
