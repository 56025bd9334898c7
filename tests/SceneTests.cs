using System.IO;
using Scrpts.Game_Level;
using UnityEngine;
using Xunit;

// Jobs 1-5 of shared/JOBS.md, through the example's scene, as a user runs them.
public class SceneTests : DataFolder
{
    const string Empty = "Grid\n........\n........\n........\n........\n........\n........\nInventory\n....\n....\n";

    static string Screen(params (int Row, string Line)[] lines)
    {
        var screen = Empty.Split('\n');
        foreach (var (row, line) in lines)
        {
            screen[row] = line;
        }

        return string.Join("\n", screen);
    }

    static void SaveLevels()
    {
        var levels = EmptyLevels();
        levels[0].gridData.Rows[2].Cells[1] = Laser(1, 2);
        levels[0].inventoryData.Rows[0].Cells[0] = Mirror(0, 0);
        levels[1].gridData.Rows[0].Cells[4] = Mirror(4, 0);
        levels.SaveData();
    }

    [Fact]
    public void StartShowsLevelZeroSavedObjects()
    {
        SaveLevels();
        var scene = new Scene();
        var level = scene.Level.GameLevelDatas[0];

        // Level 0 loads at start, with the laser at grid x1 y2 and the mirror at inventory x0 y0.
        Assert.Equal(Screen((3, ".L......"), (8, "M...")), scene.Screen());
        Assert.Equal(ObjectType.Mirror, level.inventoryData.Rows[0].Cells[0].ObjectType);
        Assert.Equal(ObjectType.None, level.gridData.Rows[0].Cells[0].ObjectType);
        Assert.Equal(new Color(0, 1, 0, 1), level.gridData.Rows[2].Cells[1].LaserObject.LaserColor);
    }

    [Fact]
    public void LevelButtonShowsThatLevel()
    {
        SaveLevels();
        var scene = new Scene();

        // Switching levels replaces every shown object, and going back shows level 0's objects
        // again.
        Assert.Equal(Screen((1, "....M...")), scene.Run("level 1"));
        Assert.Equal(Screen((3, ".L......"), (8, "M...")), scene.Run("level 0"));
    }

    [Fact]
    public void PutRecordsTheCell()
    {
        var scene = new Scene();
        scene.Run("level 3");
        // Laser prefab 1 is the green one, and grid x1 y2 lies at (100, -200, 0) from the panel's
        // 100-unit spacing.
        scene.Run("put laser 1 grid 1 2");
        scene.Run("put mirror 2 inventory 3 1");
        var level = scene.Level.GameLevelDatas[3];

        var laser = level.gridData.Rows[2].Cells[1];
        Assert.Equal(ObjectType.Laser, laser.ObjectType);
        Assert.Equal(new Vector2Int(1, 2), laser.LaserObject.Position);
        Assert.Equal(new Vector3(100, -200, 0), laser.LaserObject.WorldPosition);
        Assert.Equal(new Vector3(0, 0, 0), laser.LaserObject.Rotation);
        Assert.Equal(scene.Prefabs.LaserPrefabs[1].LaserColor, laser.LaserObject.LaserColor);
        Assert.Equal(MirrorType.Splitter, level.inventoryData.Rows[1].Cells[3].MirrorObject.MirrorType);
        // The put went into level 3 only, so level 0's same cell stays empty.
        Assert.Equal(ObjectType.None, scene.Level.GameLevelDatas[0].gridData.Rows[2].Cells[1].ObjectType);
    }

    [Fact]
    public void DragMovesTheObjectToAnotherCell()
    {
        var scene = new Scene();
        scene.Run("put laser 0 grid 1 2");

        // Each drag must clear the old cell's record as well as add the new one.
        Assert.Equal(Screen((2, "...L....")), scene.Run("drag grid 1 2 grid 3 1"));
        Assert.Equal(Screen((9, "..L.")), scene.Run("drag grid 3 1 inventory 2 1"));
        var level = scene.Level.GameLevelDatas[0];
        Assert.Equal(ObjectType.None, level.gridData.Rows[2].Cells[1].ObjectType);
        Assert.Equal(ObjectType.None, level.gridData.Rows[1].Cells[3].ObjectType);
        Assert.Equal(new Vector2Int(2, 1), level.inventoryData.Rows[1].Cells[2].LaserObject.Position);

        scene.Run("put mirror 0 grid 0 0");
        // The target grid cell 0 0 already holds the mirror, so the laser returns to inventory x2
        // y1 and both records stay.
        Assert.Equal(Screen((1, "M......."), (9, "..L.")), scene.Run("drag inventory 2 1 grid 0 0"));
        Assert.Equal(ObjectType.Mirror, level.gridData.Rows[0].Cells[0].ObjectType);
        Assert.Equal(ObjectType.Laser, level.inventoryData.Rows[1].Cells[2].ObjectType);
    }

    [Fact]
    public void QuitSavesAllLevelsForTheNextStart()
    {
        var scene = new Scene();
        scene.Run("put mirror 1 grid 7 5");
        scene.Run("level 23");
        scene.Run("put laser 0 inventory 3 0");
        // Quit must write one file per level for each panel, and a fresh Scene then loads level 0
        // at start and level 23 on request.
        Application.Quit();

        Assert.Equal(24, Directory.GetFiles("Data/Grid", "GridLevelData_*.json").Length);
        Assert.Equal(24, Directory.GetFiles("Data/Inventory", "InventoryLevelData_*.json").Length);
        var next = new Scene();
        Assert.Equal(Screen((6, ".......M")), next.Screen());
        Assert.Equal(Screen((8, "...L")), next.Run("level 23"));
    }
}
