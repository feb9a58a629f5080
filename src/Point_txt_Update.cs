/*
 * Floating score label that rises faster each frame, fades out, then destroys itself after two
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class Point_txt_Update : MonoBehaviour
{
    private Vector3 pos; 
    private float time;
    private Text text;
    private Color color;

    // Start is called before the first frame update
    void Start()
    {
        pos = transform.position;
        time = 0.0f;

        text = gameObject.GetComponent<Text>();
        color = gameObject.GetComponent<Text>().color;
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;
        // The rise per frame grows with elapsed time: at 0.5 s each frame adds 1 unit.
        pos.y += time * 2.0f;
        transform.position = pos;

        if(time >= 0.5f)
        {
            // Alpha is 1.5 minus time: 1.0 at 0.5 s and 0 at 1.5 s, so the label stays invisible
            // until it is destroyed.
            text.color = new Color(color.r, color.g, color.b, 1.5f - time);
        }

        if(time >= 2.0f)
        {
            Destroy(gameObject);
        }
    }
}
