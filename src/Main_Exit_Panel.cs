/*
 * Exit confirmation panel that BackButtonManager shows and hides; its exit button quits the
 * application.
 */
using UnityEngine;

public class Main_Exit_Panel : MonoBehaviour
{

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Click_Exit()
    {
        Application.Quit();
    }
}
