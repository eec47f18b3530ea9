/*
 * Moves a bullet each frame, toward a target point or straight ahead. It is destroyed after a set
 * lifetime or on any trigger contact, and it kills an enemy it hits.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    float _aliveTime;
    [SerializeField] float _speed = 5f;
    Vector3 _targetPos = Vector3.zero;
    [SerializeField] float _maxAliveTime = 5f;

    // Update is called once per frame
    void Update()
    {
        // A zero vector means no target point is set, so the bullet flies along its own forward
        // axis.
        if(_targetPos != Vector3.zero)
        {
            transform.position = Vector3.MoveTowards(transform.position, _targetPos, _speed * Time.deltaTime);
        }else
        {
            transform.Translate(Vector3.forward * _speed * Time.deltaTime);
        }
        _aliveTime += Time.deltaTime;
        if(_aliveTime > _maxAliveTime)
        {
            Destroy(gameObject);
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Enemy")
        {
            other.GetComponent<PathFindingEnemy>().Die();
        }
        // The bullet is destroyed on contact with any trigger, enemy or not.
        Destroy(gameObject);
    }
}
