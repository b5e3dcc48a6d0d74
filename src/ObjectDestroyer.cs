/*
 * Each frame, deactivates the object once it moves past the x position of the scene object named
 * "ObjectDestructionPoint", then applies the effect for its tag. An enemy passing costs 20 health,
 * flashes the grid's damage alert and vibrates the device when sound effects are on. An ally
 * passing counts as an ally save. Generator's counters are decremented so it can spawn again.
 */
using UnityEngine;

public class ObjectDestroyer : MonoBehaviour
{
    private GameObject objectDestructionPoint;

    private ReportController ReportCtrl;

    // Start is called before the first frame update
    void Start()
    {
        ReportCtrl = FindObjectOfType<ReportController>();
        objectDestructionPoint = GameObject.Find("ObjectDestructionPoint");
    }

    // Update is called once per frame
    void Update()
    {
        if (transform.position.x > objectDestructionPoint.transform.position.x)
        {
            // Deactivation stops further Update calls, so these effects run once per pass. The
            // rest of this call still completes.
            gameObject.SetActive(false);

            if (gameObject.tag == "Enemy")
            {
                FindObjectOfType<Generator>().activeEnemyCount -= 1;
                FindObjectOfType<HealthManager>().GetComponent<HealthManager>().health -= 20;
                // Trails are cleared so a reused object does not draw a streak from its old
                // position.
                gameObject.GetComponent<TrailRenderer>().Clear();
                FindObjectOfType<GridController>().DamageAlert = true;
                if (PlayerPrefs.GetInt("SoundFX") == 1)
                    Handheld.Vibrate();
            }
            if (gameObject.tag == "Ally")
            {
                FindObjectOfType<Generator>().allyShipSpawned -= 1;
                gameObject.GetComponent<TrailRenderer>().Clear();
                ReportCtrl.IncrementDailyReportValue(ReportFields.AllySaves, 1);
            }
            if (gameObject.tag == "PowerUp")
            {
                FindObjectOfType<Generator>().powerUpSpawned = false;
            }
            
        }
    }
}
