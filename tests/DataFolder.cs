using System;
using System.IO;
using System.Text.Json;
using Scrpts.Game_Level;
using UnityEngine;
using Xunit;

// Data/ is relative to the working directory: each test that touches it runs in a fresh temporary one,
// one at a time (the "Data" collection), and quits the stand-in's application when it ends.
[Collection("Data")]
public abstract class DataFolder : IDisposable
{
    readonly string previous = Environment.CurrentDirectory;

    protected DataFolder()
    {
        Environment.CurrentDirectory = Directory.CreateTempSubdirectory().FullName;
    }

    public void Dispose()
    {
        // Quit runs while the temporary folder is still current, so anything it writes lands there
        // and is deleted with it.
        Application.Quit();
        var folder = Environment.CurrentDirectory;
        // The folder is left before deletion, since Windows refuses to delete a process's current
        // directory.
        Environment.CurrentDirectory = previous;
        Directory.Delete(folder, true);
    }

    protected static GameLevelData[] EmptyLevels()
    {
        // Twenty-four levels, the count the quit test expects files for.
        var levels = new GameLevelData[24];
        for (var i = 0; i < levels.Length; i++)
        {
            levels[i] = new GameLevelData();
        }

        return levels;
    }

    protected static CellData Laser(int x, int y) => new CellData
    {
        ObjectType = ObjectType.Laser,
        LaserObject = new LaserData { Position = new Vector2Int(x, y), WorldPosition = new Vector3(1, 2, 3), Rotation = new Vector3(0, 0, 90), LaserColor = new Color(0, 1, 0, 1) }
    };

    protected static CellData Mirror(int x, int y) => new CellData
    {
        ObjectType = ObjectType.Mirror,
        MirrorObject = new MirrorData { Position = new Vector2Int(x, y), MirrorType = MirrorType.Splitter }
    };

    /// <summary>
    /// IncludeFields makes System.Text.Json write public fields, which it skips by default.
    /// </summary>
    protected static string Json(object data) => JsonSerializer.Serialize(data, new JsonSerializerOptions { IncludeFields = true });
}
