// The scenes that the scripts load, built in code (no scene files): each builder creates the objects
// that its scene's scripts use, with the names, tags, children, colliders, cameras and inspector values
// that they rely on; Wire then links every field left empty to the scene's own object.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The fire buttons' images of the scene: a touch is on the fire area while one takes raycasts.</summary>
        public static Image[] fireButtons = new Image[0];

        public static void Register()
        {
            Engine.RegisterScene("MainMenu", MainMenu);
            Engine.RegisterScene("Demo", Demo);
            Engine.RegisterScene("LoadingScene", LoadingScene);
            Engine.RegisterScene("GamePlay", GamePlay);
        }

        /// <summary>LoadingScene has no script: it goes straight on to GamePlay.</summary>
        static void LoadingScene() { UnityEngine.SceneManagement.SceneManager.LoadScene("GamePlay"); }

        static GameObject Obj(string name, bool active = true, GameObject parent = null, float x = 0, float y = 0, float z = 0)
        {
            var g = new GameObject(name);
            if (parent) g.transform.parent = parent.transform;
            g.transform.localPosition = new Vector3(x, y, z);
            g.SetActive(active);
            return g;
        }

        static T Obj<T>(string name, bool active = true, GameObject parent = null) where T : Component
        {
            return Obj(name, active, parent).AddComponent<T>();
        }

        static GameObject Box(string name, GameObject parent, float x, float y, float z, float size, string tag = "Untagged", bool active = true)
        {
            var g = Obj(name, active, parent, x, y, z);
            g.tag = tag;
            g.AddComponent<BoxCollider>().size = new Vector3(size, size, size);
            return g;
        }

        static GameObject[] Row(string prefix, int count, bool active = false, GameObject parent = null)
        {
            return Enumerable.Range(0, count).Select(i => Obj(prefix + i, active, parent)).ToArray();
        }

        static T[] Assets<T>(string prefix, int count) where T : UnityEngine.Object, new()
        {
            return Enumerable.Range(0, count).Select(i => new T { name = prefix + i }).ToArray();
        }

        static Camera MainCamera(string name, GameObject parent = null, bool active = true)
        {
            var cam = Obj<Camera>(name, active, parent);
            cam.gameObject.tag = "MainCamera";
            return cam;
        }

        /// <summary>Links each public field that the builder left empty: a script to the scene's script of that
        /// type, an object or component to the scene's object named as the field (made if there is none:
        /// objects inactive, UI components active), an array to an empty one, a string to "".</summary>
        static void Wire()
        {
            var game = typeof(Preferences).Assembly;
            foreach (var script in Engine.Objects.SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(s => s.GetType().Assembly == game).ToList())
                foreach (var f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    var t = f.FieldType;
                    var v = f.GetValue(script);
                    if (v is UnityEngine.Object o ? o : v != null) continue;
                    if (t.IsArray) f.SetValue(script, Array.CreateInstance(t.GetElementType(), 0));
                    else if (t == typeof(string)) f.SetValue(script, "");
                    else if (t == typeof(Sprite) || t == typeof(AudioClip)) f.SetValue(script, Activator.CreateInstance(t));
                    else if (t == typeof(GameObject)) f.SetValue(script, Named(f.Name) ?? Obj(f.Name, false));
                    else if (t == typeof(Transform)) f.SetValue(script, (Named(f.Name) ?? Obj(f.Name)).transform);
                    else if (typeof(MonoBehaviour).IsAssignableFrom(t) && t.Namespace != "UnityEngine.UI")
                        f.SetValue(script, Engine.Objects.Select(g => Of(g, t)).FirstOrDefault(c => c != null));
                    else if (typeof(Component).IsAssignableFrom(t) && t != typeof(Camera))
                    {
                        var g = Named(f.Name) ?? Obj(f.Name);
                        f.SetValue(script, Of(g, t) ?? g.AddComponent(t));
                    }
                }
        }

        static Component Of(GameObject g, Type type) { return g.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType); }

        static GameObject Named(string name) { return Engine.Objects.FirstOrDefault(g => g.name == name); }
    }
}
