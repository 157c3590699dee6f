/*
 * Copies the food count from the Preferences singleton into the Text component on this object
 * whenever it starts, is enabled or is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class FoodText : MonoBehaviour
{
    Text txt;
    // Start is called before the first frame update
    void Start()
    {
        txt = gameObject.GetComponent<Text>();
        txt.text = Preferences.Instance.Food.ToString();
    }

    private void OnEnable()
    {
        txt = gameObject.GetComponent<Text>();
        txt.text = Preferences.Instance.Food.ToString();
    }
    private void OnDisable()
    {
        // The Text reference is fetched again before each write.
        txt = gameObject.GetComponent<Text>();
        txt.text = Preferences.Instance.Food.ToString();
    }
}
