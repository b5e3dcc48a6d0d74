using TMPro;
using UnityEngine;

public class FPScounter : MonoBehaviour
{
    public TMP_Text fps;

    float deltaTime = 0.0f;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Exponential moving average of frame time: each frame moves 10% toward the new value,
        // smoothing the display.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        fps.text = (1.0f / deltaTime).ToString();

    }
}
