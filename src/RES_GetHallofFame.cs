/*
 * A data holder wrapping a list of RES_GetHallofFame_Item entries.
 */
using System.Collections.Generic;

public class RES_GetHallofFame
{
    public List<RES_GetHallofFame_Item> HallofFameList;
}
