/*
 * Stores game data as JSON files under Application.persistentDataPath and keeps one instance alive
 * across scenes. The first run copies the bundled defaults from Resources/ConfigFiles. Every load
 * first recreates any missing file, and DailyReport.json is built from a new DailyReport. The
 * append, update and remove methods treat a file as a CardListContainer whose cards are identified
 * by Id. The four writing methods catch exceptions inside their try blocks, log them and return
 * false.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Assets.Scripts;
using System;

public class DataController : MonoBehaviour {

    /// <summary>
    /// This is shared by every call and overwritten each time, so it only carries a name within one
    /// call.
    /// </summary>
    private string fileName;

    /// <summary>
    /// The flag is static, so it survives scene loads. The first DataController keeps its object
    /// with DontDestroyOnLoad, and any later instance destroys itself at once.
    /// </summary>
    static bool spawned = false;

    void Awake()
    {
        if(!spawned)
        {
            spawned = true;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            DestroyImmediate(this.gameObject);
        }
        
    }

    void Start()
    {
        // IsFirstRun sets its key while it checks, so only the call that finds the key absent
        // overwrites the three card and turret files. CheckForFiles then fills in any file still
        // missing, including the two files that are not copied here.
        if(IsFirstRun())
        {
            InitializeFiles();
        }

        CheckForFiles();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// CheckForFiles runs first, so a deleted file is restored from the defaults before it is read.
    /// If the file is still absent, an error is logged and default(T) is returned, which is null
    /// for class types.
    /// </summary>
    public T LoadGameDataFromFile<T>(string file)
    {
        CheckForFiles();

        fileName = file;

        string filePath = string.Empty;

        if(Application.platform == RuntimePlatform.WindowsEditor)
        {
            filePath = Path.Combine(Application.persistentDataPath, fileName);
        }
        else
        {
            filePath = Path.Combine(Application.persistentDataPath, fileName);
        }

        if (File.Exists(filePath))
        {
            string dataAsJson = File.ReadAllText(filePath);
            return JsonUtility.FromJson<T>(dataAsJson);
        }else
        {
            Debug.LogError("Cannot load game data! ");
        }

        return default(T);
    }

    public bool WriteGameDataToFile<T>(T data, string file)
    {
        fileName = file;

        string filePath = Path.Combine(Application.persistentDataPath, fileName);

        // filePath is already absolute, and Path.Combine returns its second argument when that
        // argument is rooted, so the load reads this same file.
        CardListContainer container = LoadGameDataFromFile<CardListContainer>(filePath);
                
        try
        {
            // data must be a Card. Otherwise the as cast yields null, setting Id throws, and the
            // catch returns false. With no existing container, a new list starts at Id 1.
            if (container != null)
            {
                if(container.GetType() == typeof(CardListContainer))
                {
                    Card turretCard = data as Card;
                    // The new Id is the last card's Id plus one, e.g. last Id 7 gives 8, assuming
                    // cards are kept in Id order; an emptied list starts again at Id 1.
                    turretCard.Id = container.Cards.Count > 0 ? container.Cards[container.Cards.Count - 1].Id + 1 : 1;

                    container.Cards.Add(turretCard);

                    File.WriteAllText(filePath, JsonUtility.ToJson(container, true));
                }
            }else
            {
                Card turretCard = data as Card;

                List<Card> listOfCards = new List<Card>();

                turretCard.Id = 1;
                listOfCards.Add(turretCard);

                CardListContainer newContainer = new CardListContainer(listOfCards);
                
                File.WriteAllText(filePath, JsonUtility.ToJson(newContainer, true));
            }

            return true;
        }
        catch (Exception ex)
        {

            Debug.LogError("File Write Failed!" + ex.Message);
            return false;
        }      
    }

    /// <summary>
    /// The serialized data becomes the whole file content. Callers use this for single-object files
    /// such as Turret.json and for complete card lists.
    /// </summary>
    public bool OverwriteGameDataToFile<T>(T data, string file)
    {
        fileName = file;

        string filePath = Path.Combine(Application.persistentDataPath, fileName);


        try
        {
            File.WriteAllText(filePath, JsonUtility.ToJson(data, true));
            
            return true;
        }
        catch (Exception ex)
        {

            Debug.LogError("File Overwrite Failed!" + ex.Message);
            return false;
        }
    }



    /// <summary>
    /// Replaces the first card whose Id matches data's Id. With no match, the file is rewritten
    /// unchanged and the method still returns true.
    /// </summary>
    public bool UpdateGameDataFile<T>(T data, string file)
    {
        fileName = file;

        string filePath = Path.Combine(Application.persistentDataPath, fileName);

        CardListContainer container = LoadGameDataFromFile<CardListContainer>(filePath);

        try
        {
            if (container != null)
            {
                if (container.GetType() == typeof(CardListContainer))
                {
                    Card turretCard = data as Card;
                    int i = 0;

                    foreach (Card card in container.Cards)
                    {
                        if (card.Id == turretCard.Id)
                        {
                            container.Cards[i] = turretCard;

                            // Leaving right after the list is changed avoids continuing a foreach
                            // over a modified list.
                            break;
                        }

                        i = i + 1;
                    }

                    File.WriteAllText(filePath, JsonUtility.ToJson(container, true));

                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                Debug.LogError("File UPDATE Failed! NO DATA FOUND IN FILE");

                return false;
            }

            
        }
        catch (Exception ex)
        {

            Debug.LogError("File UPDATE Failed!" + ex.Message);

            return false;
        }
    }




    /// <summary>
    /// Removes the first card with the given Id. An unknown Id leaves the list as it is and still
    /// returns true.
    /// </summary>
    public bool RemoveGameDataFromFile<T>(int id, string file)
    {
        fileName = file;

        string filePath = Path.Combine(Application.persistentDataPath, fileName);

        CardListContainer container = LoadGameDataFromFile<CardListContainer>(filePath);

        try
        {
            if (container != null)
            {
                if (container.GetType() == typeof(CardListContainer))
                {
                    int i = 0;


                    foreach (Card card in container.Cards)
                    {
                        if (card.Id == id)
                        {
                            container.Cards.RemoveAt(i);

                            // The break must follow RemoveAt, because continuing a foreach over a
                            // list changed during enumeration throws InvalidOperationException.
                            break;
                        }

                        i = i + 1;
                    }

                    File.WriteAllText(filePath, JsonUtility.ToJson(container, true));

                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                Debug.LogError("DATA DELETION Failed! NO DATA FOUND IN FILE");

                return false;
            }
        }
        catch (Exception ex)
        {

            Debug.LogError("DATA DELETION Failed!" + ex.Message);
            return false;
        }
    }

    /// <summary>
    /// The check has a side effect: the first call sets the key, so every later call returns false.
    /// </summary>
    bool IsFirstRun()
    {
        if(PlayerPrefs.HasKey("FirstRun"))
        {
            return false;
        }
        else
        {
            PlayerPrefs.SetInt("FirstRun", 1);
            return true;
        }
    }

    bool IsFirstRun(bool flag)
    {
        return flag;
    }

    /// <summary>
    /// Replaces three saved files with the bundled defaults, discarding their saved contents. All
    /// three text assets must exist in Resources.
    /// </summary>
    void InitializeFiles()
    {

             TextAsset turrettxt = Resources.Load<TextAsset>("ConfigFiles/Turret");
             TextAsset turretcardstxt = Resources.Load<TextAsset>("ConfigFiles/TurretCards");
             TextAsset shopcardsTxt = Resources.Load<TextAsset>("ConfigFiles/ShopCards");

             string filePath = Path.Combine(Application.persistentDataPath, "Turret.json");
             File.WriteAllText(filePath, turrettxt.text);

             filePath = Path.Combine(Application.persistentDataPath, "TurretCards.json");
             File.WriteAllText(filePath, turretcardstxt.text);

              filePath = Path.Combine(Application.persistentDataPath, "ShopCards.json");
              File.WriteAllText(filePath, shopcardsTxt.text);   

    }

    /// <summary>
    /// This writes only files that do not exist, so it never replaces saved data. DailyReport.json
    /// has no bundled default and gets a newly built DailyReport.
    /// </summary>
    void CheckForFiles()
    {
        TextAsset turrettxt = Resources.Load<TextAsset>("ConfigFiles/Turret");
        TextAsset turretcardstxt = Resources.Load<TextAsset>("ConfigFiles/TurretCards");
        TextAsset shopcardsTxt = Resources.Load<TextAsset>("ConfigFiles/ShopCards");
        TextAsset objectiveDataTxt = Resources.Load<TextAsset>("ConfigFiles/ObjectiveData");
        

        string filePath = Path.Combine(Application.persistentDataPath, "Turret.json");
        if (!File.Exists(filePath))
        {
            File.WriteAllText(filePath, turrettxt.text);
        }

        filePath = Path.Combine(Application.persistentDataPath, "TurretCards.json");
        if (!File.Exists(filePath))
        {
            File.WriteAllText(filePath, turretcardstxt.text);
        }

        filePath = Path.Combine(Application.persistentDataPath, "ShopCards.json");
        if (!File.Exists(filePath))
        {
            File.WriteAllText(filePath, shopcardsTxt.text);
        }



        filePath = Path.Combine(Application.persistentDataPath, "DailyReport.json");
        if (!File.Exists(filePath))
        {
            File.WriteAllText(filePath, JsonUtility.ToJson(new DailyReport(), true));
        }

        filePath = Path.Combine(Application.persistentDataPath, "ObjectiveData.json");
        if (!File.Exists(filePath))
        {
            File.WriteAllText(filePath, objectiveDataTxt.text);
        }
    }

    /// <summary>
    /// Whatever name is passed, the file is replaced by a new DailyReport's JSON, with zeroed
    /// counters and the current date.
    /// </summary>
    public void ResetFileToDefault(string filename)
    {
        string filePath = Path.Combine(Application.persistentDataPath, filename);

        File.WriteAllText(filePath, JsonUtility.ToJson(new DailyReport(), true));
    }
}
