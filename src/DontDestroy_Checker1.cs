using UnityEngine;

public class DontDestroy_Checker1 : MonoBehaviour
{
    public GameObject DontDestroy_Object;

    // Start is called before the first frame update
    void Start()
    {
        // Same duplicate guard, but in Start, so it runs after all Awake calls in the scene.
        if(GameObject.Find("DontDestroy_Object(Clone)") == null)
        {
            Instantiate(DontDestroy_Object, new Vector3(0.0f, 0.0f, 0.0f), new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
