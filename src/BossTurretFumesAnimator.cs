using UnityEngine;

public class BossTurretFumesAnimator : MonoBehaviour
{
    public GameObject Turret;

    bool isAnimPlaying = false;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // A destroyed Turret compares equal to null in Unity, and the flag stops Play restarting
        // every frame.
        if (Turret == null && !isAnimPlaying)
        {
            gameObject.GetComponent<ParticleSystem>().Play();
            isAnimPlaying = true;
        }
    }
}
