/*
 * An enemy whose attack deals the given value as damage to the player.
 */
using UnityEngine;

public class GreenYokai : EnemyController
{
    public override void ExecuteAttack(PlayerController player, int value)
    {
        player.TakeDamage(value);
    }
}
