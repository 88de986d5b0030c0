using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game afresh, as a new run of the program would, with the start's scenes.</summary>
public static class Play
{
    public static void Start(int scene, string adServerUrl = "")
    {
        Host.Reset();
        foreach (System.Type t in typeof(LevelManager).Assembly.GetTypes())
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly && !t.IsGenericTypeDefinition)
                    f.SetValue(null, f.FieldType.IsValueType ? System.Activator.CreateInstance(f.FieldType) : null);
        Social.localUser.authenticated = false;
        Social.progress.Clear();
        Advertisement.ready = true;
        Advertisement.result = ShowResult.Finished;
        Advertisement.shown = 0;
        adMobManager.myAdmobInstance = null;
        Scenes.adServerUrl = adServerUrl;
        Scenes.Register();
        Host.LoadScene(scene);
    }

    public static GameObject Find(string name) { return Host.Find(name); }

    public static T Get<T>(string name) where T : class { return Host.Find(name).GetComponent<T>(); }
}
