/*
 * Loads a saved level and progress fraction for this object on start, hides the shield from level
 * 4 up, sets the panel fill and shows the level text.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace BayatGames.SaveGameFree.Examples
{
	public class DragonLevels : MonoBehaviour
	{
		public GameObject shield;
		public Image panelFillImage;
	    public Text txtLevle;
		float progressValue;
		string playerName;
		int level = 1;



		private void Start ()
		{ 
			playerName = gameObject.name;
			// Saved data is keyed by the GameObject name, so objects with the same name share it;
			// the initial value of 1 is the fallback.
			level = SaveGame.Load<int> (playerName, level);
			if (level >= 4 && shield)
			{ 
				shield.SetActive (false);
			}
			progressValue = SaveGame.Load<float> (playerName + "p", progressValue);
			// A zero duration sets the fill at once.
			panelFillImage.DOFillAmount (progressValue, 0f);
		    txtLevle.text = "Level"+level;
		}   
	}
}
