using UnityEngine;

/// <summary>
/// Loads the scene named in SceneToLoad as soon as this object starts.
/// </summary>
public class LoadScene : MonoBehaviour {
    public string SceneToLoad = string.Empty;

    // Use this for initialization
    void Start()
    {
        // SceneToLoad must be set in the inspector, because the default empty name does not name
        // any scene.
        Application.LoadLevel(SceneToLoad);
    }
}
