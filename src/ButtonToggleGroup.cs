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
    /// button its highlighted colour. index must be a valid index into Buttons.
    /// </summary>
    public void SetActiveBtn(int index)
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

        if (index == 0)
        {
            activeBtn = Buttons[index];

        }
        else
        {
            activeBtn = Buttons[index];

        }

        cb = activeBtn.colors;
        cb.normalColor = cb.highlightedColor;
        activeBtn.colors = cb;
    }
}
