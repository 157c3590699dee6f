using UnityEngine;

/// <summary>
/// Turns its object around its y axis every frame, so a meat or wood piece spins until it is
/// collected.
/// </summary>
public class Rotate : MonoBehaviour
{
    public float speed = 90f;

    // Update is called once per frame
    void Update()
    {
        transform.rotation = transform.rotation * Quaternion.Euler(0, speed * Time.deltaTime, 0);
    }
}
