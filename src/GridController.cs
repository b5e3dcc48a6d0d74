/*
 * Animates the emission colour of the top and bottom grid renderers in response to one-shot flags
 * that other scripts set, such as DamageAlert from ObjectDestroyer. Update turns each request flag
 * into a private Play flag, resets the lerp value and clears the request, then steps the matching
 * animation a fixed amount each frame until it reports completion. ChangeColor and FlashColor
 * share lerpVal and IsFlashingToNewColor, while Blink has its own BossLerpVal and direction state.
 * Every step writes the same colour to both renderers.
 */
using UnityEngine;

public class GridController : MonoBehaviour
{
    public GameObject GridTop;
    public GameObject GridBottom;
    [Header("Colors")]
    public Color NormalColor;
    public Color BossColor;
    public Color DamageColor;
    public Color HealthColor;
    public Color GridOffColor;

    public bool StopBlink = true;
    public bool StartBlink = false;
    private bool HasBlinkedDownOnce = false;

    /// <summary>
    /// Lerp position shared by the return-to-normal fade and both flashes. Any new request resets
    /// it to 1, which restarts whatever animation is running.
    /// </summary>
    private float lerpVal = 0;
    private float BossLerpVal = 0;

    /// <summary>
    /// True while a flash is moving toward the alert colour and false while it moves back.
    /// FlashColor sets it back to true when a flash finishes, so the next flash starts in the right
    /// direction.
    /// </summary>
    bool IsFlashingToNewColor = false;

    public bool ReturnToNormal = false;
    private bool PlayReturnToNormal = false;

    public bool BossAlert = false;
    private bool PlayBossAlert = false;
    public bool IsBlinkingDown = true;

    public bool DamageAlert = false;
    public bool Boss = false;
    private bool PlayDamageAlert = false;
    public bool HealthAlert = false;
    private bool PlayHealthAlert = false;

    public float BlinkSpeed = 0.05f;
    public float FirstBlinkDownSpeed = 0.03f;
    public float LastBlinkUpSpeed = 0.01f;

    // Start is called before the first frame update
    void Start()
    {
        GridTop.GetComponent<Renderer>().material.SetColor("_EmissionColor", NormalColor);
        GridBottom.GetComponent<Renderer>().material.SetColor("_EmissionColor", NormalColor);
    }

    // Update is called once per frame
    void Update()
    {
        if (ReturnToNormal)
        {
            PlayReturnToNormal = true;
            lerpVal = 1;
            ReturnToNormal = false;
        }
        if (PlayReturnToNormal)
        {
            // lerpVal falls from 1, so the grid moves from BossColor to NormalColor. At 0.02 per
            // frame the fade takes about 50 frames.
            if (ChangeColor(NormalColor, BossColor, 0.02f))
                PlayReturnToNormal = false;
        }
        if (DamageAlert)
        {
            PlayDamageAlert = true;
            lerpVal = 1;
            DamageAlert = false;
            IsFlashingToNewColor = true;
        }
        if (PlayDamageAlert)
        {
            // A damage flash waits until any return-to-normal fade has finished, so the two never
            // write colours in the same frame.
            if (!PlayReturnToNormal)
            {
                if (Boss)
                {
                    if (FlashColor(DamageColor, BossColor, 0.2f))
                    {
                        PlayDamageAlert = false;
                    }
                }
                else
                {
                    if (FlashColor(DamageColor, NormalColor, 0.1f))
                    {
                        PlayDamageAlert = false;
                    }
                }
            }
        }
        if(HealthAlert)
        {
            PlayHealthAlert = true;
            lerpVal = 1;
            HealthAlert = false;
            IsFlashingToNewColor = true;
        }
        // The health flash does not wait for the return fade. If it runs in the same frame as a
        // damage flash, each call steps the shared lerpVal.
        if (PlayHealthAlert)
        {
            if (FlashColor(HealthColor, NormalColor, 0.05f))
            {
                PlayHealthAlert = false;
            }
        }
        // BossAlert is never cleared here. It keeps the blink looping for as long as another
        // script leaves it true.
        if (BossAlert)
        {
            PlayBossAlert = true;
        }

        if (PlayBossAlert)
        {
            // StopBlink is forced to false before every Blink call, so the check below only sees a
            // stop that Blink itself signalled during this frame.
            StartBlink = true;
            StopBlink = false;

            float speed = 0.05f;
            float firstBlinkSpeed = 0.1f;
            float lastBlinkSpeed = 0.01f;

            // BossAlert is passed as BlinkCtrl. While it is true, the blink keeps cycling between
            // BossColor and GridOffColor. Once it becomes false, the current cycle rises back to
            // BossColor at 0.01 per frame (about 100 frames) and then stops.
            Blink(BossColor, GridOffColor, speed, firstBlinkSpeed, lastBlinkSpeed, false, BossColor, BossAlert);
            if (StopBlink)
            {
                PlayBossAlert = false;
            }
        }

    }

