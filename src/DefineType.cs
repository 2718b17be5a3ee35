namespace DefineType
{
    /// <summary>
    /// Result of a game server call, handed to every Protocol_*_Complete.
    /// </summary>
    public enum ResponseCode
    {
        Success,
        Fail,
        AlreadyUser
    }
}
