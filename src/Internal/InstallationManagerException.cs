/*
 * The single exception type that the API throws. Its message constructors are internal, so only
 * this assembly creates it, and the protected serialization constructor lets the base class
 * restore the message and inner exception.
 */
using System;
using System.Runtime.Serialization;
using torneTec.Common;
using torneTec.SessionManagerInterfaces;

namespace torneTec.InstallationManager.API.Internal
{
    /// <summary>
    /// Represents an exception which is thrown by classes contained in the TORNETEC.INSTALLATIONMANAGER.API
    /// assembly.
    /// </summary>
    [Serializable]
    public class InstallationManagerException : Exception
    {
        internal InstallationManagerException()
        {
        }

        internal InstallationManagerException(string message)
            : base(message)
        {
        }

        internal InstallationManagerException(string message, Exception ex)
            : base(message, ex)
        {
        }

        /// <summary>
        /// Passes the serialized data to the base Exception; the class adds no fields of its own to
        /// restore.
        /// </summary>
        protected InstallationManagerException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