    /// <summary>
    /// Two-phase blink driven by BossLerpVal. The down phase raises it toward 1, fading to the dark
    /// colour. The up phase lowers it toward 0, fading back. With BlinkCtrl true, the up phase
    /// loops into another down phase. With BlinkCtrl false, it rises at lastBlinkUpSpeed and sets
    /// StopBlink once BossLerpVal reaches 0.
    /// </summary>
    void Blink(Color light, Color dark, float speed, float firstBlinkDownSpeed, float lastBlinkUpSpeed, bool returnToOriginalColor, Color? returnColor, bool BlinkCtrl)
    {
        if (!StopBlink)
        {
            if (IsBlinkingDown)
            {
                // HasBlinkedDownOnce is never reset. Only the first down phase in this component's
                // lifetime starts from NormalColor. Later ones start from the light colour.
                if (HasBlinkedDownOnce)
                {
                    BossLerpVal += speed;
                    GridTop.GetComponent<Renderer>().material.SetColor("_EmissionColor", Color.Lerp(light, dark, BossLerpVal));
                    GridBottom.GetComponent<Renderer>().material.SetColor("_EmissionColor", Color.Lerp(light, dark, BossLerpVal));
                }
                else
                {
                    BossLerpVal += firstBlinkDownSpeed;
                    GridTop.GetComponent<Renderer>().material.SetColor("_EmissionColor", Color.Lerp(NormalColor, dark, BossLerpVal));
                    GridBottom.GetComponent<Renderer>().material.SetColor("_EmissionColor", Color.Lerp(NormalColor, dark, BossLerpVal));
                }

                // With firstBlinkDownSpeed 0.1, the first down phase reaches 1 after about ten
                // frames.
                if (BossLerpVal >= 1.0f)
                {
                    IsBlinkingDown = false;
                    HasBlinkedDownOnce = true;
                }
            }
            else
            {
                if (!BlinkCtrl)
                {
                    BossLerpVal -= lastBlinkUpSpeed;

                    // The final rise ends on NormalColor, on returnColor, or on GridOffColor when
                    // no returnColor is given.
                    if (returnToOriginalColor)
                    {
                        GridTop.GetComponent<Renderer>().material.SetColor("_EmissionColor", Color.Lerp(NormalColor, dark, BossLerpVal));
                        GridBottom.GetComponent<Renderer>().material.SetColor("_EmissionColor", Color.Lerp(NormalColor, dark, BossLerpVal));
                    }
                    else
                    {
                        Color returnCol;
                        if (returnColor == null)
                        {
                            returnCol = GridOffColor;
                        }
                        else
                        {
                            returnCol = (Color)returnColor;
                        }
                        GridTop.GetComponent<Renderer>().material.SetColor("_EmissionColor", Color.Lerp(returnCol, dark, BossLerpVal));
                        GridBottom.GetComponent<Renderer>().material.SetColor("_EmissionColor", Color.Lerp(returnCol, dark, BossLerpVal));
                    }

                }
                else
                {
                    BossLerpVal -= speed;
                    GridTop.GetComponent<Renderer>().material.SetColor("_EmissionColor", Color.Lerp(light, dark, BossLerpVal));
                    GridBottom.GetComponent<Renderer>().material.SetColor("_EmissionColor", Color.Lerp(light, dark, BossLerpVal));
                }
                
                if(BossLerpVal <= 0.0f)
                {
                    IsBlinkingDown = true;
                    if(!BlinkCtrl)
                        StopBlink = true;
                }
            }
        }
    }

    /// <summary>
    /// Fades from From toward To as lerpVal drops from 1. It returns true only on the first call
    /// made after lerpVal reaches 0 or below, so completion is reported one frame after the last
    /// colour write.
    /// </summary>
    bool ChangeColor(Color To, Color From, float speed)
    {
        if (lerpVal > 0)
        {
            lerpVal -= speed;
            GridTop.GetComponent<Renderer>().material.SetColor("_EmissionColor", Color.Lerp(To, From, lerpVal));
            GridBottom.GetComponent<Renderer>().material.SetColor("_EmissionColor", Color.Lerp(To, From, lerpVal));
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// A full flash goes out and back. First lerpVal drops from 1 to 0, moving from From to To.
    /// Then it climbs back to 1 and returns to From. With speed 0.1, that is about ten frames each
    /// way. It returns true only on the frame the return leg reaches 1.
    /// </summary>
    bool FlashColor(Color To, Color From, float speed)
    {
        if (IsFlashingToNewColor)
        {
            lerpVal -= speed;
            GridTop.GetComponent<Renderer>().material.SetColor("_EmissionColor", Color.Lerp(To, From, lerpVal));
            GridBottom.GetComponent<Renderer>().material.SetColor("_EmissionColor", Color.Lerp(To, From, lerpVal));
            if (lerpVal <= 0)
            {
                IsFlashingToNewColor = false;
            }
            return false;
        }
        else
        {
            lerpVal += speed;
            GridTop.GetComponent<Renderer>().material.SetColor("_EmissionColor", Color.Lerp(To, From, lerpVal));
            GridBottom.GetComponent<Renderer>().material.SetColor("_EmissionColor", Color.Lerp(To, From, lerpVal));
            if (lerpVal >= 1)
            {
                IsFlashingToNewColor = true;
                return true;
            }
            return false;
        }
    }
}
