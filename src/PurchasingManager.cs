using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Buys the ad-removal product; "AdBuster" is set to 1 only once the store reports it paid.
/// </summary>
public class PurchasingManager : MonoBehaviour
{
    const string AdBusterProductId = "adbuster";

    public void BuyAdBuster()
    {
        if (Store.Buy(AdBusterProductId))
        {
            PlayerPrefs.SetInt("AdBuster", 1);
        }
    }
}
