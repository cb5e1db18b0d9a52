/*
 * At scene start, scatters terrains randomly sized, coloured and tilted cubes over the map
 * object's footprint, then spawns enemies copies of the enemy prefab. Each cube is put on the
 * Ground layer, so a groundMask that includes that layer lets movement code stand on it.
 */
using UnityEngine;

public class MapGenerator : MonoBehaviour
{
    public GameObject map;
    public GameObject enemy;
    public int terrains = 10;
    public int enemies = 10;

    void Start()
    {
        for (int i = 0; i < terrains; i++) {
            CreateBox();
        }
        for (int i = 0; i < enemies; i++) {
            CreateEnemy();
        }
    }

    void CreateBox()
    {
        // The cube's edge length lies between 0 and 25.
        float          scale      = Random.value * 25;
        // The smaller of the map's x and z scales bounds the spread, so cubes land in a square
        // centred on the map. For example, scales 100 by 60 give distance 30, so x and z fall
        // within ±30 of the map's position.
        float          availableScale = map.transform.localScale.x > map.transform.localScale.z ? map.transform.localScale.z : map.transform.localScale.x;
        float          distance = availableScale / 2;
        float          x          = Random.Range(map.transform.position.x-distance, map.transform.position.x+distance);
        // The int overload of Random.Range excludes its upper bound, so the height is 0 or 1.
        float          y          = Random.Range(0, 2);
        float          z          = Random.Range(map.transform.position.z-distance, map.transform.position.z+distance);
        GameObject     block      = GameObject.CreatePrimitive(PrimitiveType.Cube);
        Renderer       renderer   = block.GetComponent<Renderer>();
        Collider       collider   = block.GetComponent<BoxCollider>();

        block.transform.position    = new Vector3(x, y, z);
        block.transform.localScale  = new Vector3(scale, scale, scale);
        renderer.material.color     = Random.ColorHSV();
        block.layer                 = LayerMask.NameToLayer("Ground");

        // The int overload is used again, so each Euler angle is a whole number of degrees from
        // -45 to 44.
        x                           = Random.Range(-45, 45);
        y                           = Random.Range(-45, 45);
        z                           = Random.Range(-45, 45);

        block.transform.rotation    = Quaternion.Euler(x, y, z);
        collider.enabled            = true;
        block.name = "Terrain";
    }

    void CreateEnemy()
    {
        // No position is passed, so each copy appears where the prefab's own transform puts it.
        GameObject bot = Instantiate(enemy);
        bot.name = "Enemy";
    }
}
