/*
 * Player side of a battle. On Start it adds the items held by PlayerManager to its stat modifiers,
 * then sets health and shield and fills soap. It pushes all values to BattleUI and hands it the
 * three skills named in its BubbleSheet. Each skill button calls one of three matching coroutines
 * that differ only in the sheet slot they read, so a change to the turn logic must be made in all
 * three. The damage and death overrides keep the player bars and the sword in step with Entity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : Entity
{
    [Header("BubbleSkills & Stats")]
    [SerializeField] BubbleSheet bubbleSheetData;
    [SerializeField] BubbleSkills bubbleSkills;
    /// <summary>
    /// Soap is the skill resource. currentSoap is reset to maxSoap on Start and otherwise only
    /// drops by skill cost.
    /// </summary>
    [SerializeField] private int maxSoap;
    [SerializeField] private int currentSoap;

    [Header("Technical")]
    [SerializeField] Animator swordAnimator;

    public int MaxSoap { get { return maxSoap; } }

    public int CurrentSoap { get { return currentSoap; } }

    /// <summary>
    /// Read each time it is used, so it refers to the enemy that BattleManager spawned most
    /// recently.
    /// </summary>
    private EnemyController currentEnemyTarget { get { return BattleManager.Instance.Enemy; } }

    private void Start()
    {
        // Must run before base.Start, which reads healthFlatMod and shieldFlatMod to set max
        // health and the starting shield.
        UpdateItemEffectsToStats();
        base.Start();
        currentSoap = maxSoap;

        BattleManager.Instance.BattleUI.ChangePlayerHealth(Health, MaxHealth);
        BattleManager.Instance.BattleUI.ChangePlayerShield(Shield, MaxHealth);
        BattleManager.Instance.BattleUI.ChangePlayerSoap(CurrentSoap, MaxSoap);
        BattleManager.Instance.BattleUI.ChangeEffectiveHealthText(Health, Shield, MaxHealth);

        // Each sheet id must be a key in SkillDictionary, which BubbleSkills fills in Awake, or
        // the lookup throws.
        BubbleSkill skill1 = bubbleSkills.SkillDictionary[bubbleSheetData.Skill1Id];
        BubbleSkill skill2 = bubbleSkills.SkillDictionary[bubbleSheetData.Skill2Id];
        BubbleSkill skill3 = bubbleSkills.SkillDictionary[bubbleSheetData.Skill3Id];

        BattleManager.Instance.BattleUI.InitializeSkills(skill1, skill2, skill3);
    }

    private void Update()
    {
        base.Update();
    }

    #region BubbleSkillMethods
    // Method to call the Skill1 method from the dictionary
    public void CallSkill1()
    {
        // Each call starts its own coroutine; the routines disable the skill buttons as their
        // first UI step.
        StartCoroutine(Skill1Routine());
    }
    public void CallSkill2()
    {
        StartCoroutine(Skill2Routine());
    }
    public void CallSkill3()
    {
        StartCoroutine(Skill3Routine());
    }

    /// <summary>
    /// Turn order: lock buttons, play the token, apply the effect, pay soap, wait, then the enemy
    /// strikes back if alive and buttons are re-enabled if the player survived.
    /// </summary>
    IEnumerator Skill1Routine()
    {
        BubbleSkill skill = bubbleSkills.SkillDictionary[bubbleSheetData.Skill1Id];
        BattleManager.Instance.BattleUI.ChangeSkillButtonsState(false);

        //Instantiate bubble preafab here
        bubbleSkills.InstantiateSkillObject(bubbleSheetData.Skill1Id);
        animator.SetBool("IsAttacking", true);
        swordAnimator.SetBool("IsAttacking", true);

        // The effect waits for the skill's animation time, which is also the token's travel time
        // set in InstantiateSkillObject.
        yield return new WaitForSeconds(skill.AnimationDuration);

        animator.SetBool("IsAttacking", false);
        swordAnimator.SetBool("IsAttacking", false);

        // Self-cast skills such as Bubble Shield target the player and all others target the
        // current enemy. Stats are snapshotted at this moment.
        Entity target = skill.IsSelfCast ? this : currentEnemyTarget;
        skill.SkillFunction?.Invoke(target, ConvertStatsIntoStatBlock());

        // The cost is paid after the effect lands. ButtonDisableForLackSoap later disables any
        // slot whose cost exceeds the remaining soap.
        currentSoap -= skill.SkillCost;
        BattleManager.Instance.BattleUI.ChangePlayerSoap(CurrentSoap, MaxSoap);

        yield return new WaitForSeconds(TAKE_DAMAGE_DURATION);

        // If the skill killed the enemy, the enemy does not strike back, and the buttons stay
        // locked while Die loads the next scene.
        if (currentEnemyTarget.Health > 0)
        {
            currentEnemyTarget.ChangeAttackAnimationState(true);
            yield return new WaitForSeconds(1f);
            currentEnemyTarget.ChangeAttackAnimationState(false);
            // The enemy hits for its own stage-scaled Attack, routed through its subclass's
            // ExecuteAttack.
            currentEnemyTarget.ExecuteAttack(this, currentEnemyTarget.Attack);

            // Re-enabled only if the player survived this strike; else Die keeps them locked.
            if (Health > 0)
            {
                BattleManager.Instance.BattleUI.ChangeSkillButtonsState(true);
                ButtonDisableForLackSoap();
            }
        }
    }
    /// <summary>
    /// Same turn sequence as Skill1Routine, reading the second sheet slot.
    /// </summary>
    IEnumerator Skill2Routine()
    {
        BubbleSkill skill = bubbleSkills.SkillDictionary[bubbleSheetData.Skill2Id];
        BattleManager.Instance.BattleUI.ChangeSkillButtonsState(false);

        //Instantiate bubble preafab here
        bubbleSkills.InstantiateSkillObject(bubbleSheetData.Skill2Id);
        animator.SetBool("IsAttacking", true);
        swordAnimator.SetBool("IsAttacking", true);

        yield return new WaitForSeconds(skill.AnimationDuration);

        animator.SetBool("IsAttacking", false);
        swordAnimator.SetBool("IsAttacking", false);

        Entity target = skill.IsSelfCast ? this : currentEnemyTarget;
        skill.SkillFunction?.Invoke(target, ConvertStatsIntoStatBlock());

        currentSoap -= skill.SkillCost;
        BattleManager.Instance.BattleUI.ChangePlayerSoap(CurrentSoap, MaxSoap);

        yield return new WaitForSeconds(TAKE_DAMAGE_DURATION);

        if (currentEnemyTarget.Health > 0)
        {
            currentEnemyTarget.ChangeAttackAnimationState(true);
            yield return new WaitForSeconds(1f);
            currentEnemyTarget.ChangeAttackAnimationState(false);
            currentEnemyTarget.ExecuteAttack(this, currentEnemyTarget.Attack);

            if (Health > 0)
            {
                BattleManager.Instance.BattleUI.ChangeSkillButtonsState(true);
                ButtonDisableForLackSoap();
            }
        }
    }
    /// <summary>
    /// Same turn sequence as Skill1Routine, reading the third sheet slot.
    /// </summary>
    IEnumerator Skill3Routine()
    {
        BubbleSkill skill = bubbleSkills.SkillDictionary[bubbleSheetData.Skill3Id];
        BattleManager.Instance.BattleUI.ChangeSkillButtonsState(false);

        //Instantiate bubble preafab here
        bubbleSkills.InstantiateSkillObject(bubbleSheetData.Skill3Id);
        animator.SetBool("IsAttacking", true);
        swordAnimator.SetBool("IsAttacking", true);

        yield return new WaitForSeconds(skill.AnimationDuration);

        animator.SetBool("IsAttacking", false);
        swordAnimator.SetBool("IsAttacking", false);
        Entity target = skill.IsSelfCast ? this : currentEnemyTarget;
        skill.SkillFunction?.Invoke(target, ConvertStatsIntoStatBlock());

        currentSoap -= skill.SkillCost;
        BattleManager.Instance.BattleUI.ChangePlayerSoap(CurrentSoap, MaxSoap);

        yield return new WaitForSeconds(TAKE_DAMAGE_DURATION);

        if (currentEnemyTarget.Health > 0)
        {
            currentEnemyTarget.ChangeAttackAnimationState(true);
            yield return new WaitForSeconds(1f);
            currentEnemyTarget.ChangeAttackAnimationState(false);
            currentEnemyTarget.ExecuteAttack(this, currentEnemyTarget.Attack);

            if (Health > 0)
            {
                BattleManager.Instance.BattleUI.ChangeSkillButtonsState(true);
                ButtonDisableForLackSoap();
            }
        }
    }

    /// <summary>
    /// Buttons are numbered 1 to 3 by sheet slot. A slot is disabled only when its cost exceeds the
    /// current soap, so soap 3 with costs 0, 3 and 6 leaves buttons 1 and 2 on and button 3 off.
    /// </summary>
    public void ButtonDisableForLackSoap()
    {
        if (bubbleSkills.SkillDictionary[bubbleSheetData.Skill1Id].SkillCost > currentSoap)
        {
            BattleManager.Instance.BattleUI.ChangeSkillButtonState(1, false);
        }
        else
        {
            BattleManager.Instance.BattleUI.ChangeSkillButtonState(1, true);
        }

        if (bubbleSkills.SkillDictionary[bubbleSheetData.Skill2Id].SkillCost > currentSoap)
        {
            BattleManager.Instance.BattleUI.ChangeSkillButtonState(2, false);
        }
        else
        {
            BattleManager.Instance.BattleUI.ChangeSkillButtonState(2, true);
        }

        if (bubbleSkills.SkillDictionary[bubbleSheetData.Skill3Id].SkillCost > currentSoap)
        {
            BattleManager.Instance.BattleUI.ChangeSkillButtonState(3, false);
            return;
        }

        BattleManager.Instance.BattleUI.ChangeSkillButtonState(3, true);
    }
    #endregion

    /// <summary>
    /// The bars refresh even when the base call returned early because the player was already dead.
    /// </summary>
    public override void TakeDamage(int value)
    {
        base.TakeDamage(value);
        BattleManager.Instance.BattleUI.ChangePlayerHealth(Health, MaxHealth);
        BattleManager.Instance.BattleUI.ChangePlayerShield(Shield, MaxHealth);
        BattleManager.Instance.BattleUI.ChangeEffectiveHealthText(Health, Shield, MaxHealth);
    }

    /// <summary>
    /// Adds every modifier of every held item to the matching field. Values accumulate, so calling
    /// this twice applies the items twice. Values other than the multiplier are rounded up first.
    /// </summary>
    public void UpdateItemEffectsToStats()
    {
        List<BubblyItem> items = PlayerManager.Instance.Items;

        foreach (BubblyItem item in items)
        {
            foreach (StatModifier stat in item.ModifierList)
            {
                switch (stat.StatType)
                {
                    case StatType.FlatAttack:
                        attackFlatMod += stat.GetValueAsInt();
                        break;
                    case StatType.MultAttack:
                        // The multiplier keeps its fraction: two +0.25 items give 0.5, which
                        // Attack applies to baseAttack.
                        attackMultMod += stat.GetValue();
                        break;
                    case StatType.Health:
                        healthFlatMod += stat.GetValueAsInt();
                        break;
                    case StatType.Shield:
                        shieldFlatMod += stat.GetValueAsInt();
                        break;
                }
            }
        }
    }

    public override void HideShadowOnDeath()
    {
        base.HideShadowOnDeath();
        // The sword is a separate object, so it is hidden along with the shadow on death.
        swordAnimator.gameObject.SetActive(false);
    }
}
