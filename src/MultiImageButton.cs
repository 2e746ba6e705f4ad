/*
 * Swaps TargetImage between NormalSprite and PressedSprite as the pointer moves, with no click
 * action of its own. isPressing is set on pointer down and cleared only on pointer up, so leaving
 * while pressed shows the normal sprite, and coming back before release shows the pressed sprite
 * again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MultiImageButton : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IPointerExitHandler, IPointerEnterHandler
{
    public Image TargetImage;
    public Sprite NormalSprite;
    public Sprite PressedSprite;

    protected bool isPressing = false;

    public void OnPointerDown(PointerEventData eventData)
    {
        TargetImage.sprite = PressedSprite;
        isPressing = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        TargetImage.sprite = NormalSprite;
        isPressing = false;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (isPressing)
        {
            TargetImage.sprite = PressedSprite;
        }
        else
        {
            TargetImage.sprite = NormalSprite;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TargetImage.sprite = NormalSprite;
    }
}
