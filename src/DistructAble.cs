/*
 * A target that pays out gems, wood and food through `ScoreManagement` when destroyed. Buildings
 * are destroyed in one call to `DamageBuilding`, and common objects are destroyed without a
 * payout. Cannons lose health in `DamageCanon`, with `fillIamge` tracking it, until health reaches
 * zero. Children are used by index: child 0 is activated when damaged, child 1 is detached when a
 * cannon dies, and child 2 is shown for `singleCanon`. When `demo` is set, removal waits 3 s and
 * cannons report to `demo`.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DistructAble : MonoBehaviour
{
    public int earnGem;
    public int earnWood;
    public int earnFood;
    public Image fillIamge;
    public bool singleCanon;
    [Header("It's only for Demo Scene")]
    public Demo demo;
    public ScoreManagement scorManager;
    public TaskManagement taks;
    public SoundManagement sounds;

    public float health = 1.0f;

    // Use this for initialization
    void Start()
    {
        if (singleCanon)
            transform.GetChild(2).gameObject.SetActive(true);
    }

    void UpdateScroe()
    {
        scorManager.UpdateGems(earnGem);
        scorManager.UpdateWood(earnWood);
        scorManager.UpdateFood(earnFood);
    }

    public void DamageBuilding()
    {

        // Removing the collider first means the object has no collider to be hit again in later
        // frames, before it is gone.
        Destroy(gameObject.GetComponent<BoxCollider>());
        taks.CalculatePercentage();
        UpdateScroe();
        sounds.PlaySound(12);
        gameObject.transform.GetChild(0).gameObject.SetActive(true);
        if (demo)
        {
            // In the demo, child 0 and this object are destroyed after 3 s and child 1 is removed
            // at once. Otherwise child 0 is detached and destroyed along with this object.
            StartCoroutine(WaitToDestroy(gameObject.transform.GetChild(0).gameObject));
            Destroy(gameObject.transform.GetChild(1).gameObject);
        }
        else
        {
            gameObject.transform.GetChild(0).gameObject.transform.parent = null;
            Destroy(gameObject.transform.GetChild(0).gameObject);
            Destroy(gameObject);
        }
    }

    public void DestroyCommonObjects()
    {
        Destroy(gameObject.GetComponent<BoxCollider>());
        sounds.PlaySound(12);
        gameObject.transform.GetChild(0).gameObject.SetActive(true);
        if (demo)
        {
            StartCoroutine(WaitToDestroy(gameObject.transform.GetChild(0).gameObject));
            Destroy(gameObject.transform.GetChild(1).gameObject);
        }
        else
        {
            gameObject.transform.GetChild(0).gameObject.transform.parent = null;
            Destroy(gameObject.transform.GetChild(0).gameObject);
            Destroy(gameObject);
        }
    }

    public void DamageCanon(float damage)
    {

        // `health` starts at 1.0, so damage works as a fraction. With 0.25 per hit, health goes to
        // 0.75, 0.5 and 0.25, and the fourth hit reaches 0, taking the second branch.
        health = health - damage;
        if (health > 0)
        {
            gameObject.transform.GetChild(0).gameObject.SetActive(true);
            fillIamge.fillAmount = health;
        }
        else if (health <= 0)
        {
            UpdateScroe();
            sounds.PlaySound(12);
            Destroy(gameObject.GetComponent<BoxCollider>());

            // Child 1 is detached from this object and shown, and child 2 is hidden.
            unparentObject = gameObject.transform.GetChild(1).gameObject;
            gameObject.transform.GetChild(2).gameObject.SetActive(false);
            unparentObject.SetActive(true);
            unparentObject.transform.parent = null;
            if (demo)
            {
                // In the demo, the kill is counted for the phase logic, and the detached child and
                // this object go after 3 s.
                demo.ReduceCount();
                StartCoroutine(WaitToDestroy(unparentObject.gameObject));
            }
            else
            {
                gameObject.tag = "Untagged";
                taks.CalculatePercentage();
                Destroy(gameObject);

            }

        }
       
    }

    GameObject unparentObject;

   /// <summary>
   /// Waits 3 s, then destroys the given object and this one.
   /// </summary>
   IEnumerator WaitToDestroy(GameObject obj)
    {
        yield return new WaitForSeconds(3);
        print("Destroy now");

        Destroy(obj);
        Destroy(gameObject);
    }

}
