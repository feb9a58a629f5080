using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws the pointer's trace of the last Option_Manager.GazeTrace_Time seconds with a LineRenderer
/// in GazeTrace_Color and GazeTrace_Width (px), while GazeTrace_Flag holds. G in the game flips the
/// shown state for this scene; StateReset_Method clears the trace and takes the settings again.
/// </summary>
public class GazeLinkLine_Create : MonoBehaviour
{
    private struct TracePoint
    {
        public float time;
        public Vector3 position;
    }

    private LineRenderer lineRenderer;
    private readonly List<TracePoint> trace = new List<TracePoint>();
    private float clock;
    private bool show;

    //カメラの手前に描くための距離
    private const float DEPTH = 1f;

    void Awake()
    {
        lineRenderer = GetComponent<LineRenderer>();
    }

    void Start()
    {
        StateReset_Method();
    }

    void Update()
    {
        clock += Time.deltaTime;
        Camera camera = Camera.main;
        if (!show || camera == null)
        {
            return;
        }

        //ポインタの位置を軌跡に加え、古い点を捨てる
        Vector3 pointer = Input.mousePosition;
        pointer.z = DEPTH;
        trace.Add(new TracePoint { time = clock, position = camera.ScreenToWorldPoint(pointer) });
        int old = 0;
        while (old < trace.Count - 1 && clock - trace[old].time > Option_Manager.GazeTrace_Time) old++;
        trace.RemoveRange(0, old);

        Vector3[] points = new Vector3[trace.Count];
        for (int i = 0; i < points.Length; i++) points[i] = trace[i].position;
        lineRenderer.positionCount = points.Length;
        lineRenderer.SetPositions(points);
        // The width is set in pixels; an orthographic camera shows 2*orthographicSize units over the screen height.
        float width = Option_Manager.GazeTrace_Width * 2f * camera.orthographicSize / Screen.height;
        lineRenderer.startWidth = width;
        lineRenderer.endWidth = width;
    }

    //軌跡の表示・非表示を切り替える
    public void gazeLinkLineBoolReset()
    {
        show = !show;
        Clear();
    }

    //軌跡を消して設定を取り直す
    public void StateReset_Method()
    {
        show = Option_Manager.GazeTrace_Flag;
        Clear();
    }

    private void Clear()
    {
        trace.Clear();
        lineRenderer.positionCount = 0;
        lineRenderer.startColor = Option_Manager.GazeTrace_Color;
        lineRenderer.endColor = Option_Manager.GazeTrace_Color;
        lineRenderer.enabled = show;
    }
}
