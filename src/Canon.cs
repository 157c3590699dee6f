/*
 * A turret that keeps facing the object tagged Player and spawns `fireBall` projectiles at
 * `firePos`. `FindNow` looks up the target every second and `Update` turns toward it. `Fire`
 * starts after `startFireIn` seconds and repeats every `fireTimeRepeat` seconds. Each shot carries
 * `destroyPower` as its damage multiplier and is destroyed after 3 seconds.
 */
using MalbersAnimations;
using UnityEngine;

public class Canon : MonoBehaviour
{
    public GameObject fireBall;

    public Transform firePos;

    public Transform target;

    GameObject bullet;

    public int startFireIn = 5;

    public int fireTimeRepeat = 2;

    public int destroyPower = 5;

    public float reachTime = 5.0f;

    bool started;

    // Use this for initialization
    void Start()
    {
        InvokeRepeating("Fire", startFireIn, fireTimeRepeat);
        InvokeRepeating("FindNow", 0,1);
        started = true;
    }
    private void OnDisable()
    {
        CancelInvoke("Fire");
        CancelInvoke("FindNow");
    }
    /// <summary>
    /// OnEnable cancels the repeats too. Start only runs once, so after a disable/enable OnEnable
    /// starts the firing and retargeting again.
    /// </summary>
    private void OnEnable()
    {
        CancelInvoke("Fire");
        CancelInvoke("FindNow");
        // On the first enable, `OnEnable` runs before `Start`. The flag is still false then, which
        // keeps the repeats from being scheduled twice.
        if (started) Start();
    }

    void FindNow()
    {
        if(GameObject.FindGameObjectWithTag("Player"))
        target = GameObject.FindGameObjectWithTag("Player").transform;
    }
    // Update is called once per frame
    void Update()
    {
        if (target)
        {
            gameObject.transform.LookAt(target);
        }
    }

    void Fire()
    {
        if (target)
        {
            // Only `Fire` is cancelled when the game is over, so `FindNow` and the turning keep
            // going.
            if (FindObjectOfType<GameManager>().isOver)
            {
                CancelInvoke("Fire");
                return;
            }
            GameObject fireObject = Instantiate(fireBall, firePos.transform.position, new Quaternion(firePos.localEulerAngles.x, firePos.localEulerAngles.y, firePos.localEulerAngles.z,0));
            fireObject.GetComponent<MakeDamage>().damageMultiplier = destroyPower;
            // The spawn rotation is replaced here by `firePos`'s world rotation, and that rotation
            // sets the direction the shot faces.
            fireObject.transform.rotation = firePos.transform.rotation;
            Destroy(fireObject, 3);
        }
    }


}
