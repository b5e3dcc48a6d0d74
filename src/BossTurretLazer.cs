/*
 * Draws a brief laser beam from a boss turret. Start clones the scene object named BossShot under
 * this turret, creates an origin child object and hides the beam. Each frame, Update places the
 * origin again and draws the beam's LineRenderer from the origin to the shared fire position.
 * Shoot shows the beam for 0.1 seconds through a coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossTurretLazer : MonoBehaviour
{
    public GameObject shot;
    public GameObject originPoint;

    /// <summary>
    /// Because this field is static, every turret instance aims at the same point, and one
    /// SetFirePos call retargets them all.
    /// </summary>
    static Vector3 firePosition;

    private LineRenderer shotLR;

    private bool isShooting = false;

    // Start is called before the first frame update
    void Start()
    {
        // Start needs an active object named BossShot in the scene. Passing true keeps the clone's
        // world position when it is parented.
        shot = Instantiate(GameObject.Find("BossShot"), this.gameObject.transform, true);
        originPoint = new GameObject(gameObject.name + "OriginP");
        originPoint.transform.SetParent(this.gameObject.transform);
        SetOriginPoint();

        shotLR = shot.GetComponent<LineRenderer>();
        shot.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        SetOriginPoint();
        shotLR.SetPosition(0, originPoint.transform.position);
        shotLR.SetPosition(1, firePosition);
    }

    /// <summary>
    /// The beam's start offset is chosen from the turret's name. Boss1 turrets get a per-side
    /// offset, checked as Front, then Left, then Right. Every other turret gets one forward offset.
    /// A Boss1 name that matches no side leaves the origin where it was.
    /// </summary>
    void SetOriginPoint()
    {
        if (this.gameObject.name.Contains("Boss1"))
        {
            if (this.gameObject.name.Contains("Front"))
            {
                originPoint.transform.localPosition = new Vector3(0, 0, -0.0212f);
                originPoint.transform.rotation = this.gameObject.transform.rotation;
            }
            else if (this.gameObject.name.Contains("Left"))
            {
                originPoint.transform.localPosition = new Vector3(-0.067f, 0, 0);
                originPoint.transform.rotation = this.gameObject.transform.rotation;
            }
            else if (this.gameObject.name.Contains("Right"))
            {
                originPoint.transform.localPosition = new Vector3(0, 0, -0.0142f);
                originPoint.transform.rotation = this.gameObject.transform.rotation;
            }
        }
        else
        {
            originPoint.transform.localPosition = new Vector3(0, 0, 0.0898f);
            originPoint.transform.rotation = this.gameObject.transform.rotation;
        }
    }

    public void Shoot()
    {
        isShooting = true;
        shot.SetActive(true);
        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(.1f);
        isShooting = false;
        shot.SetActive(false);
    }

    public void SetFirePos(Vector3 pos)
    { 
        if(pos != firePosition)
        {
            firePosition = pos;
        }
    }
}
