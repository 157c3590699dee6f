/*
 * Settable touch flag; Player handles fire input only while true.
 */
using UnityEngine;

public class PreventRayUI : MonoBehaviour {

    public bool  touch{get; set;}
}
