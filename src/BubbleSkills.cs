/*
 * Defines the battle skills as BubbleSkill values and the component that registers them. On Awake,
 * BubbleSkills fills a dictionary keyed 0 to 2 with each skill's name, effect callback, cost,
 * background and animation time. PlayerController reads entries by its sheet ids, spawns the
 * matching prefab through InstantiateSkillObject, then invokes the callback on the chosen target
 * with a snapshot of its stats.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Describes one skill as a value whose fields are set only by the constructor.
/// </summary>
public struct BubbleSkill
{
    private string skillName;
    private UnityEngine.Events.UnityAction<Entity, StatBlock> skillFunction;
    private int skillCost;
    private Sprite skillBackground;
    private bool isSelfCast;
    private float animationDuration;

    public string SkillName { get { return skillName; } }
    public UnityEngine.Events.UnityAction<Entity, StatBlock> SkillFunction { get { return skillFunction; } }
    public int SkillCost { get { return skillCost; } }
    public Sprite SkillBackground { get { return skillBackground; } }
    public bool IsSelfCast { get { return isSelfCast; } }
    public float AnimationDuration { get { return animationDuration; } }

    public BubbleSkill(string name, UnityEngine.Events.UnityAction<Entity, StatBlock> action, bool selfCast, int cost, Sprite background, float animationDuration)
    {
        skillName = name;
        skillFunction = action;
        skillCost = cost;
        skillBackground = background;
        isSelfCast = selfCast;
        this.animationDuration = animationDuration;
    }
}

public class BubbleSkills : MonoBehaviour
{
    public Dictionary<int, BubbleSkill> SkillDictionary { get { return skillsDictionary; } }

    [SerializeField]
    private AbilityPrefabDatabase abilityPrefabDatabase;
    private Dictionary<int, BubbleSkill> skillsDictionary = new Dictionary<int, BubbleSkill>();

    public AbilityPrefabDatabase AbilityPrefabDatabase
    {
        get
        {
            return abilityPrefabDatabase;
        }
    }

    public float DistanceToEnemy
    {
        get
        {
            // Needs BattleManager.Instance.Enemy to be set, so it is only usable during a battle.
            return Vector2.Distance(this.gameObject.transform.position, BattleManager.Instance.Enemy.gameObject.transform.position);
        }
    }

    [SerializeField] private List<Sprite> skillBackgrounds = new List<Sprite>();
    private Dictionary<string, Sprite> backgroundDictionary = new Dictionary<string, Sprite>();

    private void Awake()
    {
        // Populate the dictionary with sprites
        backgroundDictionary["Default"] = skillBackgrounds[0];

        // These keys are the ids a BubbleSheet may reference, and all three skills share the first
        // background sprite.
        skillsDictionary[0] = new BubbleSkill("Bubble Shot", ShootBubble, false, 0, backgroundDictionary["Default"], 0.33f);
        skillsDictionary[1] = new BubbleSkill("Bubble Shield", BubbleShield, true, 3, backgroundDictionary["Default"], 1f);
        skillsDictionary[2] = new BubbleSkill("Triple Shot", TripleShot, false, 6, backgroundDictionary["Default"], .25f);
    }
    public void InstantiateSkillObject(int skillId)
    {
        BubbleSkill skill = SkillDictionary[skillId];
        // skillId doubles as the index into the prefab list, so the list order must match the
        // dictionary keys.
        GameObject skillGameObject = Instantiate(abilityPrefabDatabase.AbilityPrefabs[skillId], this.transform);
        AttackBehaviour attackBehaviour = skillGameObject.GetComponent<AttackBehaviour>();

        if(attackBehaviour != null)
        {
            // Speed is distance over animation time, so the token reaches the enemy as the
            // animation ends: 6 units in 0.33 s gives about 18.2 units per second.
            attackBehaviour.SetVelocityAndDuration(DistanceToEnemy / skill.AnimationDuration, skill.AnimationDuration);
        }
    }

    #region SkillMethods
    private void ShootBubble(Entity target, StatBlock stats)
    {
        int damage = stats.Attack;
        target.TakeDamage(damage);
    }

    private void BubbleShield(Entity target, StatBlock stats)
    {
        target.GrantShield(25);
    }

    private void TripleShot(Entity target, StatBlock stats)
    {
        // Each of the three hits deals 80% of attack rounded up, so attack 10 gives 8 per hit.
        // Each hit passes through the shield separately.
        int damage = Mathf.CeilToInt(stats.Attack * 0.8f);
        target.TakeDamage(damage);
        target.TakeDamage(damage);
        target.TakeDamage(damage);
    }
    #endregion
}
