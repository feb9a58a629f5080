/*
 * Fills four masked image slots with pictures loaded from the Image_Create.Same_Correct_path list,
 * cycling through the list when it holds fewer than four paths. Each picture is sized so its
 * shorter side is 100 units and is then wrapped in a sprite. Update and Update_target_txt do
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Target_Image : MonoBehaviour
{
    private WWW www;

    private Texture2D texture;
    private Sprite sprite;

    private GameObject Target_txt;
    private GameObject Target;

    private float timer;
    private int font_size;

    GameObject Target_texture;

    private float texture_width;
    private float texture_height;
    private float image_width;
    private float image_height;

    private int correct_path_count;
    private int target_count;

    // Start is called before the first frame update
    void Start()
    {
        // Index of the last path; target_count wraps to 0 after it, so with two paths the slots
        // get 0, 1, 0, 1.
        correct_path_count = Image_Create.Same_Correct_path.Count - 1;
        target_count = 0;

        for (var i = 0; i < 4; i++)
        {
            Target_texture = gameObject.transform.Find("Mask_" + i.ToString() + "/Target_" + i.ToString()).gameObject;
            www = new WWW(Image_Create.Same_Correct_path[target_count]);
            if(target_count == correct_path_count)
            {
                target_count = 0;
            }
            else
            {
                target_count += 1;
            }

            
            image_width  = 100f;
            image_height = 100f;

            // The texture is taken before Dispose releases the loader.
            texture = www.texture;
            www.Dispose();
            texture_width  = texture.width;
            texture_height = texture.height;

            if (texture_width > texture_height)
            {
                // Landscape image: height 100 and width scaled, so 300x150 becomes 200x100. Square
                // images keep the prefab's sizeDelta.
                Target_texture.GetComponent<RectTransform>().sizeDelta = new Vector2(image_width * (texture_width / texture_height), image_height);
            }
            else if (texture_width < texture_height)
            {
                Target_texture.GetComponent<RectTransform>().sizeDelta = new Vector2(image_width, image_height * (texture_height / texture_width));
            }

            // The sprite covers the whole texture, with its pivot at the bottom-left corner.
            sprite = Sprite.Create(texture, new Rect(0f, 0f, texture_width, texture_height), Vector2.zero);
            Target_texture.GetComponent<Image>().sprite = sprite;
        
        }
        
        
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Update_target_txt()
    {
    }
}
