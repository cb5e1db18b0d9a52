/*
 * Moves a spawned bullet along its forward axis each frame and destroys it once the distance it
 * has covered reaches scope. A forward raycast damages the first Player hit if that Player's
 * origin is within range, credits the shooter and destroys the bullet.
 */
using UnityEngine;

public class BulletMovement : MonoBehaviour
{
    public float speed = 50f;
    public float damage = 25f;
    public float scope = 50f;
    public float range = 2.5f;
    public Player player;

    public float distance;

    void Update()
    {
        transform.position += transform.forward * speed * Time.deltaTime;
        // transform.forward is a unit vector, so this adds the same speed * deltaTime step as the
        // move above. For example, at speed 50 and 0.02 s per frame each step is 1 unit, so the
        // bullet reaches a scope of 50 after 50 frames.
        distance = distance + (transform.forward.magnitude * speed * Time.deltaTime);
        if (distance >= scope) {
            Destroy(gameObject);
        }

        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit, scope)) {
            Player enemy = hit.transform.GetComponent<Player>();
            if (enemy != null) {
                float  enemyDistance = (enemy.transform.position - transform.position).magnitude;
                if (enemyDistance <= range) {
                    enemy.TakeDamage(damage, this.player);
                    Destroy(gameObject);
                }
            }
        }
    }
}
