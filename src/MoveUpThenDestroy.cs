/*
 * Floats its object straight up at 100 units per second, then destroys it once a second of frame
 * time has passed.
 */
using UnityEngine;

public class MoveUpThenDestroy : MonoBehaviour
{
    private float timeAlive;
    private float maxTimeAlive = 1;
    private float speed = 100;

    // Update is called once per frame
    void Update()
    {
        if (timeAlive >= maxTimeAlive)
            Destroy(this.gameObject);
        else {
            transform.position += Vector3.up * speed * Time.deltaTime;
            timeAlive += Time.deltaTime;
        }
    }
}
