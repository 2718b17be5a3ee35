/// <summary>
/// The signed-in session, kept in the local data. The type is "Guest" while no one is signed in.
/// </summary>
public class SessionManager : Singleton<SessionManager>
{
    protected SessionManager() { }

    public string GetSessionType()
    {
        return Singleton<LocalDataManager>.Instance.GetData("SessionType") ?? "Guest";
    }

    public void SetSessionType(string sessionType)
    {
        Singleton<LocalDataManager>.Instance.SetData("SessionType", sessionType);
    }

    public string GetSessionID()
    {
        return Singleton<LocalDataManager>.Instance.GetData("SessionID");
    }

    public void Reset()
    {
        Singleton<LocalDataManager>.Instance.SetData("SessionType", null);
        Singleton<LocalDataManager>.Instance.SetData("SessionID", null);
    }
}
