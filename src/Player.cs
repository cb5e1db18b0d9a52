/*
 * Tracks a combatant's health and handles death and respawn. Falling below safeDepth, or losing
 * all health through TakeDamage, calls Die. Die deactivates the object and at once respawns it 50
 * units up at a random x and z with full health. A kill adds Score.Get of the victim to the
 * shooter's score text.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public float health = 100f;
    public float maximumHealth = 100f;
    public float safeDepth = -25f;

    public Transform scoreGUI;

    void Start()
    {
        health = maximumHealth;
    }

    void Update()
    {
        if (IsFalling())
        {
            Die();
        }
    }

    protected void Die()
    {
        health = 0f;
        gameObject.SetActive(false);
        Respawn();
    } 

    protected void Respawn()
    {
        // The int overload of Random.Range gives whole numbers from -50 to 49.
        float randomX = Random.Range(-50, 50);
        float fixedY = 50f;
        float randomZ = Random.Range(-50, 50);
        transform.position = new Vector3(
            randomX, fixedY, randomZ
        );
        health = maximumHealth;
        gameObject.SetActive(true);
    }

    protected bool IsFalling()
    {
        return gameObject.transform.position.y < safeDepth;
    }

    public virtual void UpdateGUI(int score)
    {
        TextMesh txt = scoreGUI.GetComponent<TextMesh>();
        int oldScore;
        // Text that does not parse as a whole number counts as 0.
        if (!int.TryParse(txt.text, out oldScore))
        {
            oldScore = 0;
        }

        txt.text = (oldScore + score) + "";
    }

    public void TakeDamage(float damage, Player player)
    {
        health -= damage;
        if (health <= 0)
        {
            // Die has already refilled health before the score is credited. For example, killing
            // an Enemy adds 1 to the shooter's label.
            Die();
            player.UpdateGUI(
                Score.Get(this)
            );
        }
    }
}
