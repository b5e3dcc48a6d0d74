using UnityEngine;

/// <summary>
/// The pooled power-up. Child 0 is the health look and child 1 the time look.
/// </summary>
public class PowerUp : MonoBehaviour
{
    // 0 health, 1 time
    public int mode;

    /// <summary>
    /// Shows the child of the current mode and hides the other one.
    /// </summary>
    public void ModeChange()
    {
        for (int i = 0; i < 2; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i == mode);
        }
    }
}
