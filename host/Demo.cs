// The Demo scene: two demo dragons, each against its own cannon group.
using com.ootii.Cameras;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the demo fight: the camera rig follows the first dragon, which starts active,
        /// while the second dragon and its cannon group start inactive.
        /// </summary>
        static void Demo()
        {
            var demo = Obj<Demo>("Demo");
            var rig = Obj<CameraController>("CameraController");
            var cam = MainCamera("fightCamera", rig.gameObject);
            // The camera's object is what gets shaken, not the rig.
            demo.shakCam = cam.gameObject;
            demo.fadScreen = Obj<Image>("fadScreen").gameObject;
            demo.btnLeft = Obj<Image>("btnLeft");
            demo.btnRight = Obj<Image>("btnRight");
            // Session.Touch counts a tap as a fire-area touch only while one of these images takes
            // raycasts, so switching raycastTarget off here means early taps are plain taps.
            fireButtons = new[] { demo.btnLeft, demo.btnRight };
            foreach (var button in fireButtons) button.raycastTarget = false;

            // A breathing dragon needs no fireball prefab, so null is passed; breath true gives it
            // a fireBreath particle child.
            demo.firstPlayer = Dragon("firstDragon", null, 0, 20, 0, true, cam, null, true).gameObject;
            // Breath false makes this dragon use simpleFire with the flying fireball prefab.
            demo.secondPlayer = Dragon("secondDragon", null, 0, 20, 0, false, cam, Fireball(true), false).gameObject;
            foreach (var player in new[] { demo.firstPlayer, demo.secondPlayer }) player.GetComponent<BayatGames.SaveGameFree.Examples.Player>().demo = true;
            rig.Anchor = demo.firstPlayer.transform;

            // One cannon fireball prefab is shared by all four cannons of both groups.
            var canonFireball = Fireball(false);
            demo.firstPlayerCanons = Obj("firstCanons");
            // Only the first cannon of each group gets a breath nozzle.
            Cannon("firstCanon0", demo.firstPlayerCanons, -6, 30, canonFireball, true);
            Cannon("firstCanon1", demo.firstPlayerCanons, 6, 30, canonFireball);
            demo.secondPlayerCanons = Obj("secondCanons", false);
            Cannon("secondCanon0", demo.secondPlayerCanons, -6, 40, canonFireball, true);
            Cannon("secondCanon1", demo.secondPlayerCanons, 6, 40, canonFireball);

            Obj<GameManager>("GameManager");
            Obj<ScoreManagement>("ScoreManagement").demo = true;
            Obj<SoundManagement>("SoundManagement").sounds = Assets<AudioClip>("sound", 13);
            Obj<ShakeObjects>("ShakeObjects");
            Obj<PreventRayUI>("PreventRayUI");
            Wire();
        }

    }
}
