using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Startup scene script that hands off to another scene after a short delay.
/// </summary>
public class LoadMainMenu : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        // Wait one second before switching scenes.
        Invoke("LoadNewScene",1);
	}

    void LoadNewScene()
    {
        // Loads by build index, so this depends on the order of scenes in the build settings.
        SceneManager.LoadScene(10);
    }   
	// Update is called once per frame
	void Update () {
		
	}
}
