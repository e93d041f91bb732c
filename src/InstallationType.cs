namespace torneTec.InstallationManager.API
{
    /// <summary>
    /// The type of an installation, as mapped from its installation set kind.
    /// </summary>
    public enum InstallationType
    {
        Unknown,
        General,
        Solution,
        torneTecReleaseClassic,
        RCP_HIL,
        TargetLink,
        ModelCompare,
        TargetLinkBlocksetStandalone,
        SystemDesk,
        ControlDesk,
        RealTimeTesting,
        VEOS,
        PythonExtensions,
        AutomationDesk,
        HIL_XIL_APIDotNet,
        SYNECT,
        FirmwareArchives,
        FirmwareManager,
        MCD3Client,
        SYNECTServer,
        SYNECTTestExecutor,
        VariableEditor
    }
}
