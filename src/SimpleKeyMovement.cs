/*
 * Moves the object at 9 units per second by keyboard, with A taking priority over D and D over W
 * when several are held; there is no downward key.
 */
using UnityEngine;

public class SimpleKeyMovement : MonoBehaviour
{
    private float _speed = 9;
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.A))
        {
            transform.position += Vector3.left * _speed * Time.deltaTime;
        } else if (Input.GetKey(KeyCode.D))
        {
            transform.position += Vector3.right * _speed * Time.deltaTime;
        } else if (Input.GetKey(KeyCode.W))
        {
            transform.position += Vector3.up * _speed * Time.deltaTime;
        }
    }
}
