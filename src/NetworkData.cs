/// <summary>
/// One request to the game server, kept through ES2UserType_NetworkData until it is answered.
/// </summary>
public class NetworkData
{
    public string ProtocolName;
    public string JSONString;
}
