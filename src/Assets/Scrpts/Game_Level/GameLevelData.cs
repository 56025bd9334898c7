/*
 * Pairs one level's grid and inventory layouts and stores an array of them as JSON files.
 * GameLevelHandler writes element i to Data/Grid/GridLevelData_i.json and
 * Data/Inventory/InventoryLevelData_i.json, creating the folders when they are missing. The Data
 * root is a relative path, so System.IO resolves it against the process's current directory.
 * ReadData and ReadDataAsync start from 24 fresh default records and replace a record's grid or
 * inventory only where a matching file is found. Each sync method has an async counterpart that
 * follows the same steps with awaited file calls.
 */
using System.Threading.Tasks;
using UnityEngine;

namespace Scrpts.Game_Level
{
    [System.Serializable]
    public class GameLevelData
    {
        public GameGridData gridData;
        public GameInventoryData inventoryData;

        /// <summary>
        /// Fills both halves with empty default layouts, so a new record is usable even when no
        /// file exists for it.
        /// </summary>
        public GameLevelData()
        {
            gridData = new GameGridData();
            inventoryData = new GameInventoryData();
        }
    }
    
    public static class GameLevelHandler
    {
        /// <summary>
        /// Relative root, joined with the Grid or Inventory subfolder by GetFolderPath and GetPath.
        /// </summary>
        const string Path = "Data";
        const string EditorPath = "D:\\Projects\\Unity\\Projects\\Gra_2D_Zlecenie\\Assets\\Data";
        const string GameGridPath = "Grid";
        const string InventoryGridPath = "Inventory";
        const string GameGridBaseFileName = "GridLevelData";
        const string InventoryGridBaseFileName = "InventoryLevelData";

        /// <summary>
        /// An extension method, so callers write GameLevelDatas.SaveData(). It writes all grid
        /// files, then all inventory files, and blocks until both are done.
        /// </summary>
        public static void SaveData(this GameLevelData[] data)
        {
            SaveGridData(data);
            SaveInventoryData(data);
        }
        
        /// <summary>
        /// Declared async void, so callers cannot await it or observe its completion or exceptions.
        /// All grid files are written before any inventory file is started.
        /// </summary>
        public static async void SaveDataAsync(this GameLevelData[] data)
        {
            await SaveGridDataAsync(data);
            await SaveInventoryDataAsync(data);
        }

        static void SaveGridData(GameLevelData[] data)
        {
            // FileExist also accepts directories, so this creates the folder only when it is
            // absent; CreateDirectory also creates a missing Data parent.
            if (!FileExist(GetFolderPath(GameGridPath)))
            {
                System.IO.Directory.CreateDirectory(GetFolderPath(GameGridPath));
            }

            for (int i = 0; i < data.Length; i++)
            {
                // The file name carries the array index, e.g. index 3 becomes
                // GridLevelData_3.json. Existing files are overwritten, and files whose index is
                // at or beyond data.Length stay on disk untouched.
                string fileName = $"{GameGridBaseFileName}_{i}.json";
                string path = GetPath(GameGridPath, fileName);
            
                string json = JsonUtility.ToJson(data[i].gridData);
                System.IO.File.WriteAllText(path, json);
            }
        }
        
        /// <summary>
        /// Follows the same steps as SaveGridData but awaits each write in turn, so the files are
        /// written one after another.
        /// </summary>
        static async Task SaveGridDataAsync(GameLevelData[] data)
        {
            if (!FileExist(GetFolderPath(GameGridPath)))
            {
                System.IO.Directory.CreateDirectory(GetFolderPath(GameGridPath));
            }

            for (int i = 0; i < data.Length; i++)
            {
                string fileName = $"{GameGridBaseFileName}_{i}.json";
                string path = GetPath(GameGridPath, fileName);
            
                string json = JsonUtility.ToJson(data[i].gridData);
                await System.IO.File.WriteAllTextAsync(path, json);
            }
        }
        
