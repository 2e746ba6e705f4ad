/*
 * Switches a binder stamp between its defused and exploded looks by toggling two English texture
 * objects and passing the same choice on to a localized stamp.
 */
using UnityEngine;

public class BombBinderStamp : MonoBehaviour
{
    public enum StampTypeEnum
    {
        Defused,
        Exploded
    }

    public GameObject Defused_EN_Texture;
    public GameObject Exploded_EN_Texture;
    public LocalizedStamp LocalizedStamp;

    public void Show(StampTypeEnum stampType)
    {
        if (stampType == StampTypeEnum.Defused)
        {
            Defused_EN_Texture.SetActive(true);
            Exploded_EN_Texture.SetActive(false);
            LocalizedStamp.ShowDefused();
        } else {
            Defused_EN_Texture.SetActive(false);
            Exploded_EN_Texture.SetActive(true);
            LocalizedStamp.ShowExploded();
        }
    }
}
