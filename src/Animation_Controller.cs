using UnityEngine;

public class Animation_Controller : MonoBehaviour
{
    public GameObject Target_Image; 

    private Animator image_Animator;

    private Target_Image target_image;

    // Start is called before the first frame update
    void Start()
    {   
        // The fade image is only kept for mode 1; in other modes it is hidden at start.
        if(Title_Manager.Mode != 1)
        {
            this.Target_Image.SetActive(false);
        }
        image_Animator = this.Target_Image.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Fires the "Start" trigger on the target image's animator.
    /// </summary>
    public void Fade_Animation()
    {
        image_Animator.SetTrigger("Start");
    }
}
