/*
 * Holds an inspector-assigned list of ability prefabs, which BubbleSkills indexes directly by
 * skill id when it spawns a skill token.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Ability Database", menuName = "BubbleRonin/Ability Database")]
public class AbilityPrefabDatabase : ScriptableObject
{
    [SerializeField]
    private List<GameObject> abilityPrefabs;

    public List<GameObject> AbilityPrefabs { get { return abilityPrefabs; } }
}
