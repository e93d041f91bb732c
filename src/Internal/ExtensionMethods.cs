using System.Collections.Generic;
using System.Linq;
using torneTec.Common;
using torneTec.SessionManager;
using torneTec.SessionManagerInterfaces;
using torneTec.SessionManager.Services;
using torneTec.SessionManagerInterfaces.Enums;
using torneTec.Common.Matlab;

namespace torneTec.InstallationManager.API.Internal
{
    /// <summary>
    /// Extensions methods for internal implementation of InstallationManager API.
    /// </summary>
    internal static class ExtensionMethods
    {
        /// <summary>
        /// Converts a <see cref="InstallationSetKind"/> to an <see cref="InstallationType"/>.
        /// </summary>
        /// <param name="value">The <see cref="InstallationSetKind"/> instance.</param>
        /// <returns>The <see cref="InstallationType"/> for the given <see cref="InstallationSetKind"/> instance.</returns>
        internal static InstallationType ToInstallationType(this InstallationSetKind value)
        {
            switch (value)
            {
                // Undefined is logged as an error but, like any unlisted value, returns Unknown
                // instead of throwing.
                case InstallationSetKind.Undefined:
                    SessionManagerLogging.WriteErrorLogEntry("An error occurred at method " +
                        System.Reflection.MethodInfo.GetCurrentMethod().Name + " in class " +
                        System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.ToString()
                        + ": The value of the specified InstallationSetKind parameter is Undefined.");
                    return InstallationType.Unknown;
                case InstallationSetKind.General:
                    return InstallationType.General;
                case InstallationSetKind.Solution:
                    return InstallationType.Solution;
                case InstallationSetKind.torneTecReleaseClassic:
                    return InstallationType.torneTecReleaseClassic;
                case InstallationSetKind.RCP_HIL:
                    return InstallationType.RCP_HIL;
                case InstallationSetKind.TargetLink:
                    return InstallationType.TargetLink;
                case InstallationSetKind.ModelCompare:
                    return InstallationType.ModelCompare;
                case InstallationSetKind.TargetLinkBlocksetStandalone:
                    return InstallationType.TargetLinkBlocksetStandalone;
                case InstallationSetKind.SystemDesk:
                    return InstallationType.SystemDesk;
                case InstallationSetKind.ControlDesk:
                    return InstallationType.ControlDesk;
                case InstallationSetKind.ControlDeskFrontend:
                    return InstallationType.General;
                case InstallationSetKind.RealTimeTesting:
                    return InstallationType.RealTimeTesting;
                case InstallationSetKind.VEOS:
                    return InstallationType.VEOS;
                case InstallationSetKind.PythonExtensions:
                    return InstallationType.PythonExtensions;
                case InstallationSetKind.AutomationDesk:
                    return InstallationType.AutomationDesk;
                case InstallationSetKind.HIL_XIL_APIDotNet:
                    return InstallationType.HIL_XIL_APIDotNet;
                case InstallationSetKind.AcstellarBase:
                    return InstallationType.General;
                case InstallationSetKind.Synect:
                    return InstallationType.SYNECT;
                case InstallationSetKind.GenericModel:
                    return InstallationType.General;
                // Grouped with VEOS rather than having its own type.
                case InstallationSetKind.VirtualVECU:
                    return InstallationType.VEOS;
                // SsdToolbox and ArcticCore both report as Solution.
                case InstallationSetKind.SsdToolbox:
                    return InstallationType.Solution;
                case InstallationSetKind.RapCP:
                    return InstallationType.General;
                // The installation type name differs from the set kind name here, and also for the
                // SolutionManagerInstallation and Synect mappings below.
                case InstallationSetKind.SsdArchiveInstallation:
                    return InstallationType.FirmwareArchives;
                case InstallationSetKind.FirmwareManager:
                    return InstallationType.FirmwareManager;
                case InstallationSetKind.MCD3Client:
                    return InstallationType.MCD3Client;
                case InstallationSetKind.SynectAppLoadBalancer:
                    return InstallationType.SYNECTServer;
                case InstallationSetKind.SynectTestExec:
                    return InstallationType.SYNECTTestExecutor;
                case InstallationSetKind.ArcticCore:
                    return InstallationType.Solution;
                case InstallationSetKind.SolutionManagerInstallation:
                    return InstallationType.VariableEditor;
                case InstallationSetKind.BlockLibraryRuntime:
                    return InstallationType.General;
                case InstallationSetKind.ECUEncapsulation:
                    return InstallationType.General;
                case InstallationSetKind.AssemblyEncapsulation:
                    return InstallationType.General;
                // Kinds added to the set-kind enum later reach this branch and return Unknown
                // until a case is added.
                default:
                    SessionManagerLogging.WriteErrorLogEntry("An error occurred at method " +
                        System.Reflection.MethodInfo.GetCurrentMethod().Name + " in class " +
                        System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.ToString()
                        + ": The value of the specified InstallationSetKind parameter is unknown.");
                    return InstallationType.Unknown;
            }
        }

