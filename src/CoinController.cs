/*
 * Reads and spends the coin balance kept in PlayerPrefs under the key Coins. A missing key reads
 * as 0 and makes every spend fail.
 */
using UnityEngine;

public class CoinController : MonoBehaviour
{
    private int Coins;
    private int convertValue = 100000;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }

    public int GetCoins()
    {
        if (PlayerPrefs.HasKey("Coins"))
        {
            return PlayerPrefs.GetInt("Coins");
        }

        return 0;
    }

    /// <summary>
    /// A spend succeeds only if the balance covers it. For example, 50 minus 80 gives -30, so the
    /// method returns false and saves nothing.
    /// </summary>
    public bool SpendCoins(int coins)
    {
        if(PlayerPrefs.HasKey("Coins"))
        {
            int remaining = PlayerPrefs.GetInt("Coins") - coins;

            if(remaining < 0)
            {
                return false;
            }

            PlayerPrefs.SetInt("Coins", remaining);

            return true;
        }

        return false;
    }

    public int GetConvertValue()
    {
        return convertValue;
    }

}
