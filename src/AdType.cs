/// <summary>
/// Two ad kinds: Interstitial has value 0 and RewardBased value 1.
/// </summary>
public enum AdType
{
    Interstitial,
    RewardBased
}
