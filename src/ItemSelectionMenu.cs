/*
 * Offers three random items from the item database as buttons. Clicking one gives that item to the
 * player and loads the battle scene with the Battle state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ItemSelectionMenu : MonoBehaviour
{
    private const int NUM_ITEMS_TO_SELECT = 3;
    [SerializeField] private ItemDatabase itemDatabase;
    [SerializeField] private Button Item1Button;
    [SerializeField] private Button Item2Button;
    [SerializeField] private Button Item3Button;

    [SerializeField] private Image Item1Image;
    [SerializeField] private Image Item2Image;
    [SerializeField] private Image Item3Image;


    public List<BubblyItem> itemSlots { get; private set; } = new List<BubblyItem>();

    private void Start()
    {
        for (int i = 0; i < NUM_ITEMS_TO_SELECT; i++)
        {
            // Random.Range with int bounds excludes the upper bound, so indices run from 0 to
            // Size-1, and the same item can be drawn more than once.
            itemSlots.Add(itemDatabase.ItemList[Random.Range(0, itemDatabase.Size)]);
        }

        //set sprites 
        Item1Button.image.sprite = itemSlots[0].ItemIcon;
        Item2Button.image.sprite = itemSlots[1].ItemIcon;
        Item3Button.image.sprite = itemSlots[2].ItemIcon;


    }

    public void ItemButtonClick(int slot)
    {
        // slot is an index into itemSlots, from 0 to 2.
        PlayerManager.Instance.AddItem(itemSlots[slot]);

        //back to battle
        GameManager.Instance.LevelLoader.LoadScene(GameManager.BATTLE_SCENE, GameState.Battle);
    }
}
