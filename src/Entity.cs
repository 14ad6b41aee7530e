/*
 * Shared combat base for the player and enemies. StatBlock carries an attack, health and shield
 * snapshot that is passed to skill callbacks. Entity holds the stats and routes damage through
 * shield before health. On a lethal hit it hides the shadow and starts a death coroutine that
 * loads the next scene. Healing and shield grants are clamped to max health and refresh the
 * player's bars in BattleUI.
 */
using System.Collections;
using UnityEngine;

public struct StatBlock
{
    public int Attack;
    public int Health;
    public int Shield;

    public StatBlock(int attackValue, int healthValue, int shieldValue)
    {
        Attack = attackValue;
        Health = healthValue;
        Shield = shieldValue;
    }
}

public class Entity : MonoBehaviour
{
    const float DEATH_TIME_BEFORE_SCENE_CHANGE = 2f;
    protected const float TAKE_DAMAGE_DURATION = 1f;

    [SerializeField] protected Animator animator;
    [SerializeField] private GameObject shadow;

    [Header("Entity Stats")]
    [SerializeField] protected int baseAttack;
    [SerializeField] protected int attackFlatMod;
    [SerializeField] protected float attackMultMod;
    protected int currentHealth;
    [SerializeField] protected int baseMaxHealth;
    [SerializeField] protected int healthFlatMod;
    protected int maxHealth;
    [SerializeField] protected int currentShield;
    [SerializeField] protected int shieldFlatMod;

    //Getters and Setters
    public int Attack
    {
        get
        {
            // Rounded up: base 10, flat 2 and multiplier 0.25 give 14.5, so 15. The setter changes
            // only the base.
            return Mathf.CeilToInt(
                baseAttack
                + attackFlatMod
                + baseAttack * attackMultMod);
        }
        set { baseAttack = value; }
    }

    public int Health { get { return currentHealth; } set { currentHealth = value; } }

    public int MaxHealth { get { return maxHealth; } set { maxHealth = value; } }

    public int Shield { get { return currentShield; } }

    protected void Start()
    {
        maxHealth = baseMaxHealth + healthFlatMod;
        // The starting shield comes from shieldFlatMod but never exceeds max health.
        currentShield = Mathf.Min(shieldFlatMod, maxHealth);
        currentHealth = maxHealth;
    }

    protected void Update()
    {

    }

    protected StatBlock ConvertStatsIntoStatBlock()
    {
        // Copies the current values, so later stat changes do not affect a skill that is already
        // using the block.
        StatBlock currentStateStats = new StatBlock(Attack, Health, Shield);

        return currentStateStats;
    }

    public virtual void TakeDamage(int value)
    {
        // A dead entity takes no more hits, so Die runs once.
        if (currentHealth <= 0)
        {
            return;
        }

        // A hit no larger than the shield is fully absorbed: shield 5 and hit 5 leaves shield 0
        // and health untouched.
        if (value <= currentShield)
        {
            currentShield -= value;
            return;
        }

        // The overflow goes to health: shield 5 and hit 8 leaves shield 0 and removes 3 health.
        value -= currentShield;
        currentShield = 0;
        currentHealth -= value;
        currentHealth = Mathf.Max(currentHealth, 0);
        print($"{gameObject.name} Health:{Health}/{MaxHealth}");

        // Health is clamped at 0 above, so this branch runs once per lethal hit.
        if (currentHealth <= 0)
        {
            HideShadowOnDeath();
            StartCoroutine(Die());
            return;
        }

        animator.SetTrigger("IsDamaged");
    }

    IEnumerator Die()
    {
        // The buttons are locked at once, so no skill can start while the death animation plays.
        BattleManager.Instance.BattleUI.ChangeSkillButtonsState(false);
        animator.SetTrigger("HasDied");
        print(gameObject.name + " Died!");

        yield return new WaitForSeconds(DEATH_TIME_BEFORE_SCENE_CHANGE);

        // The enemy check comes first. A defeated enemy leads to item selection, and the player's
        // death leads to the death scene.
        if (BattleManager.Instance.Enemy == this)
        {
            GameManager.Instance.LevelLoader.LoadScene(GameManager.ITEM_SELECTION_SCENE, GameState.Item);
            yield break;
        }

        if (PlayerManager.Instance.Player == this)
        {
            GameManager.Instance.LevelLoader.LoadScene(GameManager.DEATH_SCENE, GameState.Death);
        }
    }

    public virtual void HealDamage(int value)
    {
        currentHealth += value;
        if (currentHealth > maxHealth) { currentHealth = maxHealth; }

        BattleManager.Instance.BattleUI.ChangePlayerHealth(Health, MaxHealth);
        BattleManager.Instance.BattleUI.ChangeEffectiveHealthText(Health, Shield, MaxHealth);
    }

    public virtual void GrantShield(int value)
    {
        currentShield += value;
        // The shield is capped at max health: with max 100, shield 90 plus 25 gives 100.
        if (currentShield > maxHealth) { currentShield = maxHealth; }

        BattleManager.Instance.BattleUI.ChangePlayerShield(Shield, MaxHealth);
        BattleManager.Instance.BattleUI.ChangeEffectiveHealthText(Health, Shield, MaxHealth);
    }

    public void ChangeAttackAnimationState(bool state)
    {
        animator.SetBool("IsAttacking", state);
        print(string.Format("IsAttack was set to: {0}", state));
    }

    public virtual void HideShadowOnDeath()
    {
        shadow.SetActive(false);
    }
}