        /// <summary>
        /// Converts a <see cref="SessionManagerInterfaces.Enums.MatlabVersionSupport"/> to an <see cref="API.MatlabVersionSupport"/>.
        /// </summary>
        /// <param name="value">The <see cref="SessionManagerInterfaces.Enums.MatlabVersionSupport"/> instance.</param>
        /// <returns>The <see cref="API.MatlabVersionSupport"/> for the given <see cref="SessionManagerInterfaces.Enums.MatlabVersionSupport"/> instance.</returns>
        internal static API.MatlabVersionSupport ToApiType(this SessionManagerInterfaces.Enums.MatlabVersionSupport value)
        {
            switch (value)
            {
                case SessionManagerInterfaces.Enums.MatlabVersionSupport.NotSupported:
                    return API.MatlabVersionSupport.NotSupported;                    
                case SessionManagerInterfaces.Enums.MatlabVersionSupport.NotOfficiallySupported:
                    return API.MatlabVersionSupport.NotOfficiallySupported;
                case SessionManagerInterfaces.Enums.MatlabVersionSupport.Supported:
                    return API.MatlabVersionSupport.Supported;
                default:
                    {
                        string message = "An error occurred at method " +
                                         System.Reflection.MethodInfo.GetCurrentMethod().Name + " in class " +
                                         System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.ToString()
                                         + ": Unknown enum value '" + value + "'. Method will return 'NotSupported'.";
                        SessionManagerLogging.WriteErrorLogEntry(message);
                        return API.MatlabVersionSupport.NotSupported;
                    }
            }
        }

        /// <summary>
        /// Determines whether the specified <see cref="Installation.RootPath"/> is in the list of <see cref="Installation"/> instances.
        /// </summary>
        /// <param name="value">The list of <see cref="Installation"/> instances.</param>
        /// <param name="rootPath">The <see cref="Installation.RootPath"/> to check.</param>
        /// <returns>True when the <see cref="Installation"/> instance is present, false otherwise.</returns>
        internal static bool Contains(this List<Installation> value, string rootPath)
        {
            return (value.Find(rootPath) != null);
        }

        /// <summary>
        /// Gets the <see cref="Installation"/> with the specified <see cref="Installation.RootPath"/> from a list of <see cref="Installation"/> instances.
        /// </summary>
        /// <param name="value">The list of <see cref="Installation"/> instances.</param>
        /// <param name="rootPath">The <see cref="Installation.RootPath"/> to find.</param>
        /// <returns>The <see cref="Installation"/> instance when found, null otherwise.</returns>
        internal static Installation Find(this List<Installation> value, string rootPath)
        {
            // Linear scan that returns the first match; if two entries have equal paths the later
            // one is never found. A null list throws, an empty list returns null.
            foreach (Installation installation in value)
            {
                // Throws NullReferenceException if any element has a null RootPath.
                if (installation.RootPath.PathEquals(rootPath))
                {
                    return installation;
                }
            }

            return null;
        }

        /// <summary>
        /// Determines whether the specified <see cref="Matlab.RootPath"/> is in the list of <see cref="Matlab"/> instances.
        /// </summary>
        /// <param name="value">The list of <see cref="Matlab"/> instances.</param>
        /// <param name="rootPath">The <see cref="Matlab.RootPath"/> to check.</param>
        /// <returns>True when the <see cref="Matlab"/> instance is present, false otherwise.</returns>
        internal static bool Contains(this List<Matlab> value, string rootPath)
        {
            return (value.Find(rootPath) != null);
        }

        /// <summary>
        /// Gets the <see cref="Matlab"/> with the specified <see cref="Matlab.RootPath"/> from a list of <see cref="Matlab"/> instances.
        /// </summary>
        /// <param name="value">The list of <see cref="Matlab"/> instances.</param>
        /// <param name="rootPath">The <see cref="Matlab.RootPath"/> to find.</param>
        /// <returns>The <see cref="Matlab"/> instance when found, null otherwise.</returns>
        internal static Matlab Find(this List<Matlab> value, string rootPath)
        {
            // Same first-match linear scan as the installation lookup.
            foreach (Matlab matlab in value)
            {
                if (matlab.RootPath.PathEquals(rootPath))
                {
                    return matlab;
                }
            }
            return null;
        }

        /// <summary>
        /// Determines whether the specified <see cref="Installation.RootPath"/> and <see cref="Matlab.RootPath"/> is in the list of <see cref="MatlabIntegration"/> instances.
        /// </summary>
        /// <param name="value">The list of <see cref="MatlabIntegration"/> instances.</param>
        /// <param name="rootPath">The <see cref="Installation.RootPath"/> to check.</param>
        /// <param name="matlabRootPath">The <see cref="Matlab.RootPath"/> to check.</param>
        /// <returns>True when the <see cref="MatlabIntegration"/> instance is present, false otherwise.</returns>
        internal static bool Contains(this List<MatlabIntegration> value, string rootPath, string matlabRootPath)
        {
            return (value.Find(rootPath, matlabRootPath) != null);
        }

        /// <summary>
        /// Gets the <see cref="MatlabIntegration"/> with the specified <see cref="Installation.RootPath"/> and <see cref="Matlab.RootPath"/> from a list of <see cref="MatlabIntegration"/> instances.
        /// </summary>
        /// <param name="value">The list of <see cref="MatlabIntegration"/> instances.</param>
        /// <param name="rootPath">The <see cref="Installation.RootPath"/> to find.</param>
        /// <param name="matlabRootPath">The <see cref="Matlab.RootPath"/> to find.</param>
        /// <returns>The <see cref="MatlabIntegration"/> instance when found, null otherwise.</returns>
        internal static MatlabIntegration Find(this List<MatlabIntegration> value, string rootPath, string matlabRootPath)
        {
            // A match needs both paths to be equal; an integration whose Installation or Matlab is
            // null throws here.
            foreach (MatlabIntegration matlabIntegration in value)
            {
                if (matlabIntegration.Installation.RootPath.PathEquals(rootPath) && matlabIntegration.Matlab.RootPath.PathEquals(matlabRootPath))
                {
                    return matlabIntegration;
                }
            }
            return null;
        }
    }
}
