/*
 * Swings `myCam` between `points[1]` and `points[0]`, so at least two points are needed. Every 21
 * seconds `ChangeImmediatly` swaps the two ends and resets `t`, starting from 1 toward 0. `Update`
 * lerps position and rotation by `t`, which grows by `deltaTime/20`. The move takes 20 s, leaving
 * the camera about one second at rest at each end.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{

    public Transform[] points;

    private Transform startTransferm;
    private Transform endTransnform;
    public GameObject myCam;

    private bool farward;
    private bool move;
    private int count;

    public float turnSpeed = 1.0f;
    float t;

    // Use this for initialization
    void Start()
    {
        InvokeRepeating("ChangeImmediatly",0,21.0f);
    }

    // Update is called once per frame
    void Update()
    {
        if (move)
        {
            t += Time.deltaTime / 20.0f;

            myCam.transform.position = Vector3.Lerp(startTransferm.position, endTransnform.position, t);
            myCam.transform.rotation = Quaternion.Lerp(startTransferm.rotation, endTransnform.rotation, t);
        }
    }

    void ChangeImmediatly()
    {
        move = true;
        if (!farward)
        {
            startTransferm = points[1].transform;
            endTransnform = points[0].transform;
            farward = true;
        }
        else
        {
            startTransferm = points[0].transform;
            endTransnform = points[1].transform;
            farward = false;
        }
        t = 0;



    }
}
