/*
 * Writes four given names into four text fields; the fourth field gets the player's own name.
 */
using UnityEngine;
using UnityEngine.UI;

public class Main_StartUser : MonoBehaviour
{
    public Text name_1;
    public Text name_2;
    public Text name_3;
    public Text name_4;

    public void SetNickName(string _name_1, string _name_2, string _name_3, string _myName)
    {
        name_1.text = _name_1;
        name_2.text = _name_2;
        name_3.text = _name_3;
        name_4.text = _myName;
    }
}
