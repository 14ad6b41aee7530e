/*
 * Base enemy that, on Start, scales its health and attack multiplier by the current stage and
 * keeps the enemy health bar in sync. Subclasses decide how an attack lands.
 */
using UnityEngine;

public abstract class EnemyController : Entity
{
    [SerializeField]
    private float attackScalingPerStage;

    private void Start()
    {
        // Stage 1 adds nothing; base 50 with flat 10 at stage 3 gives 70.
        maxHealth = baseMaxHealth + healthFlatMod * (GameManager.Instance.CurrentStage - 1);
        currentHealth = maxHealth;
        attackMultMod = attackScalingPerStage * (GameManager.Instance.CurrentStage - 1);
        BattleManager.Instance.BattleUI.ChangeEnemyHealth(Health, MaxHealth);
    }

    private void Update()
    {
        base.Update();
    }

    public override void TakeDamage(int value)
    {
        base.TakeDamage(value);

        if (BattleManager.Instance.Enemy == this)
        {
            BattleManager.Instance.BattleUI.ChangeEnemyHealth(Health, MaxHealth);
        }
    }

    public abstract void ExecuteAttack(PlayerController player, int value);
}
