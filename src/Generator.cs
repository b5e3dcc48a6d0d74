/*
 * Spawns the round's pooled objects at random points while IsSpawningActive is on; GameManager's
 * countdown sets that flag and a boss spawn clears it. Each enemy spawn counts down toward the
 * next power-up, and each DestroyEnemy call counts down toward the next ally. Bosses follow a
 * cycle: SummonABoss waits, SpawnBoss rolls a die whose chance grows on each miss, and a hit runs
 * the warning animation, which instantiates one of two boss prefabs. ActivateSpawning turns
 * spawning back on and resets the boss state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Generator : MonoBehaviour
{
    //Object pools
    public ObjectPooler enemyPool;
    public ObjectPooler allyPool;
    public ObjectPooler powerUpPool;

    public GameObject bossFrigate1;
    public GameObject bossFrigateInitSpawn1;
    public GameObject bossFrigate2;
    public GameObject bossFrigateInitSpawn2;

    //Para normalizar los espacios en los que se generan los objetos en el eje Y (debido a que los islazos tiene pivote diferente)
    private float maxTopHeight = 6.5f;
    private float minTopHeight = 2.75f;
    private float maxBottomHeight = -2f;
    /// <summary>
    /// Never assigned, so its float default of 0 is the bottom bound at minZ.
    /// </summary>
    private float minBottomHeight;


    public float maxZ;
    public float minZ;

    //Vars de estadisticas
    public int activeEnemyCount;
    /// <summary>
    /// activeEnemyCount goes up with each spawn here and no method in this class lowers it; enemies
    /// spawn only while it is below maxEnemyCount.
    /// </summary>
    public int maxEnemyCount;

    public int allyShipSpawned;
    /// <summary>
    /// Counted down in DestroyEnemy and refilled from spawnAllyCount after an ally spawns.
    /// </summary>
    private int spawnAllyShipCountDown;
    public int spawnAllyCount;

    public bool powerUpSpawned;
    /// <summary>
    /// Counted down per enemy spawn; at 0 or below a power-up may spawn.
    /// </summary>
    private int spawnPowerUpCountDown;
    public int spawnPowerUpCount;

    public bool IsSpawningActive;
    public bool bossSpawn;

    public int die1Res;
    public int die2Res;

    [Tooltip("From 1")]
    public int dieOneRange = 4;

    [Tooltip("From 1")]
    public int dieTwoRange = 3;

    public int diceRolls;

    public float bossSpawnDelay = 30;
    public bool isBossSpawnDelayed;

    public int bossType;

    /// <summary>
    /// bossSpawnChance is the percent chance per roll. It rises by 10 up to bossSpawnMaxChance
    /// after each miss and resets to 1 on a hit.
    /// </summary>
    [Header("Boss Spawn Weights")]
    public int bossSpawnChance = 1;
    public int bossSpawnMaxChance = 25;

    /// <summary>
    /// A die result at or below boss1SpawnChance picks boss 1, and the two weights swap after each
    /// boss.
    /// </summary>
    public int boss1SpawnChance = 80;
    public int boss2SpawnChance = 20;

    int bossEncounters;

    void Start()
    {
        allyShipSpawned = 0;
        spawnAllyShipCountDown = spawnAllyCount;

        spawnPowerUpCountDown = spawnPowerUpCount;
        powerUpSpawned = false;

        IsSpawningActive = false;
    }

    // Update is called once per frame
    void Update()
    {
        // At most one enemy spawns per frame, so filling up to maxEnemyCount takes that many
        // frames.
        if (IsSpawningActive)
        {
            if (activeEnemyCount < maxEnemyCount)
            {
                SpawnEnemy(GetRandomSpawnPoint());
                activeEnemyCount += 1;
            }

            // An ally appears only when none is counted and enough enemies have been destroyed.
            if (allyShipSpawned == 0)
            {
                if (spawnAllyShipCountDown == 0)
                {
                    SpawnAlly(GetRandomSpawnPoint());
                    allyShipSpawned += 1;
                    spawnAllyShipCountDown = spawnAllyCount;
                }
            }

            if (!powerUpSpawned && spawnPowerUpCountDown <= 0)
            {
                // Random.Range on ints excludes 100, so 0–74 (75 of 100 values) gives mode 0 and
                // the rest give mode 1.
                int mode = (Random.Range(0, 100) < 75) ? 0 : 1;

                SpawnPowerUp(GetRandomSpawnPoint(), mode);
                // This class never clears powerUpSpawned, so no further power-up spawns until it
                // is reset to false.
                powerUpSpawned = true;
                spawnPowerUpCountDown = spawnPowerUpCount;
            }

            // SummonABoss sets isBossSpawnDelayed at once, so only one boss timer runs at a time.
            if(IsSpawningActive && !isBossSpawnDelayed && !FindObjectOfType<GameManager>().gameOver && !FindObjectOfType<GameManager>().paused)
            {
                StartCoroutine(SummonABoss());
            }

        }
    }

    public void SpawnEnemy(Vector3 startPosition)
    {
        GameObject enemy = enemyPool.GetPooledObject();

        enemy.transform.position = startPosition;

        spawnPowerUpCountDown -= 1;

        enemy.SetActive(true);
    }

    public void SpawnAlly(Vector3 startPosition)
    {
        GameObject ally = allyPool.GetPooledObject();

        ally.transform.position = startPosition;

        ally.SetActive(true);
    }

    public void SpawnPowerUp(Vector3 startPosition, int mode)
    {
        GameObject powerUp = powerUpPool.GetPooledObject();

        powerUp.transform.position = startPosition;

        // mode is set before ModeChange and before activation.
        powerUp.GetComponent<PowerUp>().mode = mode;
        powerUp.GetComponent<PowerUp>().ModeChange();

        powerUp.SetActive(true);
    }

    public void DestroyEnemy()
    {
        // Clamped at 0 so extra kills do not push the countdown negative.
        spawnAllyShipCountDown -= 1;

        if (spawnAllyShipCountDown < 0)
        {
            spawnAllyShipCountDown = 0;
        }
    }

    public void DestroyBossTurret()
    {
    }

    float GetMaxHeight(float z)
    {
        return MapRange(z, minZ, maxZ, minTopHeight, maxTopHeight);
    }

    float GetMinHeight(float z)
    {
        return MapRange(z, minZ, maxZ, minBottomHeight, maxBottomHeight);
    }

    /// <summary>
    /// Linear map: with input 0..10 and output 2..6, x = 5 gives 0.5 × 4 + 2 = 4.
    /// </summary>
    float MapRange(float x, float in_min, float in_max, float out_min, float out_max)
    {
        return (x - in_min) / (in_max - in_min) * (out_max - out_min) + out_min;
    }

    /// <summary>
    /// x is fixed at -7, z is random, and y is drawn between the bounds for that z: at minZ y lies
    /// in 0..2.75, at maxZ in -2..6.5.
    /// </summary>
    Vector3 GetRandomSpawnPoint()
    {
        float z = Random.Range(minZ, maxZ);
        float x = -7;

        float y = Random.Range(GetMinHeight(z), GetMaxHeight(z));

        return new Vector3(x, y, z);
    }

    IEnumerator StartWarningAnimation()
    {
        Text tempText = FindObjectOfType<GameManager>().gameText.GetComponent<Text>();
        Animator tempAnim = tempText.gameObject.GetComponent<Animator>();

        yield return new WaitForSeconds(3);

        FindObjectOfType<GridController>().BossAlert = true;
        FindObjectOfType<GridController>().Boss = true;

        tempText.text = "WARNING!";
        Color txtClr;
        ColorUtility.TryParseHtmlString("#FFF800FF", out txtClr);
        tempText.color = txtClr;

        GameObject.Find("WarningAudio").GetComponent<AudioSource>().Play();

        tempAnim.SetTrigger("play_anim");
        yield return new WaitForSeconds(.75f);
        GameObject.Find("WarningAudio").GetComponent<AudioSource>().Play();
        tempAnim.SetTrigger("play_anim");
        yield return new WaitForSeconds(.75f);
        GameObject.Find("WarningAudio").GetComponent<AudioSource>().Play();
        tempAnim.SetTrigger("play_anim");
        yield return new WaitForSeconds(.75f);

        // die2Res was rolled in SpawnBoss; with weights 80/20, a roll of 1–80 gives boss 1. The
        // chosen boss's weight is then swapped down to 20/80, so the other boss is favoured next
        // time.
        if (die2Res <= boss1SpawnChance)
        {
            // The boss is created as a child of its spawn marker.
            Instantiate(bossFrigate1, bossFrigateInitSpawn1.transform).SetActive(true);
            bossType = 1;

            if (boss1SpawnChance > boss2SpawnChance)
            {
                int temp = boss1SpawnChance;
                boss1SpawnChance = boss2SpawnChance;
                boss2SpawnChance = temp;
            }
        }
        else
        {
            Instantiate(bossFrigate2, bossFrigateInitSpawn2.transform).SetActive(true);
            bossType = 2;

            if (boss2SpawnChance > boss1SpawnChance)
            {
                int temp = boss2SpawnChance;
                boss2SpawnChance = boss1SpawnChance;
                boss1SpawnChance = temp;
            }
        }
    }

    public void ActivateSpawning()
    {
        IsSpawningActive = true;
        isBossSpawnDelayed = false;

        bossType = 0;

        FindObjectOfType<GridController>().Boss = false;
        FindObjectOfType<GridController>().ReturnToNormal = true;
    }

    /// <summary>
    /// Blocks new summons at once. After the delay, a miss clears the block so Update starts the
    /// next wait, while a hit leaves it set until ActivateSpawning.
    /// </summary>
    IEnumerator SummonABoss()
    {
        isBossSpawnDelayed = true;

        yield return new WaitForSeconds(bossSpawnDelay);

        if (SpawnBoss() == true)
        {
            IsSpawningActive = false;
            StartCoroutine(StartWarningAnimation());
        }
    }

    bool SpawnBoss()
    {
        die1Res = 0;
        die2Res = 0;

        // Range(1, 101) gives 1–100, so die1Res <= bossSpawnChance hits with bossSpawnChance
        // percent.
        die1Res = Random.Range(1, 101);
        die2Res = Random.Range(1, 101);

        diceRolls += 1;

        // While paused or after game over the roll counts as a miss and the chance stays
        // unchanged.
        if (!FindObjectOfType<GameManager>().gameOver && !FindObjectOfType<GameManager>().paused)
        {
            if (die1Res <= bossSpawnChance)
            {
                bossSpawnChance = 1;

                return true;
            }
            else
            {
                // With the defaults, misses raise the chance 1, 11, 21, then cap it at 25.
                bossSpawnChance = Mathf.Min(bossSpawnChance + 10, bossSpawnMaxChance);
            }
        }

        isBossSpawnDelayed = false;
        return false;
    }
}
