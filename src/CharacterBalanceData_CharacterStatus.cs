/*
 * Holds an array of character status records, each carrying its own Lv string.
 */
using UnityEngine;

public class CharacterBalanceData_CharacterStatus {
	public CharacterBalanceData_CharacterStatus_Item[] Character_Status;
}
