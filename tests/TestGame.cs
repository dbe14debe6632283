using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh game per test: an empty scene, a temporary working directory holding the repo's
/// Assets/Resources (or only the levels a test writes) and a temporary PlayerPrefs file.
/// </summary>
public sealed class TestGame : IDisposable
{
    public readonly string directory = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    readonly string oldDirectory = Environment.CurrentDirectory;
    public GameHost host;

    public TestGame(bool withRepoAssets = true)
    {
        EngineHost.ClearScene();
        CommonDefine.xiaoMieDuiXiangs.Clear();
        Directory.CreateDirectory(Path.Combine(directory, "Assets", "Resources", "GameLevelDatas"));
        if (withRepoAssets) CopyDirectory(Path.Combine(RepoRoot(), "Assets"), Path.Combine(directory, "Assets"));
        Environment.CurrentDirectory = directory;
        EngineHost.SetPlayerPrefsFile(Path.Combine(directory, "prefs.txt"));
    }

    public static string RepoRoot()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(dir.FullName, "Assets", "Resources"))) dir = dir.Parent;
        return dir.FullName;
    }

    static void CopyDirectory(string from, string to)
    {
        foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(to, Path.GetRelativePath(from, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target, true);
        }
    }

    /// <summary>Writes level n: the records line, CRLF, then the hinge pairs.</summary>
    public void WriteLevel(int n, string pieces, string hinges)
    {
        File.WriteAllText(Path.Combine(directory, "Assets", "Resources", "GameLevelDatas", n + ".txt"), pieces + "\r\n" + hinges);
    }

    /// <summary>Writes the pieces as level 2 and starts where a game resumes once level 1 is
    /// cleared.</summary>
    public GameHost StartAtLevel2(string pieces, string hinges, bool isEditMode = false)
    {
        WriteLevel(2, pieces, hinges);
        PlayerPrefs.SetInt(CommonDefine.MaxLevelKey, 1);
        PlayerPrefs.Save();
        return Start(isEditMode);
    }

    /// <summary>Starts the game as the host does, in play or edit mode, or the analytics demo scene.</summary>
    public GameHost Start(bool isEditMode = false, bool isDemo = false)
    {
        EngineHost.ClearScene();
        CommonDefine.xiaoMieDuiXiangs.Clear();
        return host = GameHost.Start(isEditMode, isDemo);
    }

    public string Run(string command) => host.Run(command);

    public GameManager Game => GameManager.gameManagerInsta;

    public void Dispose()
    {
        Environment.CurrentDirectory = oldDirectory;
        EngineHost.ClearScene();
        try { Directory.Delete(directory, true); } catch (IOException) { }
    }
}
