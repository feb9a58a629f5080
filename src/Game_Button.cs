using UnityEngine;
using UnityEngine.SceneManagement;

public class Game_Button : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Button hook that reloads the play scene by name; the name must match a scene in the build.
	/// </summary>
	public void MainScene(){
		SceneManager.LoadScene ("MainScene");
	}
}
