/*
 * Zombie behaviour: each frame it steers a NavMeshAgent toward whatever the follow camera targets,
 * so it chases the player or the tank. It plays an attack or walk clip depending on distance. Die
 * marks it dead, credits a kill and the ultimate bonus to GameController, and destroys it after
 * one second. Touching the tank also kills it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class PathFindingEnemy : MonoBehaviour
{
    [HideInInspector]
    public float dist;
    public float deathDistance = 0.5f;
    public float distanceAway;
    public Transform thisObject;
    public Transform target;
    NavMeshAgent navComponent;
    Animation _anim;
    PlayerController _pc;
    FollowCamera followCamera;
    GameController gameController;
    public bool isDead;
    public float bonus;
    // Start is called before the first frame update
    void Start()
    {
        followCamera = FindObjectOfType<FollowCamera>();
        navComponent = gameObject.GetComponent<NavMeshAgent>();
        _anim = GetComponent<Animation>();
        gameController = FindObjectOfType<GameController>();
        thisObject = gameObject.transform;
    }
    // Update is called once per frame
    void Update()
    {
        target = followCamera.target;
        // Without a target the zombie uses its own transform, so dist becomes zero.
        if (target)
        {
            this.navComponent.SetDestination(target.position); //Path
        }else if(target == null)
        {  
            target = gameObject.GetComponent<Transform>();
        }else
        {
            target = GameObject.FindGameObjectWithTag("Player").transform;
        }
        dist = Vector3.Distance(target.position, transform.position);
        if (!isDead)
        {
            if (dist <= deathDistance)
            {
                // Clip names must match clips on the legacy Animation component.
                _anim.Play("Attack_11");
            }
            else
            {
                _anim.Play("Walk_1");
            }
        }else
        {
            // Zero speed halts the agent while the death clip plays during the one-second delay
            // before destruction.
            navComponent.speed = 0;
            _anim.Play("Dead_2_Falling_Back");
        }
    }
    internal void Attack()
    {
        if(target.tag != "Tank")
        {
            // Int Random.Range excludes its max, so each hit takes 5 to 9 HP, and reaching zero
            // clamps HP and ends the game.
            gameController.HP -= UnityEngine.Random.Range(5, 10);
            Debug.Log(gameController.HP);
            gameController.UpdateHP();
            if (gameController.HP <= 0)
            {
                gameController.HP = 0;
                gameController.UpdateHP();
                gameController.GameOver();
            }
        }
        
    }
    public void Die()
    {
        StartCoroutine(ZombieDeath());
    }
    IEnumerator ZombieDeath()
    {
        isDead = true;
        // Disabling the collider stops further trigger contacts while the death plays out.
        GetComponent<BoxCollider>().enabled = false;
        gameController.UpdateKills(1);
        gameController.UpdateUlti(bonus);
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }
    void OnTriggerEnter(Collider other)
    {
       if(other.tag == "Tank")
        {
            Die();
        }
    }
}
