using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss2Movement : MonoBehaviour
{

    public bool isHovering;
    public bool hasEntered;

    public Vector3 destination;
    public bool[] TurretsStatus;
    int offlineTurretCount = 0;
    bool amIDead = false;
    bool readyForAttack = false;

    float yMax = 5;
    float yMin = -3;

    float xMax = -5;
    float xMin = 5;

    bool turretsCooled = true;
    public float turretCoolDown = 2f;
    public float turretSwitchDelay = 0.5f;

    bool phase1 = false;
    bool isMovingToLeft;

    public Vector3 POSS;

    List<GameObject> turretObjectList = new List<GameObject>();

    public GameObject SystemFailingFx;
    public GameObject ExplosionAnim;

    ReportController ReportCtrl;
    AudioSource ShootSound;

    // Use this for initialization
    void Start()
    {
        ReportCtrl = FindObjectOfType<ReportController>();

        gameObject.transform.position = new Vector3(0f, 1f, 250f);
        gameObject.transform.rotation = new Quaternion(0.0f, 0.7f, -0.7f, 0.0f);
        gameObject.transform.localScale = new Vector3(1, 1, 1);

        ShootSound = GameObject.Find("BossFireSound").GetComponent<AudioSource>();

        InitTurrets();

        phase1 = true;
    }

    // Update is called once per frame
    void Update()
    {
        POSS = gameObject.transform.localPosition;
        if (!FindObjectOfType<GameManager>().paused && !FindObjectOfType<GameManager>().gameOver)
            EnterForward();

        Hovering();

        if (amIDead == false)
            TurretStatusCheck();

        if (turretsCooled && readyForAttack == true && !FindObjectOfType<GameManager>().gameOver && !FindObjectOfType<GameManager>().paused)
            StartCoroutine(TurretAttack());

        if (amIDead == true && phase1)
        {
            FindObjectOfType<Generator>().ActivateSpawning();
            amIDead = false;
            phase1 = false;
            ReportCtrl.IncrementDailyReportValue(ReportFields.Boss2Kills, 1);
            ReportCtrl.IncrementDailyReportValue(ReportFields.BossKills, 1);
            Destroy(gameObject);
        }
    }

    void EnterForward()
    {
        gameObject.transform.position = Vector3.MoveTowards(
                gameObject.transform.position,
                new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 15f),
                20);
        if (gameObject.transform.position.z == 15f)
        {
            hasEntered = true;
            readyForAttack = true;
            FindObjectOfType<GridController>().BossAlert = false;
        }
    }

    void Hovering()
    {
        if (isHovering == false && hasEntered == true)
        {
            isHovering = true;
        }
        else if (isMovingToLeft == false)
        {
            StartCoroutine(Wait());
        }
        else
        {
            var splineWalker = gameObject.GetComponent<SplineWalker>();

            if (splineWalker.GetSplineMobility() == false && offlineTurretCount < 4)
                splineWalker.SetSplineMobility(true);
        }
    }

    void MoveLeft()
    {
        bool end = false;
        if (gameObject.transform.position.x > destination.x)
        {
            gameObject.transform.position = new Vector3(gameObject.transform.position.x - 0.1f, gameObject.transform.position.y, gameObject.transform.position.z);
        }
        else
        {
            end = true;
            gameObject.transform.rotation = Quaternion.Lerp(gameObject.transform.rotation, new Quaternion(0.2f, 0.7f, -0.7f, 0.1f), 0.05f);
        }
        if (gameObject.transform.position.x > destination.x * 0.5f)
        {

            gameObject.transform.rotation = Quaternion.RotateTowards(gameObject.transform.rotation, new Quaternion(-0.1f, 0.7f, -0.7f, 0.1f), 0.5f);
        }
        else if (end == false)
        {
            gameObject.transform.rotation = Quaternion.RotateTowards(gameObject.transform.rotation, new Quaternion(0.1f, 0.7f, -0.7f, -0.1f), 0.5f);
        }
    }

    IEnumerator Wait(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        this.gameObject.GetComponent<SplineWalker>().SetSplineMobility(false);
        ExitDownward();
    }

    IEnumerator Wait()
    {

        yield return new WaitForSeconds(1f);
        isMovingToLeft = true;
    }

    void ExitDownward()
    {
        PlayAboutToDieAnim();
        if (gameObject.transform.position.y > -15)
        {
            gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - 0.1f, gameObject.transform.position.z);
        }
    }

    void PlayAboutToDieAnim()
    {
        if (gameObject.transform.position.y > -8)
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
            fx.GetComponent<Animator>().speed = 3f;

            fx.GetComponent<AudioSource>().Play();
            amIDead = true;
            Destroy(fx, 0.8f);
        }
    }

    #region Turrets

    void InitTurrets()
    {
        TurretsStatus = new bool[] { true, true, true, true };
    }

    public void TurretStatusUpdate()
    {
        for (int i = 0; i < TurretsStatus.Length; i++)
        {
            if (TurretsStatus[i] == true)
            {
                TurretsStatus[i] = false;
                break;
            }
        }
    }

    public void TurretStatusCheck()
    {
        int count = 0;

        for (int i = 0; i < TurretsStatus.Length; i++)
        {
            if (TurretsStatus[i] == false)
            {
                count = count + 1;
            }
        }

        offlineTurretCount = count;

        if (count == 4)
        {
            gameObject.GetComponent<SplineWalker>().SetSpeed(8);
            StartCoroutine(Wait(0.5f));
        }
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

        foreach (bool turret in TurretsStatus)
        {
            if (turret)
            {
                UpdateTurretObjectList();

                foreach (GameObject turretObject in turretObjectList)
                {
                    if (!heatedTurretObjects.Contains(turretObject) && turretObject)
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
        foreach (Transform child in transform.GetChild(0).transform)
        {
            if (!turretObjectList.Contains(child.gameObject))
            {
                turretObjectList.Add(child.gameObject);
            }
        }
    }

    #endregion
}
