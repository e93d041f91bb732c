namespace torneTec.InstallationManager.API
{
    /// <summary>
    /// How far a MATLAB version is supported.
    /// </summary>
    public enum MatlabVersionSupport
    {
        NotSupported,
        NotOfficiallySupported,
        Supported
    }
}
