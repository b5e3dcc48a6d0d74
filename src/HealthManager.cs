/*
 * Keeps the player's health between 0 and 100 each frame and mirrors it on a scrollbar whose size
 * and tint follow the value. Other scripts lower health directly. The first frame it is at 0 while
 * the GameManager has not flagged game over, it calls GameOver.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HealthManager : MonoBehaviour
{
    public Text healthText;
    public Scrollbar healthSB;

    public int health;

    public GameManager gm;
    

    // Start is called before the first frame update
    void Start()
    {
        health = 100;
    }

    // Update is called once per frame
    void Update()
    {
        if (health >= 100)
        {
            health = 100;
        }
        else if (health <= 0)
        {
            health = 0;
        }
        // Linear map, so health 40 gives a size of 0.4.
        healthSB.size = MapRange(health, 0, 100, 0, 1);
        UpdateColor(healthSB.size);

        if (health <= 0 && !FindObjectOfType<GameManager>().gameOver)
        {
            gm.GameOver();
        }
    }

    private float MapRange(float x, float in_min, float in_max, float out_min, float out_max)
    {
        // Plain linear interpolation with no clamping. A zero-width input range would divide by
        // zero.
        return ((x - in_min) / (in_max - in_min) * (out_max - out_min)) + out_min;
    }

    void UpdateColor(float size)
    {
        ColorBlock color = healthSB.colors;
        // An empty bar also gets a fully transparent tint.
        float disabledColorAlpha = size == 0 ? 0 : 1;
        float r = MapRange((100.0f - health), 0, 100, 0, 1);
        float g = MapRange(health, 0, 100.0f, 0, 1);
        float b = 0;
        // Low health gives more red: health 25 gives r 0.75 and g 0.25.
        Color col = new Color(r, g, b, disabledColorAlpha);
        color.disabledColor = col;
        healthSB.colors = color;
    }


}
