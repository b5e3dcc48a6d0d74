using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss1Movement : MonoBehaviour
{

    [Tooltip("Intro")]
    public bool phase1 = false;
    [Tooltip("Downward Exit")]
    public bool phase2 = false;
    [Tooltip("Right to Left Movement")]
    public bool phase3 = false;
    bool phase4 = false;
    [Tooltip("Right To Left Exit")]
    public bool phase5 = false;
    [Tooltip("Left to Right Movement")]
    public bool phase6 = false;
    bool phase7 = false;
    [Tooltip("Left to Right Exit")]
    public bool phase8 = false;

    //Movement Phase
    int currentPhase = 0;

    //Movement attributes
    bool readyForAttack = false;

    //Fire Attributes
    int offlineTurrets = 0;

    bool amIDead = false;

    public List<bool[]> TurretsStatus = new List<bool[]>();
    bool turretsCooled = true;
    public float turretCoolDown = 2f;
    public float turretSwitchDelay = 0.5f;

    public GameObject SystemFailingFx;
    public GameObject ExplosionAnim;

    List<GameObject> turretObjectList = new List<GameObject>();

    ReportController ReportCtrl;
    AudioSource ShootSound;

    // Start is called before the first frame update
    void Start()
    {
        ReportCtrl = FindObjectOfType<ReportController>();

        TurretsStatusInit();

        transform.position = new Vector3(0, 0, 200);
        transform.rotation = new Quaternion(0, -0.7f, 0, 0.7f);

        ShootSound = GameObject.Find("BossFireSound").GetComponent<AudioSource>();

        phase1 = true;
        currentPhase = 1;
    }

    // Update is called once per frame
    void Update()
    {

        if (phase1)
            Movement1();
        else if (phase2)
            Movement2();
        else if (phase3)
            Movement3();
        else if (phase4)
            Movement4();
        else if (phase5)
            Movement5();
        else if (phase6)
            Movement6();
        else if (phase7)
            Movement7();
        else if (phase8)
            Movement8();

        TurretStatusCheck();

        if (turretsCooled && readyForAttack == true && !FindObjectOfType<GameManager>().gameOver && !FindObjectOfType<GameManager>().paused)
            StartCoroutine(TurretAttack());


        if (amIDead == true)
        {
            FindObjectOfType<Generator>().ActivateSpawning();
            amIDead = false;
            ReportCtrl.IncrementDailyReportValue(ReportFields.Boss1Kills, 1);
            ReportCtrl.IncrementDailyReportValue(ReportFields.BossKills, 1);

            Destroy(gameObject);
        }
    }

    #region Turret

    void TurretsStatusInit()
    {
        for (int i = 0; i < 3; i++)
        {
            bool[] turretsArr = new bool[] { true, true, true, true };
            TurretsStatus.Add(turretsArr);
        }
    }

    void TurretStatusCheck()
    {
        bool[] Turrets = new bool[4];

        if (currentPhase == 1)
        {
            Turrets = TurretsStatus[0];
     
            if (GetOfflineTurretCount(Turrets) == 4)
            {
                phase2 = true;
                readyForAttack = false;
                currentPhase = 2;
                offlineTurrets += 4;
            }

        }

        else
        if (currentPhase == 4)
        {
            Turrets = TurretsStatus[1];

            if (GetOfflineTurretCount(Turrets) == 4)
            {
                phase5 = true;
                readyForAttack = false;
                currentPhase = 5;
                offlineTurrets += 4;
            }
        }

        else
        if (currentPhase == 7)
        {
            Turrets = TurretsStatus[2];

            if (GetOfflineTurretCount(Turrets) == 4)
            {
                phase8 = true;
                readyForAttack = false;
                currentPhase = 8;

                offlineTurrets += 4;
            }
        }

    }

    int GetOfflineTurretCount(bool[] turrets)
    {
        int count = 0;

        for (int i = 0; i < turrets.Length; i++)
        {
            if (turrets[i] == false)
            {
                count = count + 1;
            }
        }

        return count;
    }

    public void TurretStatusUpdate()
    {

        bool[] Turrets = new bool[4];

        if (currentPhase == 1)
        {
            Turrets = TurretsStatus[0];
        }
        else 
        
        if (currentPhase == 4)
        {
            Turrets = TurretsStatus[1];
        }
        else
        if (currentPhase == 7)
        {
            Turrets = TurretsStatus[2];
        }

        for (int i = 0; i < Turrets.Length; i++)
        {
            if (Turrets[i] == true)
            {
                Turrets[i] = false;
                break;
            }
        }
    }

    #endregion
    void Movement1()
    {
        if (transform.position.z > 5)
            transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 10f);
        else
        {
            readyForAttack = true;
            phase1 = false;
            FindObjectOfType<GridController>().BossAlert = false;
        }
    }

    void Movement2()
    {

        if (transform.position.y > -15)
            transform.position = new Vector3(transform.position.x, transform.position.y - 0.1f, transform.position.z);
        else
        {
            phase2 = false;
            phase3 = true;
            currentPhase = 3;
        }

    }

    void Movement3()
    {
        transform.position = new Vector3(10, 0, -4);
        transform.Rotate(0, 90, 0);
        phase3 = false;
        phase4 = true;
        currentPhase = 4;
    }

    void Movement4()
    {
        if (transform.position.x > 1)
            transform.position = new Vector3(transform.position.x - 0.05f, transform.position.y, transform.position.z);

        else
        {
            phase4 = false;
            readyForAttack = true;

        }
    }

    void Movement5()
    {
        if (transform.position.x > -10)
            transform.position = new Vector3(transform.position.x - 0.05f, transform.position.y, transform.position.z);
        else
        {
            phase5 = false;
            phase6 = true;
            currentPhase = 6;
        }
    }

    void Movement6()
    {
        transform.Rotate(0, 180, 0);
        phase6 = false;
        phase7 = true;
        currentPhase = 7;
    }

    void Movement7()
    {
        if (transform.position.x < -1)
        {
            transform.position = new Vector3(transform.position.x + 0.05f, transform.position.y, transform.position.z);
        }
        else
        {
            phase7 = false;
            readyForAttack = true;
        }
    }

    void Movement8()
    {
        PlayAboutToDieAnim();
        if (transform.position.x < 10)
        {
            transform.position = new Vector3(transform.position.x + 0.05f, transform.position.y, transform.position.z);
        }
        else
        {
            phase8 = false;
            amIDead = true;
            Destroy(gameObject);
        }
    }

    bool[] GetCurrentTurretSet()
    {
        bool[] turretsArr = new bool[4];

        if (currentPhase == 1)
        {
            turretsArr = TurretsStatus[0];
        }
        else
        if (currentPhase == 4)
        {
            turretsArr = TurretsStatus[1];
        }
        else
        if (currentPhase == 7)
        {
            turretsArr = TurretsStatus[2];
        }

        return turretsArr;
    }

    IEnumerator TurretAttack()
    {
        turretsCooled = false;

        yield return new WaitForSeconds(turretCoolDown);

        List<GameObject> heatedTurretObjects = new List<GameObject>();

        if (FindObjectOfType<BossShipTurretController>() != null)
        {
            Vector3 firePos = FindObjectOfType<BossShipTurretController>().GetRandomFirePosition();
            FindObjectOfType<BossTurretLazer>().SetFirePos(firePos);
        }

        foreach (bool turret in GetCurrentTurretSet())
        {
            if (turret)
            {
                UpdateTurretObjectList();

                foreach (GameObject turretObject in turretObjectList)
                {
                    if (!heatedTurretObjects.Contains(turretObject) && turretObject != null)
                    {
                        if (PlayerPrefs.GetInt("SoundFX") == 1)
                        {
                            ShootSound.Play();
#if UNITY_IOS || UNITY_ANDROID
                            Handheld.Vibrate();
#endif
                        }
                        FindObjectOfType<HealthManager>().GetComponent<HealthManager>().health--;

                        turretObject.GetComponent<BossShipTurretController>().DrawShot();
                        heatedTurretObjects.Add(turretObject);

                        FindObjectOfType<GridController>().DamageAlert = true;
                        break;
                    }
                }
                

                yield return new WaitForSeconds(turretSwitchDelay);
            }
        }


        turretsCooled = true;
    }

    void UpdateTurretObjectList()
    {
        string side = string.Empty;

        if (currentPhase < 2)
        {
            side = "Front";
        }
        else
        if (currentPhase > 2 && currentPhase < 5)
        {
            side = "Left";
        }
        else
        if (currentPhase > 6)
        {
            side = "Right";
        }

        for (int i = 0; i < transform.childCount; i++)
        {
            if (!turretObjectList.Contains(transform.GetChild(i).gameObject)
                && transform.GetChild(i).gameObject.name.Contains(side))
            {
                turretObjectList.Add(transform.GetChild(i).gameObject);
            }
        }
    }

    void PlayAboutToDieAnim()
    {
        if (gameObject.transform.position.x < 2)
        {
            if (GameObject.Find("BossAboutToDie(PE)(Clone)") == null)
            {
                GameObject fx = Instantiate(SystemFailingFx, gameObject.transform.position, gameObject.transform.rotation, gameObject.transform);
                if (!fx.GetComponent<ParticleSystem>().isPlaying)
                {
                    fx.GetComponent<ParticleSystem>().Play();
                }
            }
        }
        else
        {
            GameObject.Find("BossAboutToDie(PE)(Clone)").GetComponent<ParticleSystem>().Stop();
            PlayExplosionAnim();
        }

    }


    void PlayExplosionAnim()
    {
        if (GameObject.Find("Explosion2(Clone)") == null)
        {
            GameObject fx = Instantiate(ExplosionAnim, gameObject.transform.position, gameObject.transform.rotation);
            fx.transform.rotation = Quaternion.identity;
            fx.transform.localScale = new Vector3(6, 6, 6);
            fx.GetComponent<Animator>().speed = 1.5f;

            fx.GetComponent<AudioSource>().Play();
            Destroy(fx, 0.5f);
        }
    }
}
