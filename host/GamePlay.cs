// The GamePlay scene: the start screen and its windows, the base (castle site, breeding castle, egg,
// dragon house, meat and wood) seen through the drag camera, and seven kingdoms to fight, each with its
// dragon spawn, seen through the fight camera.
using System.Linq;
using BayatGames.SaveGameFree.Examples;
using com.ootii.Cameras;
using MalbersAnimations;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The order of these names sets the order of the cards, the playing dragons and the spare
        /// dragons; in both dragon sets odd indices breathe fire, so DRAKE (1) and Spyro (3)
        /// breathe and the rest shoot fireballs.
        /// </summary>
        static readonly string[] dragonNames = { "Anthro", "DRAKE", "Serpent", "Spyro", "Uroboros" };

        static void GamePlay()
        {
            // The rig starts inactive: the base is seen first through the drag camera, and both
            // cameras are tagged MainCamera.
            var rig = Obj<CameraController>("CameraController", false);
            var fightCam = MainCamera("fightCamera", rig.gameObject);

            var ss = Obj<StartScreens>("StartScreens");
            ss.fadScreen = Obj<Image>("background").gameObject;
            ss.logo = Obj<Image>("logo").gameObject;
            // Two sprites named background0 and background1.
            ss.imgs = Assets<Sprite>("background", 2);
            ss.timer = 3;
            ss.txtTimer = Obj<Text>("vsTimer");
            ss.buildComponents = Obj("buildComponents");
            ss.breedIcon = Obj("breedIcon");
            ss.store = Obj("store");
            // A disabled Canvas hides the store while its object stays active, and Show reports it
            // as "canvas off".
            ss.store.AddComponent<Canvas>().enabled = false;
            ss.btnLeft = Obj<Image>("btnLeft");
            ss.btnRigh = Obj<Image>("btnRigh");
            fireButtons = new[] { ss.btnLeft, ss.btnRigh };
            // As in the other scenes, taps do not count as fire-area touches until a script turns
            // raycastTarget on.
            foreach (var button in fireButtons) button.raycastTarget = false;
            ss.winddAttacker = Obj("winddAttacker");
            // Two inactive pictures, attackerPicture0 and attackerPicture1, sit under
            // winddAttacker.
            Row("attackerPicture", 2, false, ss.winddAttacker);
            ss.btnWatchVedio = Obj<Button>("btnWatchVedio").gameObject;
            Obj<Text>("btnWatchVedioLabel", true, ss.btnWatchVedio);
            ss.playerWindow = Obj("playerWindow", false);
            ss.playerPanel = Obj("playerPanel", true, ss.playerWindow, 0, -148);
            // One Card per dragon name, in dragonNames order, all under the panel inside the
            // inactive player window.
            ss.playersButton = dragonNames.Select(n => Card(n, ss.playerPanel)).ToArray();
            ss.playerSpecWindows = Row("playerSpec", 5);
            ss.buyMeatPiecesWindow = Obj("buyMeatPiecesWindow", false);
            Obj<Text>("foodLabel", true, ss.buyMeatPiecesWindow).gameObject.AddComponent<FoodText>();
            ss.buyEggTokkenWindow = Obj("buyEggTokkenWindow", false);

            var tutorial = Obj<Tutorial>("panelTutorial", false);
            // Five inactive step objects and ten inactive dialogue objects, both parented to the
            // inactive tutorial panel.
            tutorial.objects = Row("tutorialStep", 5, false, tutorial.gameObject);
            tutorial.dailogues = Row("dialogue", 10, false, tutorial.gameObject);

            var owned = Obj<NewDragonsWind>("ownedPlayerWindow", false);
            // Each ownedDragon object gets face, lockedFace and ownedFace as children 0, 1 and 2,
            // in that order.
            owned.dragonsButton = Enumerable.Range(0, 5).Select(i => Parent("ownedDragon" + i, owned.gameObject, "face", "lockedFace", "ownedFace")).ToArray();
            owned.lockegButtons = Enumerable.Range(0, 5).Select(i => Parent("ownButton" + i, owned.gameObject, "price")).ToArray();
            ss.ownedPlayerWindow = owned.gameObject;

            // The base, seen through the drag camera.
            var dragObejct = Obj("dragObejct");
            // dragObejct sits at the origin, so positions given relative to it are also world
            // positions.
            ss.dragObejct = dragObejct;
            var dragCamera = MainCamera("dragCamera", dragObejct);
            // The camera looks down on the base from (0, 30, -40); LookAt uses the world origin,
            // which is dragObejct's position.
            dragCamera.transform.localPosition = new Vector3(0, 30, -40);
            dragCamera.transform.LookAt(Vector3.zero);
            var build = Obj<BuildByRayCast>("BuildByRayCast", true, dragObejct);
            build.myCam = dragCamera;
            // A mask value of 1 selects layer 0 only; dragon shields are put on layer 2.
            build.layers.value = 1;
            build.panelStore = ss.store;
            build.buyEggTokenWindwo = ss.buyEggTokkenWindow;
            build.txtTimer = Obj<Text>("castleTimer");
            build.castle = Obj("castle", false, dragObejct, -15, 0, 0);
            // The castle and its building site share x = -15, and both start hidden.
            build.placingCastleObject = Obj("castleSite", false, dragObejct, -15, 0, 0);
            // The site's Castle box, size 3, gives the site a collider at its own position.
            Box("Castle", build.placingCastleObject, 0, 0, 0, 3);
            // The Finish box starts inactive at the castle's spot.
            build.finish3D = Box("Finish", dragObejct, -15, 0, 0, 3, "Untagged", false);
            build.castleWinddow = Parent("castleWinddow", null, "buildPanel", "finishPanel");
            // Parent makes the window active, so it is hidden here afterwards; its buildPanel and
            // finishPanel children start inactive.
            build.castleWinddow.SetActive(false);
            build.egg = Box("Egg", dragObejct, 0, 0, 12, 3);
            Box("Breed", dragObejct, 15, 0, 0, 3);
            // Two meat and two wood pickups, each a size-2 box that spins through Rotate.
            foreach (var (name, x, z) in new[] { ("Meat", -5, -5), ("Meat", -9, -2), ("Wood", 5, -5), ("Wood", 9, -2) })
                Box(name, dragObejct, x, 0, z, 2).AddComponent<Rotate>();
            // These pointing positions have no parent and sit near the drag camera's height of 30,
            // so they are world positions.
            build.pointBreedCasltpos = Obj("pointBreedCastle", true, null, 10, 30, -40).transform;
            build.pointingEggPos = Obj("pointEgg", true, null, 0, 30, -35).transform;
            build.meatPointingPos = Obj("pointMeat", true, null, -5, 30, -45).transform;
            build.eggWindows = Row("eggWindow", 5);
            build.getEggTokkenWindow = Obj("getEggTokkenWindow", false);

            var hatch = Obj<ProducingNewDragon>("eggProduction", false);
            hatch.players = Row("hatchedDragon", 5, false, hatch.gameObject);
            hatch.dragonEgg = Obj("dragonEgg", true, hatch.gameObject);
            // The egg's DragonEgg starts disabled.
            hatch.dragonEgg.AddComponent<DragonEgg>().enabled = false;
            hatch.dingonIcon = Obj("dingonIcon");
            build.eggProduction = hatch.gameObject;

            // The dragon house is a size-3 box at z = -12, in front of the castle site.
            var house = Box("Dingon", dragObejct, 0, 0, -12, 3).AddComponent<PlayerHouse>();
            house.externalCamera = Obj("externalCamera");
            house.environment = Obj("environment");
            house.players = Row("houseDragon", 5, false, house.gameObject);
            house.playerSpecs = Row("houseSpec", 5);
            // Of the five house dragons and specs, only the first of each starts shown.
            house.players[0].SetActive(true);
            house.playerSpecs[0].SetActive(true);

            Obj<LookAtScript>("LookAtScript", true, dragObejct).target = dragCamera.transform;
            var path = Obj<WayPoints>("WayPoints");
            // Three waypoints: (0,20,0), (10,20,5) and (20,20,10).
            for (int i = 0; i < 3; i++) Obj("wayPoint" + i, true, path.gameObject, i * 10, 20, i * 5);

            // The kingdoms, their clouds and spawns, and the dragons.
            var players = Obj<PlayersManagment>("PlayersManagment");
            // One prefab for dragon fireballs and one for cannon fireballs, shared by every dragon
            // and cannon below.
            var fireball = Fireball(true);
            var canonFireball = Fireball(false);
            // The five playing dragons start inactive and all share the fight camera.
            players.players = dragonNames.Select((n, i) => Dragon(n, null, 0, 20, 0, i % 2 == 1, fightCam, fireball, false).gameObject).ToArray();
            players.playerControls = Row("playerControls", 5);
            players.kingdoms = Row("kingdom", 7);
            players.clouds = Row("cloud", 7);
            players.spwanPositions = Enumerable.Range(0, 7).Select(k => Obj("spawn" + k, true, null, 400 * k, 20, 0).transform).ToArray();
            var complexity = Obj<GameComplexity>("GameComplexity");
            // Each kingdom gets two Building targets, one Common target and three cannons; only
            // cannon 0 breathes, and every cannon pays 10 gems, 5 wood and 5 food.
            var canons = players.kingdoms.Select((kingdom, k) =>
            {
                kingdom.transform.localPosition = new Vector3(400 * k, 0, 0);
                Target("buildingA", kingdom, -8, 45, "Building");
                Target("buildingB", kingdom, 8, 45, "Building");
                Target("common", kingdom, 4, 55, "Common");
                return new[] { (-16, 50), (16, 50), (-24, 60) }.Select((p, j) => Cannon("canon" + j, kingdom, p.Item1, p.Item2, canonFireball, j == 0))
                    .Select(c => { c.earnGem = 10; c.earnWood = 5; c.earnFood = 5; return c.gameObject; }).ToArray();
            }).ToArray();
            (complexity.kingdom1Canons, complexity.kingdom2Canons, complexity.kingdom3Canons, complexity.kingdom4Canons,
                complexity.kingdom5Canons, complexity.kingdom6Canons, complexity.kingdom7Canons) = (canons[0], canons[1], canons[2], canons[3], canons[4], canons[5], canons[6]);

            var watch = Obj<WatchToContinue>("WatchToContinue");
            watch.destroyPlayers = players.players;
            watch.destroyControls = players.playerControls;
            // The spare set is built the same way as the playing dragons, but with continueGame
            // off.
            watch.sparePlayers = dragonNames.Select((n, i) => Dragon(n, null, 0, 20, 0, i % 2 == 1, fightCam, fireball, false)).Select(p => { p.continueGame = false; return p.gameObject; }).ToArray();
            watch.spareControls = Row("spareControls", 5);

            var gm = Obj<GameManager>("GameManager");
            gm.playerSprites = Assets<Sprite>("dragonPicture", 5);
            gm.playerImages = Row("completePicture", 5);
            // Three egg packs under the token window, each with open, used and locked as children
            // 0, 1 and 2.
            gm.eggTokkenPackages = Enumerable.Range(0, 3).Select(i => Parent("eggPack" + i, build.getEggTokkenWindow, "open", "used", "locked")).ToArray();
            for (int i = 0; i < 3; i++)
            {
                var pack = gm.eggTokkenPackages[i].AddComponent<GetEggTokkens>();
                pack.gameObject.AddComponent<Button>();
                pack.parentWindwo = build.getEggTokkenWindow;
                pack.txtChangeValue = Obj<Text>("usesLeft", true, pack.gameObject);
                pack.txtTokkenAmount = Obj<Text>("tokensEarned", true, pack.gameObject);
                // The packs form a chain: pack 0 points to pack 1, pack 1 to pack 2, and pack 2 to
                // none.
                pack.nextPack = i < 2 ? gm.eggTokkenPackages[i + 1] : null;
                // Only the first pack gets a checkValue of 1 and a changeValue of 4.
                if (i == 0) (pack.checkValue, pack.changeValue) = (1, 4);
            }

            var tasks = Obj<TaskManagement>("TaskManagement");
            tasks.shield = false;
            tasks.shakingCam = fightCam.gameObject;
            // The shield button starts inactive, with an active fill image and an inactive ready
            // marker.
            tasks.btnShield = Obj<Button>("btnShield", false);
            Obj<Image>("shieldFill", true, tasks.btnShield.gameObject);
            Obj("shieldReady", false, tasks.btnShield.gameObject);

            var score = Obj<ScoreManagement>("ScoreManagement");
            // The chained assignment gives all four maxima the same value, 2000.
            score.woodMaximumValue = score.foodMaximumValue = score.gemMaximumValue = score.tokkenMaximumValue = 2000;
            Obj<SoundManagement>("SoundManagement").sounds = Assets<AudioClip>("sound", 13);
            Obj<PurchaseScript>("PurchaseScript");
            Obj<FabricAnalyticsCaller>("FabricAnalyticsCaller");
            Obj<ShakeObjects>("ShakeObjects");
            Obj<PreventRayUI>("PreventRayUI");
            // Wire runs after every object of the scene exists.
            Wire();
        }

        /// <summary>
        /// Makes an active object whose named children start inactive, in the order given, so their
        /// child indices follow the params order.
        /// </summary>
        static GameObject Parent(string name, GameObject parent, params string[] children)
        {
            var g = Obj(name, true, parent);
            foreach (var child in children) Obj(child, false, g);
            return g;
        }

        /// <summary>A dragon's card in the unit window: its button (child 1 shows it usable) and its DragonLevels.</summary>
        static Button Card(string dragon, GameObject panel)
        {
            // Parent makes face child 0 and usable child 1, so the shield, progress and level
            // objects become children 2, 3 and 4.
            var card = Parent(dragon, panel, "face", "usable");
            var levels = card.AddComponent<DragonLevels>();
            levels.shield = Obj("cardShield", true, card);
            levels.panelFillImage = Obj<Image>("cardProgress", true, card);
            levels.txtLevle = Obj<Text>("cardLevel", true, card);
            return card.AddComponent<Button>();
        }

        /// <summary>A building or common object: child 0 is the effect that shows when it falls, child 1 its model.</summary>
        static void Target(string name, GameObject kingdom, float x, float z, string tag)
        {
            // A size-4 box on the ground at (x, 0, z), tagged so that scripts can tell buildings
            // from common objects.
            var g = Box(name, kingdom, x, 0, z, 4, tag);
            Obj("fire", false, g);
            Obj("model", true, g);
            // Building targets pay 5 gems, 4 wood and 3 food; any other tag pays nothing.
            var target = g.AddComponent<DistructAble>();
            (target.earnGem, target.earnWood, target.earnFood) = tag == "Building" ? (5, 4, 3) : (0, 0, 0);
        }
    }
}
