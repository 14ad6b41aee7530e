/*
 * Data asset holding a bubble's base attack and three skill ids. PlayerController looks these ids
 * up in BubbleSkills.SkillDictionary to fill its three skill buttons.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New BubbleSheet", menuName = "BubbleRonin/Create New BubbleSheet")]
public class BubbleSheet : ScriptableObject
{
    [SerializeField]
    private int baseAttack;

    [SerializeField]
    private int skill1Id;
    [SerializeField]
    private int skill2Id;
    [SerializeField]
    private int skill3Id;

    public int Attack { get { return baseAttack; } }
    public int Skill1Id { get { return skill1Id; } }
    public int Skill2Id { get { return skill2Id; } }
    public int Skill3Id { get { return skill3Id; } }
}
