using UnityEngine;
using UnityEngine.UI;

public class ButtonToggleGroup : MonoBehaviour
{
    public Button[] Buttons;

    Button activeBtn;

    // Start is called before the first frame update
    void Start()
    {
        SetActiveBtn(0);

    }

    /// <summary>
    /// Restores the previous button's normal colour from its pressed colour, then gives the chosen
    /// button its highlighted colour. flag must be a valid index into Buttons.
    /// </summary>
    public void SetActiveBtn(int flag)
    {
        // On the first call there is no previous button, so this empty block is replaced before
        // use.
        ColorBlock cb = new ColorBlock();
        if (activeBtn != null)
        {
            cb = activeBtn.colors;
            cb.normalColor = cb.pressedColor;
            activeBtn.colors = cb;
        }

        if (flag == 0)
        {
            activeBtn = Buttons[flag];

        }
        else
        {
            activeBtn = Buttons[flag];

        }

        cb = activeBtn.colors;
        cb.normalColor = cb.highlightedColor;
        activeBtn.colors = cb;
    }
}
