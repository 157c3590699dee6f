/*
 * Drives the player's attacks, stamina, health bar and saved level. Start loads the level and bar
 * progress under the GameObject name and name+"p", and adds a level bonus to stamina recovery
 * once. While preventRay.touch is true, each Update either fires a projectile at a tapped point or
 * aims a continuous breath that drains stamina; it then regenerates stamina and toggles the fire
 * flag around 0.1. Collisions call UpdateLife, which reads Animal.life shortly after and ends the
 * run or offers a continue. PlayerLevelProgress grows the saved bar and raises the level when the
 * bar fills.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BayatGames.SaveGameFree;
using MalbersAnimations;

namespace BayatGames.SaveGameFree.Examples
{
    public class Player : MonoBehaviour
    {
        [Header("Common")]
        public GameManager GM;
        public GameObject controls;
        public Image healthImage;
        public Image staminaImage;
        public PreventRayUI preventRay;
        public LayerMask layers;
        public Image levelFillImage;
        public Text txtGem;
        public Text txtLevelMum;
        public float addValueL2;
        public float addValueL3;
        public float addValueL4;
        public float addValueL5;
        float progressValue;
        string playerName;

        [Header("Firing")]
        public bool simpleFire;
        public GameObject fireBall;
        public Transform firePos;
        public int destroyPower;
        public Camera myCam;
        private Vector3 target;

        [Header("Fire Breath")]
        public bool breathFire;
        public GameObject fireBreath;
        /// <summary>
        /// This amount is added to stamina every frame while stamina is below 1, and
        /// StaminaCalculation raises it once at Start.
        /// </summary>
        public float staminaRecoverValue = .003f;
        /// <summary>
        /// This is the stamina cost of one projectile. A breath frame costs this minus
        /// staminaFireBreath, which is 0.30 - 0.10 = 0.20 with the defaults.
        /// </summary>
        public float staminaReduceValue = .30f;
        public float staminaFireBreath = .10f;
        private bool msgShown;

        //For player leve of power
        [Header("For player leve of power")]
        public int level = 1;
        public int farwardSpeed = 1000;
        [Header("Abilities")]
        public bool shield;
        public SoundManagement sounds;

       
        [Header("If demo tick this")]
        public bool demo;
        public GameObject staminaBarMessage;

        /// <summary>
        /// fire gates Fire. It is cleared for 0.2 s after each shot, and also whenever stamina
        /// falls to 0.1 or less.
        /// </summary>
        bool fire = true;
        bool breath = true;
        /// <summary>
        /// Stamina runs about 0..1 but can dip below 0, because costs are taken whenever it is at
        /// least -0.1.
        /// </summary>
        float stamina = 1f;
        /// <summary>
        /// Set once the non-demo death path runs; it stops the repeating sound and blocks a second
        /// death.
        /// </summary>
        bool over;
        public bool continueGame = true;
        
        public WatchToContinue watchToContinue;
        // Use this for initialization
        void Start()
        {
            // The first ambient sound plays after 5 s, then every 9 s until RepeatCallSound sees
            // over.
            InvokeRepeating("RepeatCallSound", 5f, 9f);
            playerName = this.gameObject.name;
            level = SaveGame.Load(playerName, level);
            progressValue = SaveGame.Load(playerName + "p", progressValue);
            if(!demo)
            {
                levelFillImage.fillAmount = progressValue;
                txtLevelMum.text = level.ToString();
            }
            staminaImage.fillAmount = stamina;
            StaminaCalculation();

        }

        void RepeatCallSound()
        {
            if (over)
            {
                CancelInvoke("RepeatCallSound");
                return;
            }

            sounds.PlaySound(0);
        }

        void StaminaCalculation()
        {
            // Adds level x 0.001 to recovery: level 3 with the default 0.003 gives 0.006 per
            // frame, about 167 frames from 0 to full. Levels outside 1..5 get no bonus. This runs
            // only from Start, so a level gained mid-run counts only on the next Start.
            switch (level)
            {
                case 1:
                    staminaRecoverValue = staminaRecoverValue + 0.001f;
                    break;
                case 2:
                    staminaRecoverValue = staminaRecoverValue + 0.002f;
                    break;
                case 3:
                    staminaRecoverValue = staminaRecoverValue + 0.003f;
                    break;
                case 4:
                    staminaRecoverValue = staminaRecoverValue + 0.004f;
                    break;
                case 5:
                    staminaRecoverValue = staminaRecoverValue + 0.005f;
                    break;

            }
        }



        void Fire()
        {
            if (fire)
            {
                fire = false;
                gameObject.GetComponent<Animator>().SetBool("Attack2", true);
                // A shot taken at 0.2 stamina leaves -0.1; below -0.1 no cost is taken.
                if (stamina >= -.1f)
                    stamina = stamina - staminaReduceValue;
                Invoke("FireAgain", 0.2f);
                GameObject fireObject = Instantiate(fireBall, firePos.transform.position, firePos.transform.rotation);

                // The projectile's damage is set from destroyPower, and the projectile is removed
                // after 4 s whether or not it hits.
                fireObject.GetComponent<MalbersAnimations.MakeDamage>().damageMultiplier = destroyPower;
                Rigidbody rb = fireObject.gameObject.GetComponent<Rigidbody>();
                rb.AddForce(firePos.transform.forward * farwardSpeed);
                Destroy(fireObject, 4f);
                sounds.PlaySound(11);
            }
        }

        void FireAgain()
        {
            fire = true;
        }

        void Update()
        {

            


            if (preventRay.touch)
            {

                if(simpleFire)
                {
                    // && binds tighter than ||, so this is either a new first touch or a
                    // mouse-button press.
                    if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began
                || Input.GetMouseButtonDown(0))
                    {

                        Ray ray = myCam.ScreenPointToRay(Input.mousePosition);
                        RaycastHit hit;
                        if (Physics.Raycast(ray, out hit, Mathf.Infinity, layers))
                        {

                            target = hit.point;

                            // Layer 5 is Unity's UI layer. Hitting it returns from Update, which
                            // also skips breath and stamina recovery for this frame.
                            if (hit.transform.gameObject.layer == 5)
                                return;

                            firePos.transform.LookAt(target);
                            Fire();
                        }
                    }
                }
                
            }



            // Breath runs while stamina is above 0, but particles play only at 0.1 or more.
            // Between 0 and 0.1 the stream is stopped, yet stamina still drains.
            if (preventRay.touch && breathFire && stamina > 0)
            {
                print("RayCasting");
                RaycastHit hit;
                Ray ray;
                // With no touch, as on a desktop, the mouse aims. With two touches, touch 1 aims
                // when touch 0 is in the bottom fifth of the screen; otherwise touch 0 aims.
                // Example: at 1080 px height the cutoff is y < 216.
                if (Input.touchCount == 0) ray = myCam.ScreenPointToRay(Input.mousePosition);
                else if (Input.touchCount < 2) ray = myCam.ScreenPointToRay(Input.GetTouch(0).position);
                else if (Input.GetTouch(0).position.y < Screen.height/5) ray = myCam.ScreenPointToRay(Input.GetTouch(1).position);
                else ray = myCam.ScreenPointToRay(Input.GetTouch(0).position);

                if (Physics.Raycast(ray, out hit, Mathf.Infinity, layers))
                {

                    target = hit.point;
                }

                if (stamina >= .1f)
                {
                    fireBreath.GetComponent<ParticleSystem>().Play();

                }
                else
                {
                    fireBreath.GetComponent<ParticleSystem>().Stop();
                    if (!msgShown)
                    {
                        if (demo)
                        {
                            msgShown = true;
                            staminaBarMessage.SetActive(true);
                            Invoke("HideStaminBarMessage", 3f);
                        }
                    }
                }
                fireBreath.transform.LookAt(target);

                // Example with level 1 defaults: from 1.0 a breath frame takes 0.20, and recovery
                // below then adds 0.004, ending at 0.804.
                if (stamina >= -.1f)
                    stamina = stamina - (staminaReduceValue - staminaFireBreath);
            }
            else
            {
                if (fireBreath)
                {
                    if (breathFire)
                        fireBreath.GetComponent<ParticleSystem>().Stop();
                }
            }

            // Recovery runs only below 1 and can overshoot slightly; the bar is refreshed only
            // here. The 0.1 threshold also gates Fire, so a new shot needs stamina above 0.1.
            if (stamina < 1f)
            {
                stamina = stamina + staminaRecoverValue;
                staminaImage.fillAmount = stamina;
                if (stamina <= .1f)
                {
                    if (fire)
                    {
                        fire = false;
                        // In demo mode the stamina message shows once and hides after 3 s;
                        // msgShown is not reset in this class.
                        if (!msgShown)
                        {
                            if (demo)
                            {
                                msgShown = true;
                                staminaBarMessage.SetActive(true);
                                Invoke("HideStaminBarMessage", 3f);
                            }
                        }
                    }
                }
                else if (stamina > .1f)
                {
                    if (!fire)
                    {
                        fire = true;
                    }
                }
            }
        }
        void HideStaminBarMessage()
        {

                staminaBarMessage.SetActive(false);
        }

        public void UpdateLife()
        {
			// ReduceNow runs 0.1 s later; ParticlesCollision calls this right after applying
			// damage.
			Invoke ("ReduceNow",0.1f);
        }

		void ReduceNow(){
            // life is divided by 100, so a life of 40 gives a 0.4 fill; at 0 or below, death
            // handling starts.
            healthImage.fillAmount = gameObject.GetComponent<Animal>().life / 100f;
            
            if (healthImage.fillAmount <= 0)
            {
                if (!over)
                {
                    sounds.PlaySound(1);
                    // The demo path does not set over, so each later hit at zero life calls
                    // FailedDemo again and the ambient sound keeps repeating.
                    if (demo)
                    {
                        FindObjectOfType<Demo>().FailedDemo();
                      
                    }
                    else
                    {
                        over = true;

                        // With continueGame on, a continue is offered through watchToContinue only
                        // when a rewarded ad is available. Otherwise, or with continueGame off,
                        // GameOver runs.
                        if (continueGame)
                        {
                            if (ZalrefenSdk.Instance.isRewAvailable())
                            {
                                if (watchToContinue)
                                {
                                    watchToContinue.GetPosition(transform);
                                    StartCoroutine(watchToContinue.ActiveWatchWindow());
                                }
                            }
                            else
                            {
                                GM.GameOver();
                            }

                        }
                        else
                        {
                            GM.GameOver();
                        }

                        
                    }

                }
            }
        }

        public void PlayerLevelProgress()
        {
            // The bar first shows the stored progress, then tweens over 4 s to the new value.
            levelFillImage.fillAmount = progressValue;
            txtGem.text = "+" + FindObjectOfType<ScoreManagement>().temGemCount.ToString();
            // Level 1 jumps progress to 1, so it always levels up. Levels 2 to 4 add their
            // addValue: with 0.25, 0.5 becomes 0.75 and stays, while 0.75 becomes 1, which raises
            // the level and resets progress to 0. Saving then loading the same key reads back the
            // value just saved. Levels above 5 match no case and leave the bar as is.
            switch (level)
            {

                case 1:
                    {
                        progressValue = 1f;
                        SaveGame.Save<float>(playerName + "p", progressValue);
                        progressValue = SaveGame.Load(playerName + "p", progressValue);
                        levelFillImage.DOFillAmount(progressValue, 4).OnComplete(() =>
                        {
                            // The level rises only when the tween completes, 4 s after this call,
                            // so a second call before then still uses the old level.
                            if (progressValue >= 1)
                            {
                                level++;
                                SaveGame.Save<int>(playerName, level);
                                progressValue = 0;
                                SaveGame.Save<float>(playerName + "p", progressValue);
                            }
                        });
                        break;
                    }

                case 2:
                    {
                        progressValue = progressValue + addValueL2;
                        SaveGame.Save<float>(playerName + "p", progressValue);
                        progressValue = SaveGame.Load(playerName + "p", progressValue);
                        levelFillImage.DOFillAmount(progressValue, 4).OnComplete(() =>
                        {
                            if (progressValue >= 1)
                            {
                                level++;
                                SaveGame.Save<int>(playerName, level);
                                progressValue = 0;
                                SaveGame.Save<float>(playerName + "p", progressValue);
                            }
                        });
                        break;
                    }

                case 3:
                    {

                        progressValue = progressValue + addValueL3;
                        SaveGame.Save<float>(playerName + "p", progressValue);
                        progressValue = SaveGame.Load(playerName + "p", progressValue);
                        levelFillImage.DOFillAmount(progressValue, 4).OnComplete(() =>
                        {
                            if (progressValue >= 1)
                            {
                                level++;
                                SaveGame.Save<int>(playerName, level);
                                progressValue = 0;
                                SaveGame.Save<float>(playerName + "p", progressValue);
                            }
                        });
                        break;
                    }

                case 4:
                    {
                        progressValue = progressValue + addValueL4;
                        SaveGame.Save<float>(playerName + "p", progressValue);
                        progressValue = SaveGame.Load(playerName + "p", progressValue);
                        levelFillImage.DOFillAmount(progressValue, 4f).OnComplete(() =>
                        {
                            if (progressValue >= 1)
                            {
                                level++;
                                SaveGame.Save<int>(playerName, level);
                                progressValue = 0;
                                SaveGame.Save<float>(playerName + "p", progressValue);
                            }
                        });
                        break;
                    }

                case 5:
                    {
                        progressValue = progressValue + addValueL5;
                        SaveGame.Save<float>(playerName + "p", progressValue);
                        progressValue = SaveGame.Load(playerName + "p", progressValue);
                        levelFillImage.DOFillAmount(progressValue, 4).OnComplete(() =>
                        {
                            if (progressValue >= 1)
                            {
                                level++;
                                SaveGame.Save<int>(playerName, level);
                                // Level 5 goes to 6 with the bar kept full; level 6 then matches
                                // no case here.
                                progressValue = 1f;
                                SaveGame.Save<float>(playerName + "p", progressValue);
                            }
                        });
                        break;
                    }
            }

            // This shows the level as it is now, before any rise in the tween callbacks.
            txtLevelMum.text = level.ToString();



        }
       

    }
}
