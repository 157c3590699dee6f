/*
 * Sets how many cannons stand in each of seven kingdoms from the saved Canon count.
 * IncreaseComplexity raises that count as the game level grows, and ManageCanon applies it by
 * turning on the first Canon cannons of every kingdom array and turning the rest off.
 */
using UnityEngine;

public class GameComplexity : MonoBehaviour {
    public GameObject[] kingdom1Canons;
    public GameObject[] kingdom2Canons;
    public GameObject[] kingdom3Canons;
    public GameObject[] kingdom4Canons;
    public GameObject[] kingdom5Canons;
    public GameObject[] kingdom6Canons;
    public GameObject[] kingdom7Canons;

    // Use this for initialization
    void Start () {
       
    }

    public void ManageCanon() {
		// Below level 2, every cannon in all seven arrays is turned off.
		if(Preferences.Instance.GameLevel>=2)
        {
        // If Canon exceeds kingdom1's length, nothing changes. The loop runs by kingdom1's length
        // and indexes the other six arrays the same way, so each must be at least that long.
        // Example: Canon 2 with four cannons turns on 0 and 1 and turns off 2 and 3.
        if (Preferences.Instance.Canon <= kingdom1Canons.Length) {
            for(int i=0;i< kingdom1Canons.Length; i++)
            {
                if (i < Preferences.Instance.Canon)
                {
                    kingdom1Canons[i].SetActive(true);
                    kingdom2Canons[i].SetActive(true);
                    kingdom3Canons[i].SetActive(true);
                    kingdom4Canons[i].SetActive(true);
                    kingdom5Canons[i].SetActive(true);
                    kingdom6Canons[i].SetActive(true);
                    kingdom7Canons[i].SetActive(true);
                }
                else
                {
                    kingdom1Canons[i].SetActive(false);
                    kingdom2Canons[i].SetActive(false);
                    kingdom3Canons[i].SetActive(false);
                    kingdom4Canons[i].SetActive(false);
                    kingdom5Canons[i].SetActive(false);
                    kingdom6Canons[i].SetActive(false);
                    kingdom7Canons[i].SetActive(false);
                }
            }
            
        }
        }
		else
		{
            foreach (GameObject g in kingdom1Canons)
            {
                g.SetActive(false);
            }
            foreach (GameObject g in kingdom2Canons)
            {
              
                g.SetActive(false);
            }
            foreach (GameObject g in kingdom3Canons)
            {
               
                g.SetActive(false);
            }
            foreach (GameObject g in kingdom4Canons)
            {
               
                g.SetActive(false);
            }
            foreach (GameObject g in kingdom5Canons)
            {
            
                g.SetActive(false);
            }
            foreach (GameObject g in kingdom6Canons)
            {

                g.SetActive(false);
            }
            foreach (GameObject g in kingdom7Canons)
            {
                g.SetActive(false);
            }
        }
    }
	

    public void IncreaseComplexity()
    {
        if (Preferences.Instance.GameLevel == 2)
        {
            Preferences.Instance.Canon += 1;
        }
        // One cannon is added on reaching level 2 and at every multiple of 10, so calls at levels
        // 2, 10 and 20 add three in all.
        if (Preferences.Instance.GameLevel%10 == 0 && Preferences.Instance.GameLevel > 0)
        {
            Preferences.Instance.Canon +=1 ;
        }
        print("Canon amount: " + Preferences.Instance.Canon);
        print("Game Level: " + Preferences.Instance.GameLevel);
    }
}
