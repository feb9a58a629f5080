/*
 * Moves a UI image so it follows the mouse, measured from the canvas's position, and fills it
 * while Camera_Control reports an enemy hit and Game_Manager.Animation_Flag is clear. When the
 * fill becomes full, it starts the hammer swing and sets the shared Animation_Flag. Any other
 * state empties the fill and resets the timer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Gage_Control : MonoBehaviour {

	private Vector3 position;

	private GameObject Gage;
	private Image Gage_Image;
	private RectTransform this_position;
	private RectTransform this_Canvas_position;
	private Vector3 Canvas_postion;
	private Vector3 Now_Canvas_postion;

	private GameObject Hammer;
	public GameObject Main_Camera;


	private float time;
	private bool animation_Play;

	// Use this for initialization
	void Start () {
		Gage = GameObject.Find ("Canvas/Image");
		Hammer = GameObject.Find ("Hammer");
		Gage_Image = Gage.GetComponent<Image>();
		this_position = Gage.GetComponent<RectTransform>();
		this_Canvas_position = gameObject.GetComponent<RectTransform>();
		Canvas_postion = gameObject.GetComponent<RectTransform>().position;
		time = 0;
		animation_Play = false;
	}
	
	// Update is called once per frame
	void Update () {
		Now_Canvas_postion = this_Canvas_position.position;
		// If the canvas has moved, the cached origin is updated so the mouse offset below is
		// measured from the canvas's current position.
		if ((Now_Canvas_postion.x != Canvas_postion.x) || Now_Canvas_postion.y != Canvas_postion.y) {
			Canvas_Size_Change ();
		}
		position = Input.mousePosition;
		position.x = position.x - Canvas_postion.x;
		position.y = position.y - Canvas_postion.y;
		position.z = 0;

		this_position.localPosition = position;
		if (Camera_Control.Hit_Enemy && !(Game_Manager.Animation_Flag)) {
			time += Time.deltaTime;
			Gagefill ();
		} else if (!(Camera_Control.Hit_Enemy) || Game_Manager.Animation_Flag) {
			time = 0;
			Gage_Image.fillAmount = 0;
			animation_Play = false;
		}
	}

	private void Canvas_Size_Change(){
		Canvas_postion = Now_Canvas_postion;
	}

	private void Gagefill(){
		// The fill rate is three per second, and Image clamps fillAmount to 0–1, so it becomes
		// full after about 0.33 s. For example, 0.2 s gives 0.6.
		Gage_Image.fillAmount = 3 * time;
		if (Gage_Image.fillAmount == 1f && !animation_Play) {
			Hammer.GetComponent<Hammer_Move> ().Animation_Play ();
			Game_Manager.Animation_Flag = true;
			animation_Play = true;
		}
		// This also runs on the frame that started the swing. It zeroes time, and the recursive
		// call then writes a fill of 0, which ends the recursion.
		if (Gage_Image.fillAmount == 1f) {
			Game_Manager.Animation_Flag = true;
			time = 0;
			animation_Play = false;
			Gagefill ();
		}
	}
}
