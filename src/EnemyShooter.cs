/*
 * Keeps the bot facing target. On a random 2.5% of frames it fires the inherited CreateBullet, but
 * only when a ray from the gun first hits an object carrying a Player, and it spends no ammo.
 */
using UnityEngine;

public class EnemyShooter : PlayerShooter
{
    public Transform target;

    void Update()
    {
        transform.LookAt(target);
        if (Random.value < .025f) {
            RaycastHit hit;

            if (Physics.Raycast(
                gun.position,
                gun.forward,
                out hit
            )) {
                if (
                    hit.transform.GetComponent<Player>()
                     != null
                ) {
                    CreateBullet();
                }
            }
        }
    }
}
