/*
 * Fires one boss turret's lasers, tracks that turret's hit points and picks random points for boss
 * fire to land on. Start caches the first child as the gun and attaches a BossTurretLazer to each
 * gun object. DrawShot later walks the same child layout to call Shoot on those components, so the
 * two methods must keep matching hierarchy rules. BossTurretHealth subtracts damage and reports
 * when the turret is destroyed.
 */
using UnityEngine;
using System;

public class BossShipTurretController : MonoBehaviour
{
    public enum Boss { 
        Boss1, 
        Boss2,
        Boss3
    }

    public Boss boss;

    public enum Boss1Gun {
        Front,
        Left,
        Right
    }

    [Header("Boss1 Settings")]
    [Space(10)]

    public Boss1Gun boss1Gun;

    private Transform gun;

    private int bossTurrethealth = 100;

    Vector3 lookAt = new Vector3(0, 0, -8);

    // Start is called before the first frame update
    void Start()
    {
        // XTurretYGun rotates this cached child, so Start must run before it is called.
        gun = transform.GetChild(0);
        ActivateGunsInTurrets();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// The turret takes only its yaw from looking at lookAt, plus the offset, and keeps its own x
    /// and z angles; the gun takes the pitch of that look rotation.
    /// </summary>
    void XTurretYGun(float yRotOffset)
    {
        Quaternion turretRotation = gameObject.transform.rotation;
        gameObject.transform.LookAt(lookAt);
        Quaternion yaxis = gameObject.transform.rotation;
        gameObject.transform.rotation = Quaternion.Euler(turretRotation.eulerAngles.x, yaxis.eulerAngles.y + yRotOffset, turretRotation.eulerAngles.z);

        gun.rotation = Quaternion.Euler(yaxis.eulerAngles.x, gun.rotation.eulerAngles.y, gun.rotation.eulerAngles.z);
    }

    //Keeps a track of boss turret's health
    public bool BossTurretHealth(int damage)
    {
        // Each hit scores 20, and the destroying hit adds 40 more: with 100 health, damage 60
        // returns false, then another 60 leaves -20 and returns true.
        bossTurrethealth = bossTurrethealth - damage;
        FindObjectOfType<ScoreManager>().IncreaseScore(20);
        Debug.Log(damage + "Line 85");
        if (bossTurrethealth <= 0)
        {
            FindObjectOfType<ScoreManager>().IncreaseScore(40);
            Debug.Log(bossTurrethealth + "Line 92");
            return true;
        }
        Debug.Log(bossTurrethealth + "Line 93");
        return false;
    }

    void ActivateGunsInTurrets()
    {
        foreach (Transform childTurret in transform)
        {
            // This tests this object's own child count: with several children, guns sit under each
            // child's first child, otherwise they are each child's direct children.
            if (transform.childCount > 1)
            {
                foreach (Transform childGun in childTurret.GetChild(0).transform)
                {
                    childGun.gameObject.AddComponent<BossTurretLazer>();
                }
            }
            else
            {
                foreach (Transform child in childTurret)
                {
                    child.gameObject.AddComponent<BossTurretLazer>();
                }
            }

        
        }
    }

    public void DrawShot()
    {
        foreach (Transform childTurret in transform)
        {
            // The lasers are found where ActivateGunsInTurrets added them.
            if (transform.childCount > 1)
            {
                foreach (Transform childGun in childTurret.GetChild(0).transform)
                {
                    childGun.gameObject.GetComponent<BossTurretLazer>().Shoot();
                }
            }
            else
            {
                foreach (Transform child in childTurret)
                {
                    child.gameObject.GetComponent<BossTurretLazer>().Shoot();
                }
            }
           
        }
    }

    public Vector3 GetRandomFirePosition()
    {
        GameObject boundaries = GameObject.Find("BossTargetBoundaries");

        // The marker children must be ordered left-bottom, left-up, right-up, right-bottom; z is
        // fixed at the left-up marker's depth.
        Vector3 leftBottom = boundaries.transform.GetChild(0).transform.position;
        Vector3 leftUp = boundaries.transform.GetChild(1).transform.position;
        Vector3 rightUp = boundaries.transform.GetChild(2).transform.position;
        Vector3 rightBottom = boundaries.transform.GetChild(3).transform.position;

        return new Vector3
        {
            x = UnityEngine.Random.Range(leftBottom.x, rightBottom.x),
            y = UnityEngine.Random.Range(leftBottom.y, rightUp.y),
            z = leftUp.z
        };
    }
}
