using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the job tests: the shared assets and scene builders of example/ are made once; every
/// test starts from an empty profile, no scene, time reset and a seeded Random.
/// </summary>
public abstract class GameTest
{
    static bool built;

    protected GameTest()
    {
        if (!built)
        {
            Host.prefsPath = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Environment.ProcessId + ".json");
            GameAssets.Build();
            Host.RegisterScene("Title", TitleScene.Build);
            Host.RegisterScene("MainMenu", MainMenuScene.Build);
            Host.RegisterScene("GamePlay", GamePlayScene.Build);
            built = true;
        }
        Host.Reset();
        PlayerPrefs.DeleteAll();
        Random.InitState(1);
    }

    /// <summary>Launches the title scene, which creates or loads the profile.</summary>
    protected TapToStart Launch()
    {
        Host.LoadScene("Title");
        Host.Frame();
        return Host.Find<TapToStart>();
    }
}
