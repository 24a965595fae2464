/*
 * Resets the time scale to 1 on start. Update then counts elapsed seconds and loads the TrackA
 * scene once three have passed.
 */
using UnityEngine;

public class QuickFixRestartLevel : MonoBehaviour {
    private float index;

    void Start()
    {
        Debug.Log("TimeScale: " + Time.timeScale);

        Time.timeScale = 1f;
    }
    void LoadLevelA()
    {
        Debug.Log("LOad Level A");

        Application.LoadLevel("TrackA");
    }

	// Update is called once per frame
	void Update () {
        if (index < 3)
        {
            Debug.Log("Index: " + index);
            // Adding deltaTime rather than 1 makes index count seconds, not frames.
            index += Time.deltaTime;
        }
        else if (index >= 3)
        {
            // This branch runs on every frame where index is 3 or more.
            LoadLevelA();
        }	
	}
}
