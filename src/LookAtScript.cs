using UnityEngine;

/// <summary>
/// Faces target every frame, so it follows a target that moves.
/// </summary>
public class LookAtScript : MonoBehaviour {
    public Transform target;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        this.gameObject.transform.LookAt(target);
    }
}
