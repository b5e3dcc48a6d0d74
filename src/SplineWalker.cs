/*
 * Moves the object along a BezierCurve each frame, but only while isImobile is true and the
 * GameManager reports neither a pause nor game over.
 */
using UnityEngine;

/// <summary>
/// Moves the object along a BezierCurve. Progress runs from 0 to 1 over one pass of the path,
/// which takes duration seconds.
/// </summary>
public class SplineWalker : MonoBehaviour
{
    public BezierCurve spline;
    public float duration;
    private bool goingForward = true;
    private float progress;

    public enum SplineWalkerMode
    {
        Once,
        Loop,
        PingPong
    }

    public SplineWalkerMode mode;

    public bool isImobile = false;

    // Use this for initialization
    void Start()
    {
        Debug.Log("splinwwalkwe " + Application.streamingAssetsPath);
        // Start overwrites any inspector values: the curve is always the object named
        // "Boss2Spline", one pass takes 5 seconds and the mode is Loop.
        spline = GameObject.Find("Boss2Spline").GetComponent<BezierCurve>();
        duration = 5f;
        mode = SplineWalkerMode.Loop;
    }

    public void SetSplineMobility(bool flag)
    {
        isImobile = flag;
    }

    public bool GetSplineMobility()
    {
        return isImobile;
    }

    public void SetSpeed(float speed)
    {
        // The value is seconds per pass, so a larger number moves the object more slowly.
        duration = speed;
    }

    // Update is called once per frame
    void Update()
    {
        if (isImobile && !FindObjectOfType<GameManager>().paused && !FindObjectOfType<GameManager>().gameOver)
        {
            if (goingForward)
            {
                // With duration 5 and a 0.02 s frame, progress rises by 0.004 per frame.
                progress += Time.deltaTime / duration;
                if (progress > 1f)
                {
                    if (mode == SplineWalkerMode.Once)
                    {
                        progress = 1f;
                    }
                    else if (mode == SplineWalkerMode.Loop)
                    {
                        // Loop wraps the overshoot, so 1.004 becomes 0.004.
                        progress -= 1f;
                    }
                    else
                    {
                        // PingPong mirrors the overshoot back, so 1.004 becomes 0.996, and the
                        // walker then runs backward.
                        progress = 2f - progress;
                        goingForward = false;
                    }
                }
            }
            else
            {
                progress -= Time.deltaTime / duration;
                if (progress < 0f)
                {
                    // Progress below zero is reflected the same way, so -0.003 becomes 0.003, and
                    // the walker turns forward again.
                    progress = -progress;
                    goingForward = true;
                }
            }

            Vector3 position = spline.GetPoint(progress);
            transform.localPosition = position;
        }
    }
}
