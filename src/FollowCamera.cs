/*
 * Places this camera each frame at an offset from a target, in the target's local space or in
 * world space, and either faces the target or copies its rotation. GameController retargets it and
 * animates the offset height through ChangeY.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FollowCamera : MonoBehaviour
{
    public Transform target;
    public Vector3 offsetPosition;
    [SerializeField] Space offsetPositionSpace = Space.Self;
    public bool lookAt = true;
    GameController gameController;
    PathFindingEnemy enemy;
    // Start is called before the first frame update
    void Start()
    {
        gameController = FindObjectOfType<GameController>();
    }
    // Update is called once per frame
    void Update()
    {
        Refresh();
    }
    public void Refresh()
    {
        if (target == null)
        {
            Debug.LogWarning("Missing target ref !", this);
            return;
        }

        // compute position
        if (offsetPositionSpace == Space.Self)
        {
            // TransformPoint applies the target's rotation, so an offset of (0, 21, -30) stays
            // behind and above the target as it turns.
            transform.position = target.TransformPoint(offsetPosition);
        }
        else
        {
            transform.position = target.position + offsetPosition;
        }

        // compute rotation
        if (lookAt)
        {
            transform.LookAt(target);
        }
        else
        {
            transform.rotation = target.rotation;
        }

    }

    /// <summary>
    /// Coroutine that lerps offsetPosition.y from v_start to v_end over duration seconds, one step
    /// per frame. It then sets v_end exactly, because the last lerp step stops short of it.
    /// </summary>
    public IEnumerator ChangeY(float v_start, float v_end, float duration) {
        float elapsed = 0.0f;
        while (elapsed < duration) {
            offsetPosition.y = Mathf.Lerp(v_start, v_end, (elapsed / duration));
            elapsed += Time.deltaTime;
            yield return null;
        }
        offsetPosition.y = v_end;
    }
}
