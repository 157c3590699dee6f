// Stand-in for the Malbers animal controller (MalbersAnimations): an animal with life that takes
// damage, the damage values, the damage and input components, and the dragon egg component.
using UnityEngine;

namespace MalbersAnimations
{
    public interface IMDamagable
    {
        void getDamaged(DamageValues values);
    }

    public class DamageValues
    {
        public float Amount;
        public DamageValues(Vector3 direction, float amount) { Amount = amount; }
    }

    public class Animal : MonoBehaviour, IMDamagable
    {
        public float life = 100;
        public void getDamaged(DamageValues values) { life -= values.Amount; }
    }

    public class MakeDamage : MonoBehaviour
    {
        public float damageMultiplier = 1;
    }

    /// <summary>With alwaysForward set, the animal flies forward at speed units a second.</summary>
    public class MalbersInput : MonoBehaviour
    {
        public bool alwaysForward;
        float speed = 0.5f;
        public void Go() { alwaysForward = true; }
        void Update() { if (alwaysForward) transform.position += transform.forward * speed * Time.deltaTime; }
    }

    public class DragonEgg : MonoBehaviour { }
}
