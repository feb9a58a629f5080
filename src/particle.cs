using UnityEngine;

public class Particle : MonoBehaviour
{
    private float destroy_Timer;

    // Start is called before the first frame update
    void Start()
    {
        destroy_Timer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        destroy_Timer += Time.deltaTime;

        // Self-destructs about two seconds after spawning, measured in scaled game time.
        if(destroy_Timer > 2.0f)
        {  
            Destroy(gameObject);
        }

    }
}
