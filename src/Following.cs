/*
 * Walks this object horizontally toward the target given to Follow, at the speed given to Setup,
 * while AllowMovement is true. It stops within 2 units of the target and flips its X scale to face
 * the direction of travel.
 */
using UnityEngine;

public class Following : MonoBehaviour
{
    private GameObject _target;
    private float _speed = 5f;
    private float _closeArea = 2f;
    public bool AllowMovement;

    void Update()
    {
        if (_target == null || !AllowMovement)
            return;

        if (Vector3.Distance(_target.transform.position, transform.position) > _closeArea)
        {
            Vector3 directionVector = _target.transform.position - transform.position;
            // Zeroing Y before normalising keeps movement horizontal. The distance test above
            // still uses the full 3D gap, so a target far above can keep this moving.
            directionVector.y = 0;
            directionVector.Normalize();

            // Flipping happens only when the facing sign disagrees with the direction, so the
            // scale is not toggled every frame.
            if ((directionVector.x < 0 && transform.localScale.x > 0) || (directionVector.x > 0 && transform.localScale.x < 0))
            {
                transform.localScale = new Vector3(-1 * transform.localScale.x, transform.localScale.y, transform.localScale.z);
            }

            transform.position += directionVector * _speed * Time.deltaTime;
        }
    }

    public void Follow(GameObject target)
    {
        _target = target;
    }

    public void Setup(float speed)
    {
        _speed = speed;
    }

}
