/*
 * Fires bullets from the gun transform. Each Fire1 press, while bullets remain, builds a small red
 * sphere at the gun's position and facing and attaches BulletMovement to it. The shooter's Player
 * is credited for any kill, and EnemyShooter reuses CreateBullet.
 */
using UnityEngine;

public class PlayerShooter : MonoBehaviour
{
    public Transform gun;

    public int bullets = 50;

    void Update()
    {
        if (bullets > 0) {
            if (Input.GetButtonDown("Fire1")) {
                CreateBullet();
                // Ammo is spent only on this input path; bullets created through CreateBullet
                // elsewhere leave the count unchanged.
                bullets--;
            }
        }
    }

    protected void CreateBullet()
    {

        GameObject bullet = GameObject.CreatePrimitive(
            PrimitiveType.Sphere
        );

        bullet.transform.localScale = Vector3.one * .25f;
        Renderer renderer = bullet.GetComponent<Renderer>();
        renderer.material.color = Color.red;
        Collider collider = bullet.GetComponent<SphereCollider>();
        collider.enabled = true;

        bullet.transform.position = gun.position;
        bullet.transform.forward = gun.forward;
        bullet.AddComponent(typeof(BulletMovement));
        // The shooter's own Player is passed so that TakeDamage can credit the kill to it.
        bullet.GetComponent<BulletMovement>()
            .player = transform.GetComponent<Player>();


        
    }
}
