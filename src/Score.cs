/*
 * Maps a victim's tag to the points its killer earns: -2 for Player, 1 for Enemy, 100 for Boss and
 * 0 for any other tag.
 */
using UnityEngine;

public class Score
{
    public static int Get(Player player)
    {
        if (player.gameObject.tag == "Player") {
            return -2;
        } else if (player.gameObject.tag == "Enemy") {
            return 1;
        } else if (player.gameObject.tag == "Boss") {
            return 100;
        } else {
            return 0;
        }
    }
}