        /// <summary>
        /// Inventory counterpart of SaveGridData, writing inventoryData into the Inventory folder.
        /// </summary>
        static void SaveInventoryData(GameLevelData[] data)
        {
            if (!FileExist(GetFolderPath(InventoryGridPath)))
            {
                System.IO.Directory.CreateDirectory(GetFolderPath(InventoryGridPath));
            }

            for (int i = 0; i < data.Length; i++)
            {
                string fileName = $"{InventoryGridBaseFileName}_{i}.json";
                string path = GetPath(InventoryGridPath, fileName);
            
                string json = JsonUtility.ToJson(data[i].inventoryData);
                System.IO.File.WriteAllText(path, json);
            }
        }
        
        static async Task SaveInventoryDataAsync(GameLevelData[] data)
        {
            if (!FileExist(GetFolderPath(InventoryGridPath)))
            {
                System.IO.Directory.CreateDirectory(GetFolderPath(InventoryGridPath));
            }

            for (int i = 0; i < data.Length; i++)
            {
                string fileName = $"{InventoryGridBaseFileName}_{i}.json";
                string path = GetPath(InventoryGridPath, fileName);
            
                string json = JsonUtility.ToJson(data[i].inventoryData);
                await System.IO.File.WriteAllTextAsync(path, json);
            }
        }

        public static GameLevelData[] ReadData()
        {
            // The record count is fixed at 24, not taken from the number of files, and each record
            // starts with default layouts from the GameLevelData constructor.
            var tempData = new GameLevelData[24];
            for (int i = 0; i < tempData.Length; i++)
            {
                tempData[i] = new GameLevelData();
            }
            // Grid files are read before inventory files, and each pass replaces only its own half
            // of each record.
            ReadGridData(ref tempData);
            ReadInventoryData(ref tempData);

            return tempData;
        }
        
        public static async Task<GameLevelData[]> ReadDataAsync()
        {
            var tempData = new GameLevelData[24];
            for (int i = 0; i < tempData.Length; i++)
            {
                tempData[i] = new GameLevelData();
            }
            // Both helpers fill and return the same array they are given, so this reassignment
            // keeps the same object.
            tempData = await ReadGridDataAsync(tempData);
            tempData = await ReadInventoryDataAsync(tempData);

            return tempData;
        }

        /// <summary>
        /// If the Grid folder is missing or empty, every record's grid is reset to defaults;
        /// otherwise the loop below runs once per file in the folder.
        /// </summary>
        static void ReadGridData(ref GameLevelData[] data)
        {
            if (!FileExist(GetFolderPath(GameGridPath)))
            {
                for (int i = 0; i < data.Length; i++)
                {
                    data[i].gridData = new GameGridData();
                }

                return;
            }

            // Counts every file in the folder, whatever its name, and uses the count as the upper
            // index bound. With only GridLevelData_0 and GridLevelData_5 present, the count is 2:
            // index 0 is read, index 1 gets defaults, and the file for 5 is never read.
            int filesCount = new System.IO.DirectoryInfo(GetFolderPath(GameGridPath)).GetFiles().Length;

            if (filesCount <= 0)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    data[i].gridData = new GameGridData();
                }
                
                return;
            }

