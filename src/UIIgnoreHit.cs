/*
 * A Button that rejects every raycast, so pointers pass through it.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIIgnoreHit : Button, ICanvasRaycastFilter {
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) {
        return false;
    }
}
