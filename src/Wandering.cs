/*
 * Patrols back and forth between two points on the current floor. SetPoints casts rays left and
 * right against the SolidTiles layer, up to 7 units each way, and snaps both points to the nearest
 * configured floor height. Each frame Update, when AllowMovement is set, moves toward the target
 * point, flips the x scale to face it, and switches target on getting within 2 units.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Wandering : MonoBehaviour
{
    [SerializeField]
    private List<float> _floorHeights = new List<float>();
    
    private Vector3[] _points = new Vector3[2];
    private float _closeArea = 2; // area where we recognized like close to points
    private int _targetPointIndex = 0;
    /// <summary>
    /// Default 5, replaced by Monster through Setup.
    /// </summary>
    private float _speed = 5;
    public bool AllowMovement = false;
    
    // Update is called once per frame
    void Update()
    {
        if (!AllowMovement) return;
        MoveTo(_points[_targetPointIndex]);
        
        if (Vector3.Distance(transform.position, _points[_targetPointIndex]) < _closeArea)
        {
            _targetPointIndex = (_targetPointIndex + 1) % 2;
        }
    }

    private void MoveTo(Vector3 point)
    {
        Vector3 direction = _points[_targetPointIndex] - transform.position;
        direction.Normalize();
        // changing scale to rotate
        if (direction.x < 0 && transform.localScale.x > 0 
            || direction.x > 0 && transform.localScale.x < 0 )
        {
            // Negating the x scale mirrors the object; the check only flips when facing disagrees
            // with direction, so it does not flip every frame.
            transform.localScale = new Vector3(-1 * transform.localScale.x, transform.localScale.y, transform.localScale.z);
        }
        transform.position += direction * _speed * Time.deltaTime;
    }

    public void SetPoints(Vector3 origPos)
    {
        _targetPointIndex = 0; //должен быть первой
        (Vector3 leftPoint, Vector3 rightPoint) = FindWanderingPoints(origPos);
        _points[0] = leftPoint;
        _points[1] = rightPoint;
    }

    public void Setup(float speed)
    {
        _speed = speed;
    }
    
    private (Vector3 leftPoint, Vector3 rightPoint) FindWanderingPoints(Vector3 pos)
    {
        float wanderingDistance = 7f;
        LayerMask obstacleLayer = LayerMask.GetMask("SolidTiles");
        RaycastHit2D left = Physics2D.Raycast(pos, Vector2.left, wanderingDistance, obstacleLayer);
        RaycastHit2D right = Physics2D.Raycast(pos, Vector2.right, wanderingDistance, obstacleLayer);
        // A missed ray keeps the full 7 units. Example: pos x 10, a wall 3 units to the left and
        // none to the right gives points at x 7 and x 17.
        float leftDist = left ? left.distance : wanderingDistance;
        float rightDist = right ? right.distance : wanderingDistance;
        
        Vector3 leftPoint = new Vector3(pos.x - leftDist, FindClosest(_floorHeights, pos.y), pos.z);
        Vector3 rightPoint = new Vector3(pos.x + rightDist, FindClosest(_floorHeights, pos.y), pos.z);
        
        
        return (leftPoint, rightPoint);
    }
    
    public static float FindClosest(List<float> numbers, float target)
    {
        // Throws on an empty list, so _floorHeights must be filled in the inspector before
        // SetPoints runs.
        if (numbers == null || numbers.Count == 0)
            throw new ArgumentException("The numbers array must not be null or empty.");

        // Example: heights 0, 4, 8 with target 2 tie between 0 and 4 and return 0; target 3
        // returns 4.
        float closest = numbers[0];
        float minDifference = Math.Abs(target - closest);

        foreach (float number in numbers)
        {
            float currentDifference = Math.Abs(target - number);

            if (currentDifference < minDifference)
            {
                minDifference = currentDifference;
                closest = number;
            }
            else if (currentDifference == minDifference && number < closest)
            {
                // If there are two numbers with the same difference, take the smaller number.
                closest = number;
            }
        }

        return closest;
    }
    
    private void OnDrawGizmosSelected()
    {
        // Setting up the color for the point
        Gizmos.color = Color.green;
        
        // Drawing a point at the left wandering point
        Gizmos.DrawSphere(_points[0], 0.2f);
        
        // Setting up the color for the point
        Gizmos.color = Color.red;
        
        // Drawing a point at the right wandering point
        Gizmos.DrawSphere(_points[1], 0.2f);
    }

}
