using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes and starts the Main scene once it is up; shows or hides the loading view.
/// </summary>
public class MGSceneManager : Singleton<MGSceneManager>
{
    public GameObject LoadingView;

    protected MGSceneManager() { }

    void Awake()
    {
        if (LoadingView == null)
        {
            LoadingView = new GameObject("LoadingView");
            LoadingView.transform.SetParent(transform);
            LoadingView.SetActive(false);
        }
    }

    public void LoadScene(string sceneName)
    {
        StartCoroutine(Load(sceneName));
    }

    private IEnumerator Load(string sceneName)
    {
        AsyncOperation ao = SceneManager.LoadSceneAsync(sceneName);
        while (!ao.isDone)
        {
            yield return null;
        }

        // Nothing else starts the Main scene or its start-up check.
        if (sceneName.Equals("Main"))
        {
            Main.Instance.ManagedStart();
            Singleton<MiniGame.LoginManager>.Instance.FirstCheck();
        }
    }

    public void SetLoadingView(bool isView)
    {
        LoadingView.SetActive(isView);
    }
}
