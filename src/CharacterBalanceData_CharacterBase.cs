/*
 * Container that holds one base character record in its Character_Base field.
 */
using UnityEngine;

public class CharacterBalanceData_CharacterBase {
	public CharacterBalanceData_CharacterBase_Item Character_Base;
}
