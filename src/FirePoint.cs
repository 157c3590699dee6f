using UnityEngine;

/// <summary>
/// Keeps this transform pointed at the CanonTarget object, checking once per second.
/// </summary>
public class FirePoint : MonoBehaviour
{
    Transform target;

    // Use this for initialization
    void Start()
    {
        InvokeRepeating("FindNow", 0, 1);
    }

    void FindNow()
    {
        // Checks for Player but reads CanonTarget, which throws if CanonTarget is missing.
        if (GameObject.FindGameObjectWithTag("Player"))
            target = GameObject.FindGameObjectWithTag("CanonTarget").transform;
    }
    // Update is called once per frame
    void Update()
    {
        gameObject.transform.LookAt(target);
    }
}
