/*
 * Keeps one object alive across scene loads. Whenever a scene named "Game" loads, it spawns the
 * turret named by the card stored in Turret.json and places it under PlayerTurret.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class TurretData
{
    public string TurretPrefabName;
}

public class TurretSwitcher : MonoBehaviour
{
    string prefabPath;
    static bool spawned = false;
    bool done = false;
    public Quaternion ROTATION;

    void Awake()
    {
        // The static flag lets the first instance survive scene changes. Later copies are
        // destroyed in Awake, so their Start never runs and only the first instance subscribes to
        // sceneLoaded.
        if (!spawned)
        {
            spawned = true;
            DontDestroyOnLoad(this.gameObject);

        }
        else
        {
            DestroyImmediate(this.gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode aMode)
    {
        if(scene.name == "Game")
        {
            LoadTurret();
        }
    }

    private void LoadTurret()
    {
        Card card = GameObject.Find("DataController").GetComponent<DataController>().LoadGameDataFromFile<Card>("Turret.json");
        Object loadedTurret = Resources.Load("TurretPrefabs/" + card.PrefabName);
        Instantiate(loadedTurret);
        // Instantiate names the copy <PrefabName>(Clone), and that name is how it is found again
        // here.
        GameObject go = GameObject.Find(card.PrefabName + "(Clone)");
        go.transform.parent = GameObject.Find("PlayerTurret").transform;
        go.transform.localPosition = new Vector3(0f, 0f, 0f);
        go.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
        go.transform.localScale = new Vector3(1f, 1f, 1f);
        // PlayerController receives the prefab's first child and the object three first-child
        // levels down, so the prefab must have that hierarchy.
        GameObject.Find("PlayerController").GetComponent<PlayerController>().SetProperties(go.transform.GetChild(0).gameObject, go.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject);
        
    }


}
