/*
 * Runs one egg-token pack button whose progress is saved under keys built from its GameObject
 * name: the name alone for its state, name+1 for uses left and name+2 for tokens earned, so a pack
 * named Pack uses Pack, Pack1 and Pack2. Start restores these and picks which child shows. A click
 * hands off to StartScreens.Attack, and each later Operate call spends one use; the last use
 * closes this pack and opens nextPack.
 */
using UnityEngine;
using UnityEngine.UI;
using BayatGames.SaveGameFree;
using BayatGames.SaveGameFree.Examples;

namespace BayatGames.SaveGameFree.Examples
{
	public class GetEggTokkens : MonoBehaviour {
		public GameManager GM;
		public Text txtChangeValue;
		public Text txtTokkenAmount;
		public GameObject parentWindwo;
		public int changeVlueLimit=4;
		public int changeValue;
		public int checkValue;
		private Button button;
		private string packName;
		private int tookenAmount;
		public GameObject nextPack;
		public bool doforthis;
		// Use this for initialization
		void Start () {
			button=this.gameObject.GetComponent<Button>();
			packName=this.gameObject.name;
			checkValue=SaveGame.Load<int>(this.name,checkValue);
			changeValue=SaveGame.Load<int>(this.name+1,changeValue);
			tookenAmount=SaveGame.Load<int>(this.name+2,tookenAmount);
			print("Name of pakg: "+this.name+"Check value: "+checkValue);
			txtTokkenAmount.text=tookenAmount.ToString();
			txtChangeValue.text=changeValue.ToString();
			// State 1 is an open pack with a live button and 2 is a used-up pack. Any other value,
			// including a never-saved 0, shows the third child with the button off, so the object
			// needs at least three children.
			if(checkValue==1){
				this.gameObject.transform.GetChild(0).gameObject.SetActive(true);
				this.gameObject.transform.GetChild(1).gameObject.SetActive(false);
				this.gameObject.transform.GetChild(2).gameObject.SetActive(false);
				button.enabled=true;
			}else if(checkValue==2){
				this.gameObject.transform.GetChild(0).gameObject.SetActive(false);
				this.gameObject.transform.GetChild(1).gameObject.SetActive(true);
				this.gameObject.transform.GetChild(2).gameObject.SetActive(false);
				button.enabled=false;
			}else{
				this.gameObject.transform.GetChild(0).gameObject.SetActive(false);
				this.gameObject.transform.GetChild(1).gameObject.SetActive(false);
				this.gameObject.transform.GetChild(2).gameObject.SetActive(true);
				button.enabled=false;
			}


		}

		public void OnClickThisButton(){
			// Uses left must be within 1..changeVlueLimit. doforthis is not cleared in this class,
			// so after one click every Operate call spends a use.
			if(changeValue<=changeVlueLimit && changeValue>0){
				GM.token=true;
				GM.tokenAmount=5;
				doforthis=true;
				parentWindwo.SetActive(false);
				FindObjectOfType<StartScreens>().Attack();

			}
		}

		public void Operate(){
			if(doforthis){
				changeValue=changeValue-1;
				print("Change value: "+changeValue);
				if (changeValue<=changeVlueLimit && changeValue>=1)
				{
					SaveGame.Save(this.name+1,changeValue);
					txtChangeValue.text=changeValue.ToString();
					tookenAmount=tookenAmount+5;
					SaveGame.Save(this.name+2,tookenAmount);
					txtTokkenAmount.text=tookenAmount.ToString();
				}else if(changeValue==0){
					checkValue=2;
					SaveGame.Save(this.name,checkValue);
					if(nextPack)
					{
						// Only the next pack's fields and saved values change here; its children
						// and button follow them when its Start runs.
						nextPack.GetComponent<GetEggTokkens>().checkValue=1;
						SaveGame.Save(nextPack.name,nextPack.GetComponent<GetEggTokkens>().checkValue);
						nextPack.GetComponent<GetEggTokkens>().changeValue=nextPack.GetComponent<GetEggTokkens>().changeVlueLimit;
						SaveGame.Save(nextPack.name+1,nextPack.GetComponent<GetEggTokkens>().changeValue);
					}
				}
			}else
			print("Not in number:");
		}
	}
}
