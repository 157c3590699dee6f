/*
 * Handles particle hits by the struck object's tag. Shields absorb them; cannons, buildings and
 * common objects go to their DistructAble; players take damage and then get a health-bar refresh.
 */
using UnityEngine;

namespace MalbersAnimations
{
    public class ParticlesCollision : MonoBehaviour
    {
        Collider _collider;
        public float destroyPower = .01f;
        public float damageMultiplier = 5;

        void OnParticleCollision(GameObject other)
        {
            if (other.gameObject.tag == "Shield")
            {
                return;
            }
            else if (other.gameObject.tag == "Canon")
            {
                // Only cannons receive destroyPower as an amount.
                other.gameObject.GetComponent<DistructAble>().DamageCanon(destroyPower);
            }
            else if (other.gameObject.tag == "Building")
            {
                other.gameObject.GetComponent<DistructAble>().DamageBuilding();
            }
            else if (other.gameObject.tag == "Common")
            {
                other.gameObject.GetComponent<DistructAble>().DestroyCommonObjects();
            }
            else if (other.gameObject.CompareTag("Player"))
            {
                print("Damage Player");
                // Particles never damage the player whose hierarchy emitted them.
                if (other.transform.root == transform.root) return;

                // Damage uses a fixed forward direction scaled by damageMultiplier. UpdateLife
                // runs only when an IMDamagable is found in the parents.
                DamageValues damag = new DamageValues(Vector3.forward, damageMultiplier);
                IMDamagable imDmg = other.GetComponentInParent<IMDamagable>();
                if (imDmg != null)
                {
                    imDmg.getDamaged(damag);
                 other.GetComponentInParent<BayatGames.SaveGameFree.Examples.Player>().UpdateLife();
                }
            }
        }
    }
}
