// Stand-in for the asset store's iTween: only Hash and ShakePosition, which really shakes the target and puts it back.
using System.Collections;
using UnityEngine;

/// <summary>
/// Added to the target by ShakePosition; each frame moves it off its rest position by up to the
/// given amount (shrinking over `time` seconds), then puts it back and rests (disabled).
/// </summary>
public class iTween : MonoBehaviour
{
    private Vector3 rest;
    private Vector3 amount;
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
        Vector3 amount = args.ContainsKey("amount") ? (Vector3)args["amount"] : Vector3.zero;
        if (args.ContainsKey("x")) amount.x = Number(args["x"]);
        if (args.ContainsKey("y")) amount.y = Number(args["y"]);
        if (args.ContainsKey("z")) amount.z = Number(args["z"]);
        float time = args.ContainsKey("time") ? Number(args["time"]) : 1f;

        // A shake on a shaking target starts again from the same rest position.
        iTween shake = target.GetComponent<iTween>();
        if (shake == null) shake = target.AddComponent<iTween>();
        else if (shake.enabled) shake.transform.localPosition = shake.rest;
        shake.rest = target.transform.localPosition;
        shake.enabled = true;
        shake.amount = amount;
        shake.duration = time;
        shake.elapsed = 0f;
    }

    private static float Number(object value)
    {
        return System.Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture);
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
            Random.Range(-amount.z, amount.z) * left);
    }
}
