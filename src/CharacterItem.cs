/*
 * List entry that passes an index taken from its own name to the character panel when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterItem : MonoBehaviour {

    public int idx;
    public Text Text_Name;
    public PlayMakerFSM characterFsm;

    public void OnEnable() {
        // For example, "CharacterItem_3" gives 3; a suffix that is not a number makes int.Parse
        // throw.
        idx = int.Parse(gameObject.name.Replace("CharacterItem_", ""));
    }

    public void OnClick() {
        print(gameObject.name + " / OnClick");
        Main.Instance.main_Character_Panel.SelectCharacter(idx);
    }
}
