/*
 * Exposes one application extension from the session manager through a thin wrapper around an
 * IAppExtension. The internal constructor only stores the given object, and each public property
 * reads its value from it on demand, so the values reflect the inner object at the time of the
 * call rather than at construction. Every getter follows the same pattern: any exception from the
 * inner object is logged as an error and rethrown as an InstallationManagerException that carries
 * the original as its inner exception, so callers of this API only need to handle that one
 * exception type.
 */
using System;
using torneTec.SessionManagerInterfaces;
using torneTec.SessionManager;

namespace torneTec.InstallationManager.API.Internal
{
    /// <summary>
    /// Represents an extension.
    /// </summary>
    public class Extension
    {
        /// <summary>
        /// Set once in the constructor and never replaced; a null value is accepted there, and each
        /// getter would then fail with a NullReferenceException that its catch turns into an
        /// InstallationManagerException.
        /// </summary>
        private readonly IAppExtension innerExtension;

        /// <summary>
        /// Internal, so instances can only be created from inside this assembly.
        /// </summary>
        internal Extension(IAppExtension innerExtension)
        {
            try
            {
                this.innerExtension = innerExtension;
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
        /// Name of extension (displayable).
        /// </summary>
        public string DisplayName
        {
            get
            {
                try
                {
                    return this.innerExtension.DisplayName;
                }
                catch (Exception e)
                {
                    // Here GetCurrentMethod returns the property getter, whose DeclaringType is
                    // Extension, so the message names this class.
                    string message = "An error occurred at property DisplayName in class " +
                        System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.ToString();
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, e);
                    throw new InstallationManagerException(message, e);
                }
            }
        }

        /// <summary>
        /// Version of extension.
        /// </summary>
        public string Version
        {
            get
            {
                try
                {
                    // The inner Version object is converted to text here; a null Version ends in
                    // the catch below instead of returning null.
                    return this.innerExtension.Version.ToString();
                }
                catch (Exception e)
                {
                    string message = "An error occurred at property Version in class " +
                        System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.ToString();
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, e);
                    throw new InstallationManagerException(message, e);
                }
            }
        }

        /// <summary>
        /// Description of extension (displayable).
        /// </summary>
        public string Description
        {
            get
            {
                try
                {
                    return this.innerExtension.Description;
                }
                catch (Exception e)
                {
                    string message = "An error occurred at property Description in class " +
                        System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.ToString();
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, e);
                    throw new InstallationManagerException(message, e);
                }
            }
        }

        /// <summary>
        /// Unique name of extension (not displayable).
        /// </summary>
        public string UniqueName
        {
            get
            {
                try
                {
                    return this.innerExtension.UniqueName;
                }
                catch (Exception e)
                {
                    string message = "An error occurred at property UniqueName in class " +
                        System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.ToString();
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, e);
                    throw new InstallationManagerException(message, e);
                }
            }
        }

        /// <summary>
        /// Installation root path of extension.
        /// </summary>
        public string RootPath
        {
            get
            {
                try
                {
                    // Returned exactly as the inner extension reports it, with no path
                    // normalization.
                    return this.innerExtension.RootPath;
                }
                catch (Exception e)
                {
                    string message = "An error occurred at property RootPath in class " +
                        System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.ToString();
                    SessionManagerLogging.WriteExceptionLogEntry(true, message, e);
                    throw new InstallationManagerException(message, e);
                }
            }
        }

        #region Overrides of object

        /// <summary>
        /// Returns the <see cref="DisplayName"/>.
        /// </summary>
        /// <returns>The <see cref="DisplayName"/>.</returns>
        public override string ToString()
        {
            // Goes through the DisplayName property, so a failing inner extension makes ToString
            // throw an InstallationManagerException instead of returning text, which matters
            // wherever extensions are shown in lists or written to logs.
            return this.DisplayName;
        }

        #endregion
    }
}
