/*
 * Item asset holding a name, an optional description, an icon and a list of stat modifiers, with
 * helpers that turn the modifiers into display text. PlayerController adds each modifier to its
 * stats by StatType.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "New Bubbly Item", menuName = "BubbleRonin/Create New Item")]
public class BubblyItem : ScriptableObject
{
    [SerializeField]
    private string itemName;
    [SerializeField]
    private string description;

    [SerializeField]
    private List<StatModifier> modifierList;

    [SerializeField]
    private Sprite itemIcon;

    public string ItemName { get { return itemName; } }
    public List<StatModifier> ModifierList { get { return modifierList; } }
    public Sprite ItemIcon { get { return itemIcon; } }

    /// <summary>
    /// Returns the authored description when it is non-empty. Otherwise it builds one rich-text
    /// line per modifier.
    /// </summary>
    public string GetDescription()
    {
        if (description != string.Empty)
        {
            return description;
        }
        string text = string.Empty;
        foreach (StatModifier modifier in modifierList)
        {
            float value = 0;
            if (modifier.StatType == StatType.MultAttack)
            {
                value = modifier.GetValue();

                text += value >= 0 ? "<color=#2cc94e>+" : "<color=#e82337>";

                // Multipliers are shown as percentages, so 0.25 becomes +25% Multiplier Attack.
                text += (value * 100).ToString() + "% " + modifier.StatType.GetDisplayName() + "\n";
            }
            else
            {
                // Other stats show the rounded-up integer, so 2.3 becomes +3. Negative values
                // carry their own minus sign and get no plus.
                value = modifier.GetValueAsInt();

                text += value >= 0 ? "<color=#2cc94e>+" : "<color=#e82337>";

                text += value.ToString() + " " + modifier.StatType.GetDisplayName() + "\n";
            }
        }

        return text;
    }
}

public static class StatTypeExtensions
{
    private static readonly Dictionary<StatType, string> StatTypeNames = new Dictionary<StatType, string>()
    {
        { StatType.FlatAttack, "Attack" },
        { StatType.MultAttack, "Multiplier Attack" },
        { StatType.Health, "Health" },
        { StatType.Shield, "Shield" },
    };

    public static string GetDisplayName(this StatType statType)
    {
        // A StatType missing from the table throws KeyNotFoundException.
        return StatTypeNames[statType];
    }
}

[System.Serializable]
public struct StatModifier
{
    [SerializeField]
    private float value;
    [SerializeField]
    private StatType statType;

    public StatType StatType { get { return statType; } }

    public float GetValue()
    {
        return value;
    }

    public int GetValueAsInt()
    {
        // Rounds toward positive infinity: 2.1 gives 3 and -2.9 gives -2.
        return Mathf.CeilToInt(value);
    }
}
