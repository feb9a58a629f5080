// Stand-in for the asset store's iTween: only Hash and ShakePosition, which really shakes the target and puts it back.
using System.Collections;
using UnityEngine;

/// <summary>
/// Added to the target by ShakePosition; each frame moves it off its rest position by up to the
/// given x and y (shrinking over `time` seconds), then puts it back and rests (disabled).
/// </summary>
public class iTween : MonoBehaviour
{
    private Vector3 rest;
    private Vector2 amount;
    private float duration;
    private float elapsed;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void ShakePosition(GameObject target, Hashtable args)
    {
        // A shake on a shaking target starts again from the same rest position.
        iTween shake = target.GetComponent<iTween>();
        if (shake == null) shake = target.AddComponent<iTween>();
        else if (shake.enabled) shake.transform.localPosition = shake.rest;
        shake.rest = target.transform.localPosition;
        shake.enabled = true;
        shake.amount = new Vector2((float)args["x"], (float)args["y"]);
        shake.duration = (float)args["time"];
        shake.elapsed = 0f;
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed >= duration)
        {
            transform.localPosition = rest;
            enabled = false;
            return;
        }
        float left = 1f - elapsed / duration;
        transform.localPosition = rest + new Vector3(
            Random.Range(-amount.x, amount.x) * left,
            Random.Range(-amount.y, amount.y) * left,
            0f);
    }
}
