using UnityEngine;

/// <summary>
/// Shoots where the player taps: a ray from the main camera through the tap point, applied to the
/// first object it hits. TurretSwitcher hands over the chosen turret's body and gun.
/// </summary>
public class PlayerController : MonoBehaviour
{
    // GameManager.GameOver clears this to stop shooting.
    public bool active = true;

    GameObject Turret;
    GameObject Gun;

    ReportController ReportCtrl;

    // Start is called before the first frame update
    void Start()
    {
        ReportCtrl = FindObjectOfType<ReportController>();
    }

    // Update is called once per frame
    void Update()
    {
        GameManager gm = FindObjectOfType<GameManager>();

        if (active && !gm.paused && !gm.gameOver && Input.GetMouseButtonDown(0))
        {
            Shoot();
        }
    }

    public void SetProperties(GameObject turret, GameObject gun)
    {
        Turret = turret;
        Gun = gun;
    }

    void Shoot()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (!Physics.Raycast(ray, out hit))
        {
            // With nothing hit the gun aims at a point far along the ray, and the miss ends the
            // combo.
            Gun.transform.LookAt(ray.GetPoint(100f));
            FindObjectOfType<ScoreManager>().ResetMultiplier();
            return;
        }

        Gun.transform.LookAt(hit.point);

        GameObject target = hit.collider.gameObject;

        if (target.tag == "Enemy")
        {
            // Deactivating returns the enemy to its pool; the trail is cleared so it does not
            // streak from here when reused.
            target.SetActive(false);
            target.GetComponent<TrailRenderer>().Clear();

            FindObjectOfType<Generator>().activeEnemyCount -= 1;
            FindObjectOfType<Generator>().DestroyEnemy();

            FindObjectOfType<ScoreManager>().IncreaseScore();
            FindObjectOfType<ScoreManager>().IncreaseMultiplier();

            ReportCtrl.IncrementDailyReportValue(ReportFields.enemyKills, 1);
        }
        else if (target.tag == "Ally")
        {
            // A shot ally is lost, not saved, and ends the combo.
            target.SetActive(false);
            target.GetComponent<TrailRenderer>().Clear();

            FindObjectOfType<Generator>().allyShipSpawned -= 1;

            FindObjectOfType<ScoreManager>().ResetMultiplier();
        }
        else if (target.tag == "PowerUp")
        {
            target.SetActive(false);

            FindObjectOfType<Generator>().powerUpSpawned = false;

            // Mode 0 heals 20, mode 1 slows the game down.
            if (target.GetComponent<PowerUp>().mode == 0)
            {
                FindObjectOfType<HealthManager>().health += 20;
                FindObjectOfType<GridController>().HealthAlert = true;

                ReportCtrl.IncrementDailyReportValue(ReportFields.HealthPickUps, 1);
            }
            else
            {
                FindObjectOfType<GameManager>().SlowDown(true);

                ReportCtrl.IncrementDailyReportValue(ReportFields.TimePickUps, 1);
            }

            ReportCtrl.IncrementDailyReportValue(ReportFields.TotalPickUps, 1);
        }
        else if (target.GetComponent<BossShipTurretController>() != null)
        {
            // Each hit deals 25, so a turret with 100 health goes down on the fourth hit.
            if (target.GetComponent<BossShipTurretController>().BossTurretHealth(25))
            {
                Destroy(target);

                Boss1Movement boss1 = FindObjectOfType<Boss1Movement>();

                if (boss1 != null)
                {
                    boss1.TurretStatusUpdate();
                }
                else
                {
                    FindObjectOfType<Boss2Movement>().TurretStatusUpdate();
                }

                FindObjectOfType<Generator>().DestroyBossTurret();

                ReportCtrl.IncrementDailyReportValue(ReportFields.BossTurretKills, 1);
            }
        }
        else
        {
            // Anything else that stops the ray counts as a miss.
            FindObjectOfType<ScoreManager>().ResetMultiplier();
        }
    }
}
