/*
 * Asset listing the available BubblyItem assets, with Size giving the item count.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Item Database", menuName = "BubbleRonin/Item Database")]
public class ItemDatabase : ScriptableObject
{
    [SerializeField]
    private List<BubblyItem> itemList;

    public List<BubblyItem> ItemList { get { return itemList; } }

    public int Size { get { return ItemList.Count; } }
}
