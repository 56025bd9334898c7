/*
 * Checks that levels written by SaveData or SaveDataAsync read back unchanged through ReadData and
 * ReadDataAsync. A missing Data folder or a single deleted level file reads as an empty level and
 * leaves the rest intact.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Scrpts.Game_Level;
using Xunit;
using Xunit.Sdk;

public class GameLevelHandlerTests : DataFolder
{
    static GameLevelData[] Placed()
    {
        var levels = EmptyLevels();
        // Cells are indexed Rows[y].Cells[x], and each object's Position repeats (x, y).
        levels[0].gridData.Rows[2].Cells[1] = Laser(1, 2);
        levels[0].inventoryData.Rows[0].Cells[0] = Mirror(0, 0);
        levels[17].gridData.Rows[5].Cells[7] = Mirror(7, 5);
        levels[23].inventoryData.Rows[1].Cells[3] = Laser(3, 1);
        return levels;
    }

    [Fact]
    public async Task SavedLevelsReadBackEqual()
    {
        Placed().SaveData();

        Assert.Equal(Json(Placed()), Json(GameLevelHandler.ReadData()));
        Assert.Equal(Json(Placed()), Json(await GameLevelHandler.ReadDataAsync()));
    }

    [Fact]
    public async Task SavedAsyncLevelsReadBackEqual()
    {
        Placed().SaveDataAsync();
        // The save is not awaited; waiting on xUnit's synchronization context lets the work posted
        // to it finish before reading.
        await ((AsyncTestSyncContext)SynchronizationContext.Current).WaitForCompletionAsync();

        Assert.Equal(Json(Placed()), Json(GameLevelHandler.ReadData()));
    }

    [Fact]
    public void MissingFolderOrFileReadsAsEmptyLevel()
    {
        // Before any save, Data/ does not exist and all 24 levels read as empty.
        Assert.Equal(Json(EmptyLevels()), Json(GameLevelHandler.ReadData()));

        Placed().SaveData();
        // Only level 0's grid should come back empty; its inventory and level 17 must load as
        // saved.
        File.Delete("Data/Grid/GridLevelData_0.json");
        var levels = GameLevelHandler.ReadData();

        Assert.Equal(Json(new GameGridData()), Json(levels[0].gridData));
        Assert.Equal(Json(Placed()[0].inventoryData), Json(levels[0].inventoryData));
        Assert.Equal(Json(Placed()[17]), Json(levels[17]));
    }
}
