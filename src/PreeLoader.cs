using UnityEngine;

/// <summary>
/// The loading overlay shown while a request or a scene load is under way.
/// </summary>
public class PreeLoader : MonoBehaviour
{
    public static PreeLoader Inst;

    [SerializeField] private GameObject Loader;

    private void Awake()
    {
        Inst = this;
    }

    public void Show()
    {
        Loader.SetActive(true);
    }

    public void Stop_Loader()
    {
        Loader.SetActive(false);
    }
}
