/*
 * A data holder whose only field is a list of nickname strings.
 */
using System.Collections.Generic;

public class RES_GetGhostPlay
{
    public List<string> NickNameList;
}
