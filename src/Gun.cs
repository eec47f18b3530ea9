/*
 * Spawns a bullet at the gun's position, facing the same way as the PlayerMoveController found in
 * the scene, unless that controller's object is tagged Tank.
 */
using UnityEngine;

public class Gun : MonoBehaviour
{
    PlayerMoveController player;
    [SerializeField] GameObject bullet;
    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<PlayerMoveController>();
    }

    public void Shoot()
    {
        if(player.tag != "Tank")
        {
            Instantiate(bullet, transform.position, FindObjectOfType<PlayerMoveController>().transform.rotation);
        }
    }
}
