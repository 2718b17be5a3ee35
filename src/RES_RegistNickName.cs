/// <summary>
/// Answer of a successful call; the game reads no field of it.
/// </summary>
public class RES_RegistNickName
{
}
