/*
 * A UI cell that shows an item icon by swapping the sprite on its assigned Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleGridItem : MonoBehaviour
{
    [SerializeField]
    private Image image;

    public Image Image { get { return image; } }

    public void SetImage(Sprite itemIcon)
    {
        image.sprite = itemIcon;
    }
}
