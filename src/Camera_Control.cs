using UnityEngine;

public class Camera_Control : MonoBehaviour
{
    private Camera _camera;

    public static bool Hit_Enemy;

    private int layer_Mask;
    // Start is called before the first frame update
    void Start()
    {
        _camera = this.gameObject.GetComponent<Camera>();

        Hit_Enemy = false;

        // Bit 8 selects layer 8, which is the layer Enemy_Move puts panels back on. The mask is
        // not passed to the raycast.
        layer_Mask = 1 << 8;
    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit hit;
        // Only a ray that hits a panel's EnhanceObject within 1000 units sets Hit_Enemy; any
        // other hit, or none, clears it.
        if(Physics.Raycast(_camera.ScreenPointToRay(Input.mousePosition), out hit, 1000.0f))
        {
            if(hit.collider.gameObject.name == "EnhanceObject")
            {
                Hit_Enemy = true;
            }
            else
            {
                Hit_Enemy = false;
            }
        }
        else
        {
            Hit_Enemy = false;
        }
    }
}
