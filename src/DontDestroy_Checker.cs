using UnityEngine;

public class DontDestroy_Checker : MonoBehaviour
{
    public GameObject DontDestroy_Object;

    void Awake()
    {
        // Instances are named by their prefab with "(Clone)", so this lookup finds the persisted
        // copy and keeps it from being duplicated on scene reload.
        if(GameObject.Find("DontDestroy_Object(Clone)") == null)
        {
            Instantiate(DontDestroy_Object, new Vector3(0.0f, 0.0f, 0.0f), new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
