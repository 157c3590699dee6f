using UnityEngine;

public class MoveOfset : MonoBehaviour {
    public Renderer rend;
    public float scrollSpeed = 0.5f;
  // Use this for initialization
  void Start () {
        rend = GetComponent<Renderer>();
    }
	
	// Update is called once per frame
	void Update () {
        // The offset grows with time, 0.5 per second by default. Each whole unit scrolls one
        // texture width.
        float offset = Time.time * scrollSpeed;
        rend.material.SetTextureOffset("_MainTex", new Vector2(offset, 0));
    }
}
