using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads a scene behind the loader. The scenes are all in the build, so the bundle name is not
/// needed to find them.
/// </summary>
public class JSSceneLoader : MonoBehaviour
{
    public static JSSceneLoader Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void LoadScene(string bundle, string scene)
    {
        PreeLoader.Inst.Show();
        StartCoroutine(Load_Scene(scene));
    }

    IEnumerator Load_Scene(string scene)
    {
        yield return SceneManager.LoadSceneAsync(scene);
        PreeLoader.Inst.Stop_Loader();
    }
}
