using UnityEngine;
using UnityEngine.UI;

public class HealthDisplay : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Finds the nearest Player among the parents every frame; the Text must be on this same
        // object.
        Player player = transform.GetComponentInParent<Player>();
        gameObject.GetComponent<Text>().text = player.health + "";
    }
}
