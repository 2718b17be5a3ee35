/*
 * Holds the user and AI counts read from the PlayerCount balance entry.
 */
using UnityEngine;

public class BalanceData_PlayerCount
{
    public int User;
    public int AI;
}
