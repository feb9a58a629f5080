/*
 * Keeps the hammer under the mouse in world space while it is idle, and reads its child's Animator
 * each frame. A "Swing" state stops the following and sets Game_Manager.Animation_Flag, and a
 * "Wait" state resumes the following and clears the flag. Animation_Play fires the swing trigger.
 * Animation_End restores following and puts Iron back on layer 2, Unity's Ignore Raycast layer,
 * with the Enemy tag.
 */
using UnityEngine;


public class Hammer_Move : MonoBehaviour {
	private Vector3 position;
	private Vector3 originRotation;
	private Vector3 rotation;
	private Vector3 screenToWorldPointPosition;
	private bool start_Up;
	private float screen_Width;
	private float rotX;
	private GameObject child;
	public GameObject Iron;
	private Animator child_animator;
	private AnimatorStateInfo stateinfo;

	// Use this for initialization
	void Start () {
		start_Up = true;
		screen_Width = Screen.width / 2;
		rotX = transform.eulerAngles.x *Mathf.Deg2Rad;

		child = GameObject.Find ("Hammer/For_Animation");
		child_animator = child.GetComponent<Animator> ();
		stateinfo = child_animator.GetCurrentAnimatorStateInfo (0);
		originRotation = transform.eulerAngles;
	}

	// Update is called once per frame
	void Update () {
		stateinfo = child_animator.GetCurrentAnimatorStateInfo (0);
		position = Input.mousePosition;

		rotation = transform.eulerAngles;

		// z is the distance from the camera used for the conversion, and the world z is then fixed
		// at -4.
		position.z = 24;
		screenToWorldPointPosition = Camera.main.ScreenToWorldPoint (position);
		screenToWorldPointPosition = new Vector3(screenToWorldPointPosition.x, screenToWorldPointPosition.y, -4f);


		if (start_Up) {
			transform.position = screenToWorldPointPosition;
			Iron.layer = 2;
		}

		// Checking the state every frame keeps the shared flag in step with the Animator.
		if (stateinfo.IsName ("Swing")) {
			start_Up = false;
			Game_Manager.Animation_Flag = true;
		} else if (stateinfo.IsName ("Wait")) {
			start_Up = true;
			Game_Manager.Animation_Flag = false;
		}
	}

	public void Animation_Play(){
		child_animator.SetTrigger ("Swing");
		start_Up = false;
	}

	public void Animation_End(){
		start_Up = true;
		Iron.layer = 2;
		Iron.tag = "Enemy";
	}
}