            for (int i = 0; i < filesCount; i++)
            {
                string fileName = $"{GameGridBaseFileName}_{i}.json";
                string path = GetPath(GameGridPath, fileName);

                // A gap in the numbering leaves that record with a fresh empty grid.
                if (!FileExist(path))
                {
                    Debug.Log($"i-{i} ,  data.lenght-{data.Length} ,  files.count-{filesCount}");
                    data[i].gridData = new GameGridData();
                    continue;
                }

                // The parsed object replaces the whole gridData of record i.
                GameGridData gridData = JsonUtility.FromJson<GameGridData>(System.IO.File.ReadAllText(path));

                data[i].gridData = gridData;
            }
        }

        /// <summary>
        /// Public async variant of ReadGridData with the same three cases; it changes the given
        /// array and returns it.
        /// </summary>
        public static async Task<GameLevelData[]> ReadGridDataAsync(GameLevelData[] data)
        {
            if (!FileExist(GetFolderPath(GameGridPath)))
            {
                for (int i = 0; i < data.Length; i++)
                {
                    data[i].gridData = new GameGridData();
                }

                return data;
            }

            int filesCount = new System.IO.DirectoryInfo(GetFolderPath(GameGridPath)).GetFiles().Length;

            if (filesCount <= 0)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    data[i].gridData = new GameGridData();
                }
                
                return data;
            }

            for (int i = 0; i < filesCount; i++)
            {
                string fileName = $"{GameGridBaseFileName}_{i}.json";
                string path = GetPath(GameGridPath, fileName);

                if (!FileExist(path))
                {
                    Debug.Log($"i-{i} ,  data.lenght-{data.Length} ,  files.count-{filesCount}");
                    data[i].gridData = new GameGridData();
                    continue;
                }

                GameGridData gridData = JsonUtility.FromJson<GameGridData>(await System.IO.File.ReadAllTextAsync(path));

                data[i].gridData = gridData;
            }

            return data;
        }
        
        /// <summary>
        /// Inventory counterpart of ReadGridData: the same folder checks, file counting and gap
        /// handling, applied to inventoryData and the Inventory folder.
        /// </summary>
        static void ReadInventoryData(ref GameLevelData[] data)
        {
            if (!FileExist(GetFolderPath(InventoryGridPath)))
            {
                for (int i = 0; i < data.Length; i++)
                {
                    data[i].inventoryData = new GameInventoryData();
                }

                return;
            }

            int filesCount = new System.IO.DirectoryInfo(GetFolderPath(InventoryGridPath)).GetFiles().Length;

            if (filesCount <= 0)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    data[i].inventoryData = new GameInventoryData();
                }
                
                return;
            }

            for (int i = 0; i < filesCount; i++)
            {
                string fileName = $"{InventoryGridBaseFileName}_{i}.json";
                string path = GetPath(InventoryGridPath, fileName);

                if (!FileExist(path))
                {
                    Debug.Log($"i-{i} ,  data.lenght-{data.Length} ,  files.count-{filesCount}");
                    data[i].inventoryData = new GameInventoryData();
                    continue;
                }

                GameInventoryData inventoryData = JsonUtility.FromJson<GameInventoryData>(System.IO.File.ReadAllText(path));

                data[i].inventoryData = inventoryData;
            }
        }
        
        /// <summary>
        /// Async inventory variant, following ReadGridDataAsync step for step.
        /// </summary>
        public static async Task<GameLevelData[]> ReadInventoryDataAsync(GameLevelData[] data)
        {
            if (!FileExist(GetFolderPath(InventoryGridPath)))
            {
                for (int i = 0; i < data.Length; i++)
                {
                    data[i].inventoryData = new GameInventoryData();
                }

                return data;
            }

            int filesCount = new System.IO.DirectoryInfo(GetFolderPath(InventoryGridPath)).GetFiles().Length;

            if (filesCount <= 0)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    data[i].inventoryData = new GameInventoryData();
                }
                
                return data;
            }

            for (int i = 0; i < filesCount; i++)
            {
                string fileName = $"{InventoryGridBaseFileName}_{i}.json";
                string path = GetPath(InventoryGridPath, fileName);

                if (!FileExist(path))
                {
                    Debug.Log($"i-{i} ,  data.lenght-{data.Length} ,  files.count-{filesCount}");
                    data[i].inventoryData = new GameInventoryData();
                    continue;
                }

                GameInventoryData inventoryData = JsonUtility.FromJson<GameInventoryData>(await System.IO.File.ReadAllTextAsync(path));

                data[i].inventoryData = inventoryData;
            }

            return data;
        }
        
        /// <summary>
        /// True for an existing file or directory, so the same check works for both folder paths
        /// and file paths.
        /// </summary>
        static bool FileExist(string path)
        {
            return System.IO.File.Exists(path) || System.IO.Directory.Exists(path);
        }

        /// <summary>
        /// Builds Data/folder/fileName with the platform's path separator through Path.Combine.
        /// </summary>
        static string GetPath(string folder, string fileName)
        {
            string rootPath = Path;
            Debug.Log(rootPath);
            return System.IO.Path.Combine(rootPath, folder, fileName) ?? "";
        }
        
        /// <summary>
        /// Builds Data/folder, which is used for the existence checks, CreateDirectory and file
        /// counting.
        /// </summary>
        static string GetFolderPath(string folder)
        {
            string rootPath = Path;
            Debug.Log(rootPath);
            return System.IO.Path.Combine(rootPath, folder) ?? "";
        }
    }
}
