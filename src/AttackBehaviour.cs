/*
 * Moves a spawned skill token sideways at a set speed each frame, unless it is marked stationary,
 * and destroys it once its lifetime has counted down to zero.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class AttackBehaviour : MonoBehaviour
{
    [SerializeField]
    private Rigidbody2D rb;

    private float velocity;
    private float duration;
    private float lifeTime;

    private void Update()
    {
        if (!isStationary)
        {
            rb.velocity = new Vector2(velocity, 0);
        }

        if (lifeTime <= 0f)
        {
            Destroy(this.gameObject);
            return;
        }

        lifeTime -= Time.deltaTime;

    }

    [SerializeField]
    private bool isStationary;

    /// <summary>
    /// Called right after instantiation, and lifeTime starts equal to duration: with 0.33 the
    /// object is destroyed about 0.33 seconds later.
    /// </summary>
    public void SetVelocityAndDuration(float velocity, float duration)
    {
        this.velocity = velocity;
        this.duration = duration;
        this.lifeTime = duration;
    }
}
