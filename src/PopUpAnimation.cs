using UnityEngine;

/// <summary>
/// Pops the shop's random card in: from its current scale (zero after ShopController.Ok) it grows
/// by 0.25 per frame until x reaches 1.
/// </summary>
public class PopUpAnimation : MonoBehaviour
{
    bool Animate = false;

    // Update is called once per frame
    void Update()
    {
        if (Animate)
        {
            float interval = .25f;

            if (transform.localScale.x < 1)
            {
                transform.localScale = new Vector3(transform.localScale.x + interval, transform.localScale.y + interval, transform.localScale.z + interval);
            }
            else
            {
                Animate = false;
            }
        }
    }

    public void RunAnimation()
    {
        Animate = true;
    }
}
