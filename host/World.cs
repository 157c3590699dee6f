// The world objects that both fight scenes build: dragons, cannons and their fireballs.
using BayatGames.SaveGameFree.Examples;
using MalbersAnimations;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>A dragon tagged Player: child 0 its shield (a box around it on layer 2, hidden), then its CanonTarget, its breath and its fire point.</summary>
        static Player Dragon(string name, GameObject parent, float x, float y, float z, bool breath, Camera cam, GameObject fireball, bool active)
        {
            var g = Obj(name, active, parent, x, y, z);
            g.tag = "Player";
            g.AddComponent<BoxCollider>().size = new Vector3(1.5f, 1, 2);
            g.AddComponent<Animal>();
            g.AddComponent<MalbersInput>();
            g.AddComponent<Animator>();
            Box("shield", g, 0, 0, 0, 4, "Shield", false).layer = 2;
            Obj("CanonTarget", true, g).tag = "CanonTarget";
            var player = g.AddComponent<Player>();
            player.myCam = cam;
            player.layers.value = 1;
            player.breathFire = breath;
            player.shield = true;
            (player.addValueL2, player.addValueL3, player.addValueL4, player.addValueL5) = (0.5f, 0.34f, 0.25f, 0.2f);
            player.simpleFire = !breath;
            player.fireBall = fireball;
            player.firePos = Obj("firePos", true, g, 0, 0, 1.5f).transform;
            if (breath)
            {
                player.fireBreath = Obj("fireBreath", true, g, 0, 0, 1.5f);
                var ps = player.fireBreath.AddComponent<ParticleSystem>();
                ps.playOnAwake = false;
                ps.collisionRange = 100;
                player.fireBreath.AddComponent<ParticlesCollision>().destroyPower = 0.25f;
            }
            return player;
        }

        /// <summary>A fireball prefab: a particle system whose hits ParticlesCollision routes; a dragon's flies
        /// on a Rigidbody, a cannon's shoots along its forward for one frame.</summary>
        static GameObject Fireball(bool flies)
        {
            var g = Obj(flies ? "fireball" : "canonFireball");
            g.AddComponent<MakeDamage>();
            var ps = g.AddComponent<ParticleSystem>();
            var hits = g.AddComponent<ParticlesCollision>();
            if (flies) { g.AddComponent<Rigidbody>(); ps.collisionRange = 2; hits.destroyPower = 0.1f; }
            else { ps.loop = false; ps.duration = 0.01f; ps.collisionRange = 200; hits.damageMultiplier = 10; }
            Engine.MakePrefab(g);
            return g;
        }

        /// <summary>A cannon tagged Canon: child 0 its damage effect, 1 its debris, 2 its health bar.</summary>
        static DistructAble Cannon(string name, GameObject parent, float x, float z, GameObject fireball, bool breath = false)
        {
            var g = Box(name, parent, x, 0, z, 3, "Canon");
            Obj("damage", false, g);
            Obj("debris", false, g);
            var bar = Obj("healthBar", false, g);
            var target = g.AddComponent<DistructAble>();
            target.singleCanon = true;
            target.fillIamge = Obj<Image>("healthFill", true, bar);
            var canon = g.AddComponent<Canon>();
            canon.fireBall = fireball;
            canon.startFireIn = 10;
            canon.firePos = Obj("firePos", true, g, 0, 2, 0).transform;
            canon.firePos.gameObject.AddComponent<FirePoint>();
            if (breath)
            {
                var nozzle = Obj<CanonFireBreath>("breathNozzle", true, g);
                nozzle.transform.localPosition = new Vector3(0, 2, 0);
                nozzle.particle = nozzle.gameObject.AddComponent<ParticleSystem>();
                nozzle.particle.playOnAwake = nozzle.particle.loop = false;
                nozzle.particle.duration = 0.01f;
                nozzle.particle.collisionRange = 200;
                nozzle.gameObject.AddComponent<ParticlesCollision>().damageMultiplier = 10;
            }
            return target;
        }
    }
}
