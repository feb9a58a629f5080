/*
 * Spawns floating text prefabs on the canvas named Text_Canvas, at the screen position of a
 * world-space hit. The point label shows "+1" for n = 0 and a red "-1" for n = 1; any other n
 * leaves the prefab's own text.
 */
using UnityEngine;

public class Text_Manager : MonoBehaviour
{
    public GameObject Point_txt;
    public GameObject Effect_txt;

    private GameObject Text_Canvas;

    // Start is called before the first frame update
    void Start()
    {
        Text_Canvas = GameObject.Find("Text_Canvas");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Instantiate_point_txt(Vector3 hit_pos,int n)
    {
        // These are screen pixel coordinates, applied after parenting so the label lands at the
        // hit on the canvas.
        Vector3 pos = Camera.main.WorldToScreenPoint(hit_pos);
        var clone_txt = Instantiate(Point_txt, hit_pos, Quaternion.identity);

        clone_txt.transform.SetParent(Text_Canvas.transform);
        // Shown at half size; the effect text below keeps its prefab scale.
        clone_txt.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        clone_txt.transform.position = pos;

        if (n == 0)
        {
            clone_txt.GetComponent<UnityEngine.UI.Text>().text = "+1";
        }
        else if (n == 1)
        {
            clone_txt.GetComponent<UnityEngine.UI.Text>().text = "-1";
            clone_txt.GetComponent<UnityEngine.UI.Text>().color = new Color(1.0f, 0.0f, 0.0f);
        }

    }

    public void Instantiate_Effect_txt(Vector3 hit_pos)
    {
        Vector3 pos = Camera.main.WorldToScreenPoint(hit_pos);
        var clone_txt = Instantiate(Effect_txt, hit_pos, Quaternion.identity);

        clone_txt.transform.parent = Text_Canvas.transform;
        clone_txt.transform.position = pos;
    }
}
