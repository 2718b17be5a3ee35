public class RES_VersionCheck
{
    public bool IsUpdate;
    /// <summary>
    /// 1 an optional update, 2 a forced one.
    /// </summary>
    public int UpdateType;
    public int AppVersion;
}
