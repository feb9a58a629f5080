/*
 * A title-screen control that starts mode 0 in MainScene. It does so when the pointer rests on it
 * for one second, when 1 is pressed, or when MainScene is called. The slider shows how long the
 * pointer has been resting there.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class Game_Mode_0 : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	private bool on_point_enter;
	private float time;
	public Slider slider;
	public AudioClip Select_Se;
	private int se_Play;

	// Use this for initialization
	void Start () {
		on_point_enter = false;
		time = 0;
		se_Play = 0;
	}

	// Update is called once per frame
	void Update () {
		slider.value = time;
		if (on_point_enter) {
			time += Time.deltaTime;
		} else if (!(on_point_enter)) {
			time = 0;
		}
		// se_Play makes the select sound play only once. Mode is set after LoadScene, but loading
		// finishes on the next frame, so the new scene still reads mode 0.
		if (time >= 1) {
			if (se_Play == 0) {
				GetComponent<AudioSource> ().PlayOneShot (Select_Se);
				se_Play = 1;
			}
			SceneManager.LoadScene ("MainScene");
			Title_Manager.Mode = 0;
		}
		if (Input.GetKeyDown (KeyCode.Alpha1)) {
			GetComponent<AudioSource> ().PlayOneShot (Select_Se);
			SceneManager.LoadScene ("MainScene");
			Title_Manager.Mode = 0;
		}
	}

	public void OnPointerEnter(PointerEventData eventData){
		on_point_enter = true;
	}

	public void OnPointerExit(PointerEventData eventData){
		on_point_enter = false;
	}

	public void MainScene(){
		GetComponent<AudioSource> ().PlayOneShot (Select_Se);
		SceneManager.LoadScene ("MainScene");
		Title_Manager.Mode = 0;
	}
}
