/*
 * OK opens the store page; it neither hides this panel nor continues the flow.
 */
using UnityEngine;
using MiniGame;

public class Main_NewUpdate_Panel : MonoBehaviour
{
    public void Click_OK()
    {
        Application.OpenURL(Singleton<StaticSet>.Instance.OpenURLStore);
    }
}
