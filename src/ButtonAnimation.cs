using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonAnimation : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    
    private Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        // The animator and this script both start disabled; the pointer handlers still set the
        // "OverMouse" bool, and it only takes effect once the animator is enabled.
        anim = gameObject.GetComponent<Animator>();
        anim.enabled = false;
        this.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        anim.SetBool("OverMouse", true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        anim.SetBool("OverMouse", false);
    }
}
