// The MainMenu scene: the menu, the name panel, the story slides, the store and the exit panel.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static void MainMenu()
        {
            // With no fire buttons, no tap in the menu counts as a fire-area touch, and the
            // previous scene's images are dropped.
            fireButtons = new Image[0];
            var ui = Obj<MainMenuUI>("MainMenuUI");
            // A new clip named "click", so Show and audio reports can name it.
            ui.BtnClickClip = new AudioClip { name = "click" };
            ui.MainMenu = Obj("MainMenu");
            ui.panelName = Obj("panelName", false);
            // The name panel's body sits at x = -2000, inside the panel, which starts inactive.
            Obj("nameBody", true, ui.panelName, -2000);
            ui.storyImages = Row("story", 5);
            // Both live dragons start active, unlike Row's default.
            ui.liveDragon = Row("liveDragon", 2, true);
            ui.male = Obj<Toggle>("male");
            // The male toggle starts on.
            ui.male.isOn = true;
            ui.getmStore = Obj("store");
            // The store starts hidden by a disabled Canvas, not by deactivating it.
            ui.getmStore.AddComponent<Canvas>().enabled = false;

            var story = Obj<TypeText>("panelStory", false);
            story.txtStory = "The kingdoms burned the dragons' nests.$Raise a new brood and take the skies back.";

            var sounds = Obj<SoundManagement>("SoundManagement");
            sounds.sounds = Assets<AudioClip>("sound", 13);

            var purchase = Obj<PurchaseScript>("PurchaseScript");
            // Marks this PurchaseScript as the menu's, and gives it the same store that the UI
            // holds.
            purchase.menu = true;
            purchase.store = ui.getmStore;
            Obj<FabricAnalyticsCaller>("FabricAnalyticsCaller");

            var moving = Obj<CameraMovement>("CameraMovement");
            moving.myCam = MainCamera("menuCamera").gameObject;
            moving.points = new[] { Obj("cameraPoint0", true, null, 0, 5, -20).transform, Obj("cameraPoint1", true, null, 30, 8, -10).transform };
            // Only the second camera point is turned: 10° down and 40° to the left.
            moving.points[1].rotation = Quaternion.Euler(10, -40, 0);
            Obj<Renderer>("MoveOfset").gameObject.AddComponent<MoveOfset>();
            Wire();
        }
    }
}
