/*
 * Keeps this object turned toward the object tagged CanonTarget. It is looked up each second while
 * a Player-tagged object exists. Every 5 seconds after the first 5, the particle system plays if a
 * target is set.
 */
using MalbersAnimations;
using UnityEngine;

public class CanonFireBreath : MonoBehaviour
{

    public ParticleSystem particle;

    Transform target;

    // Use this for initialization
    void Start()
    {
        InvokeRepeating("FindNow", 0, 1);
        InvokeRepeating("FireBreathTypeOne", 5.0f, 5.0f);
    }
    private void OnDisable()
    {
        CancelInvoke("FindNow");
        CancelInvoke("FireBreathTypeOne");

    }

    void FindNow()
    {
        if (GameObject.FindGameObjectWithTag("Player"))
            target = GameObject.FindGameObjectWithTag("CanonTarget").transform;
    }
    // Update is called once per frame
    void Update()
    {
        gameObject.transform.LookAt(target);
    }

    void FireBreathTypeOne()
    {
        if (target)
        {
            particle.Play();
        }
    }

}
