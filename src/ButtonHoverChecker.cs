/*
 * Shows a tooltip for one of the item selection menu's offered items while the pointer is over
 * this object, and hides the tooltip when the pointer leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
public class ButtonHoverChecker : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private ItemSelectionMenu menu;
    [SerializeField] private RectTransform tooltip;
    [SerializeField] private TMP_Text tooltipText;
    [SerializeField] private int associetedItemId;

    public void OnPointerEnter(PointerEventData eventData)
    {
        Debug.Log("Mouse is hovering over the " + gameObject.name + "!");

        // associetedItemId indexes menu.itemSlots, which the menu fills with three items in its
        // Start, so it must be 0 to 2. The tooltip is then sized to the text.
        tooltipText.text = menu.itemSlots[associetedItemId].ItemName + "\n\n" + menu.itemSlots[associetedItemId].GetDescription();
        tooltip.sizeDelta = tooltipText.GetPreferredValues();
        tooltip.gameObject.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Debug.Log("Mouse is no longer hovering over the " + gameObject.name + "!");
        tooltip.gameObject.SetActive(false);
    }
}
