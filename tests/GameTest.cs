// What every test starts from: a fresh save folder and a new run of the host, one test at a time.
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Each test instance gets its own save folder, so saved games never carry over between tests.
    /// </summary>
    protected readonly string saves = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected Session game;

    protected GameTest()
    {
        // The folder is set before Preferences is reset so the reset works against the fresh
        // folder.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saves);
        Preferences.Instance.Reset();
        // Store purchases fail unless a test sets paid.
        AppStore.paid = false;
    }

    public void Dispose()
    {
        if (Directory.Exists(saves)) Directory.Delete(saves, true);
    }

    /// <summary>Starts the host at a scene and returns what the first frame printed.</summary>
    protected string Start(string scene = "MainMenu")
    {
        // Each Start opens a new session, but Preferences and saves carry over within the same
        // test.
        game = new Session(scene);
        return game.Run("wait 0.02");
    }

    protected string Run(params string[] commands)
    {
        var all = "";
        foreach (var c in commands) all += game.Run(c);
        return all;
    }

    protected static GameObject Obj(string name) { return Session.Find(name); }
    protected static T Script<T>() where T : UnityEngine.Object
    {
        // Returns the first object in Engine.Objects that carries a T, or null if none does.
        foreach (var g in Engine.Objects) if (g.GetComponent<T>() is T t) return t;
        return null;
    }

    protected static System.Collections.Generic.IEnumerable<Transform> Children(Transform t)
    {
        for (int i = 0; i < t.childCount; i++) yield return t.GetChild(i);
    }

    protected static bool Faces(Transform t, Vector3 point)
    {
        Vector3 f = t.forward, d = (point - t.position).normalized;
        // A dot product above 0.999 means the forward direction lies within about 2.6 degrees of
        // the direction to the point.
        return f.x * d.x + f.y * d.y + f.z * d.z > 0.999f;
    }

    protected static void NoErrors(string output)
    {
        Assert.DoesNotContain("Error:", output);
        Assert.DoesNotContain("Exception:", output);
    }
}
