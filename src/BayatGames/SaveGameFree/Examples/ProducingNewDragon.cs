/*
 * Plays a timed hatching sequence through chained Invoke calls. TimeCounter ticks each second from
 * Start, and its 20th tick, 19 s in, enables the DragonEgg. The owned player appears 2 s later and
 * the screen blinks 3 s after that. Another 1.5 s later, WaitForBlinking records the unlock,
 * spends the egg tokens, starts play and destroys this object.
 */
using UnityEngine;
using MalbersAnimations;

namespace BayatGames.SaveGameFree.Examples
{
    public class ProducingNewDragon : MonoBehaviour
    {
        public GameManager GM;
        public StartScreens startScreens;
        public GameObject panelTutorial;
        public GameObject breedIcon;
        public GameObject dingonIcon;
        public GameObject[] players;
        public GameObject dragonEgg;
        public GameObject playerCamera;
        public GameObject drangComponentsCamera;
        public SoundManagement sounds;
        public FabricAnalyticsCaller fabricCaller;
        public int eggTokens;
        int count;
        /// <summary>
        /// Indexed by UnlockPlayer after its increment, so UnlockPlayer must then be at most 4; a
        /// count of 0 becomes 1 and reports DRAKE.
        /// </summary>
        string[] names = { "Anthro", "DRAKE", "Serpent", "Spyro", "Uroboros" };

        // Use this for initialization
        void Start()
        {

            InvokeRepeating("TimeCounter", 0f, 1f);

            breedIcon.SetActive(false);
            dingonIcon.SetActive(false);
            // Both cameras and both icons stay off until the sequence finishes.
            drangComponentsCamera.SetActive(false);
            playerCamera.SetActive(false);
        }

        void TimeCounter()
        {
            count++;
            if (count >= 20)
            {
                CancelInvoke("TimeCounter");
                dragonEgg.GetComponent<DragonEgg>().enabled = true;
                Invoke("ActiveNewPlayer", 2f);
            }
        }

        public void ActiveNewPlayer()
        {
            players[Preferences.Instance.OwnedPlayer].gameObject.SetActive(true);
            sounds.PlaySound(0);
            Invoke("StartScreen", 3f);
        }

        void StartScreen()
        {
            GM.BlinkingScreen();
            Invoke("WaitForBlinking", 1.5f);
        }

        void WaitForBlinking()
        {
            Preferences.Instance.UnlockPlayer++;

            fabricCaller.UnlockPlayer(names[Preferences.Instance.UnlockPlayer],Preferences.Instance.GameLevel);
            Preferences.Instance.EggTokens = Preferences.Instance.EggTokens - eggTokens;
            startScreens.Attack();
            playerCamera.SetActive(true);
            // The tutorial shows dialogue 9 only for the first unlocked dragon.
            if (Preferences.Instance.UnlockPlayer == 1)
            {
                panelTutorial.SetActive(true);
                panelTutorial.GetComponent<Tutorial>().ShowDailogue(9);
            }
            dingonIcon.SetActive(true);
            Destroy(this.gameObject);
        }


    }
}
