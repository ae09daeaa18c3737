/*
 * Swaps the flipper button's image between pressed and released sprites and tells
 * PunipuniController to turn touch off while it is held; presses and releases are ignored while
 * the Button is not interactable.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlipperButton : MonoBehaviour
{
    [SerializeField]
    Image btFlipperImage;
    [SerializeField]
    Sprite onSprite;
    [SerializeField]
    Sprite offSprite;
    [SerializeField]
    Button button;

    public void flipperButtonDown()
    {
        if (!button.IsInteractable()) { return; }
        PunipuniController.setOffTouch(true);
        btFlipperImage.sprite = onSprite;
    }

    public void flipperButtonUp()
    {
        if (!button.IsInteractable()) { return; }
        PunipuniController.setOffTouch(false);
        btFlipperImage.sprite = offSprite;
    }

    public void FlipperButtonDisable()
    {
        button.interactable = false;
    }

    public void FlipperButtonEnable()
    {
        button.interactable = true;
        // Re-enabling shows the released sprite, whatever sprite was left showing when it was
        // disabled.
        btFlipperImage.sprite = offSprite;
    }
}
