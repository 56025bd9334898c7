/*
 * Keeps every level's layout in memory and mirrors the active level onto two UI containers, whose
 * children are rows and whose grandchildren are cells. Awake loads all records from disk and
 * subscribes to static events. UpdateLevel switches the active index, empties both containers and
 * spawns laser and mirror prefabs from the stored cells. The LaserSystem and MirrorSystem SaveData
 * and RemoveData events write edits back into the record at the current index. OnDestroy saves the
 * whole array and unsubscribes. Every handler indexes GameLevelDatas by GameLevelIndex, so the
 * data must be loaded before any event can arrive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Scrpts.UI;
using Scrpts.UI.Drag___Drop_System;
using UnityEngine;
using Color = UnityEngine.Color;
using Quaternion = UnityEngine.Quaternion;
using Random = System.Random;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

namespace Scrpts.Game_Level
{
    public class GameLevel : MonoBehaviour
    {
        /// <summary>
        /// Static, so any script can switch levels by invoking it with a level index. OnUpdateIndex
        /// is added in Awake and removed in OnDestroy. It is a plain delegate field, so invoking it
        /// while nothing is subscribed throws a NullReferenceException.
        /// </summary>
        public static Action<int> UpdateLevel;
        
        [Header("UI Properties")] 
        [SerializeField] private Transform GridContainer;
        /// <summary>
        /// Uses the same row and cell layout as GridContainer, filled from the active level's
        /// inventoryData.
        /// </summary>
        [SerializeField] private Transform InventoryContainer;
        
        [Header("Properties")] 
        public int GameLevelIndex;
        
        [Header("Prefabs To Load")]
        [SerializeField] private ObjectsPrefabs Prefabs;
        
        [Header("Debug (Readonly)")]
        public GameLevelData[] GameLevelDatas;

        private void Awake()
        {
            // Loaded before the subscriptions below, so no handler can run against an unset array.
            this.GameLevelDatas = GameLevelHandler.ReadData();
            
            // Static events outlive this component, so each += here is paired with a -= in
            // OnDestroy; without that, a destroyed instance would still be called.
            UpdateLevel += OnUpdateIndex;
            LaserSystem.SaveData += UpdateLaserData;
            MirrorSystem.SaveData += UpdateMirrorData;
            LaserSystem.RemoveData += ClearAt;
            MirrorSystem.RemoveData += ClearAt;
        }

        private void OnDestroy()
        {
            // Writes every level's grid and inventory JSON synchronously before the handlers are
            // detached.
            this.GameLevelDatas.SaveData();
            
            LaserSystem.RemoveData -= ClearAt;
            MirrorSystem.RemoveData -= ClearAt;
            LaserSystem.SaveData -= UpdateLaserData;
            MirrorSystem.SaveData -= UpdateMirrorData;
            UpdateLevel -= OnUpdateIndex;
        }

        private IEnumerator Start()
        {
            // Start runs as a coroutine, and the two end-of-frame waits push the button selection
            // past the end of the second frame, after every Start of the first frame has run.
            yield return new WaitForEndOfFrame();

            yield return new WaitForEndOfFrame();
            
            LevelButtonRenderer.SelectButton.Invoke(0);
        }

        /// <summary>
        /// Handler for UpdateLevel. Each container is cleared before it is reloaded. Destroy only
        /// takes effect at the end of the frame, so old and new objects share the same cells for
        /// that one frame.
        /// </summary>
        private void OnUpdateIndex(int index)
        {
            Debug.Log("OnUpdateIndex");
            
            this.GameLevelIndex = index;
            ClearGameGrid();
            UpdateGrid();
            ClearInventoryGrid();
            UpdateInventory();
        }

        private void ClearGameGrid()
        {
            Debug.Log("ClearGameGrid");
            
            Debug.Log($"rows count - {GridContainer.childCount}");
            for (var i = 0; i < GridContainer.childCount; i++)
            {
                var row = GridContainer.GetChild(i);
                Debug.Log($"cells count - {row.childCount}");
                
                for (var j = 0; j < row.childCount; j++)
                {
                    var cell = row.GetChild(j);
                    // Destroy is deferred to the end of the frame, so childCount does not shrink
                    // inside this loop, and indexing by k still reaches every child of the cell.
                    for (var k = 0; k < cell.childCount; k++)
                    {
                        Destroy(cell.GetChild(k).gameObject);
                        Debug.Log($"Destroyed object index [x-{i}, y-{j}]");
                    }
                }
            }
        }

        private void UpdateGrid()
        {
            Debug.Log("UpdateGrid");
            
            List<LaserRenderer> lasers = new();
            List<MirrorRenderer> mirrors = new();

            // GameLevelIndex must lie within the loaded records, or this lookup throws.
            var gameGridData = GameLevelDatas[GameLevelIndex].gridData;

            for (var i = 0; i < gameGridData.Rows.Length; i++)
            {
                var row = gameGridData.Rows[i];
                for (var j = 0; j < row.Cells.Length; j++)
                {
                    var cell = row.Cells[j];
                    // Empty cells spawn nothing; any other unknown value is also skipped, through
                    // the default branch below.
                    if (cell.ObjectType == ObjectType.None)
                    {
                        continue;
                    }
                    
                    switch (cell.ObjectType)
                    {
                        case ObjectType.Laser:
                            var laserData = cell.LaserObject;
                            Debug.Log($"Load New Data [Laser], [{laserData.Position}, {laserData.WorldPosition}, {laserData.Rotation}, {laserData.LaserColor.ToString()}]");
                            // Picks the first prefab entry whose color equals the saved color, and
                            // falls back to the first entry when none matches, so a saved laser is
                            // still spawned.
                            var lprefab = Prefabs.LaserPrefabs.FirstOrDefault(laser => laser.LaserColor == laserData.LaserColor);
                            if (lprefab == null)
                            {
                                lprefab = Prefabs.LaserPrefabs[0];
                            }

                            // The parent is found by the saved coordinates (row y, then cell x),
                            // while the saved position and Euler rotation are applied in world
                            // space by this Instantiate overload.
                            var lobj = Instantiate(lprefab.Prefab, laserData.WorldPosition,
                                        Quaternion.Euler(laserData.Rotation),
                                        GridContainer.GetChild(laserData.Position.y).GetChild(laserData.Position.x))
                                    .GetComponent<ObjectUIExtension>();
                            // Post-spawn setup runs as a coroutine because it has to wait for the
                            // end of the frame.
                            StartCoroutine(InitGridProperties(lobj));
                            // This continue and the break in the mirror branch have the same
                            // effect, because nothing follows the switch in the loop body.
                            continue;
                        case ObjectType.Mirror:
                            var mirrorData = cell.MirrorObject;
                            Debug.Log($"Load New Data [Mirror], [{mirrorData.Position}, {mirrorData.WorldPosition}, {mirrorData.Rotation}, {mirrorData.MirrorType.ToString()}]");
                            var mprefab = Prefabs.MirrorPrefabs.FirstOrDefault(mirror => mirror.MirrorType == mirrorData.MirrorType);
                            if (mprefab == null)
                            {
                                mprefab = Prefabs.MirrorPrefabs[0];
                            }

                            var mobj = Instantiate(mprefab.Prefab, mirrorData.WorldPosition,
                                    Quaternion.Euler(mirrorData.Rotation),
                                        GridContainer.GetChild(mirrorData.Position.y).GetChild(mirrorData.Position.x))
                                .GetComponent<ObjectUIExtension>();
                            StartCoroutine(InitGridProperties(mobj));
                            break;
                        default:
                            continue;
                    }
                }
            }
        }

        /// <summary>
        /// Sets up a freshly spawned object. It marks the object's type, waits for the end of the
        /// frame, replays pointer down, drag and up, waits again, and then calls OnDropDown. The
        /// pointer handlers receive null, so they must not read from the event data.
        /// </summary>
        private IEnumerator InitGridProperties(ObjectUIExtension objectUIExtension)
        {
            // UpdateInventory also sends its objects through this coroutine, so inventory objects
            // get this type as well.
            objectUIExtension.type = PanelUIExtension.Type.GameGrid;
            yield return new WaitForEndOfFrame();
            
            objectUIExtension.OnPointerDown(null);
            objectUIExtension.OnDrag(null);
            objectUIExtension.OnPointerUp(null);

            yield return new WaitForEndOfFrame();
            
            // The two checks are independent: an object with both components gets both OnDropDown
            // calls, and one with neither gets none.
            if (objectUIExtension.TryGetComponent<LaserRenderer>(out var lr))
            {
                lr.OnDropDown();
            }

            if (objectUIExtension.TryGetComponent<MirrorRenderer>(out var mr))
            {
                mr.OnDropDown();
            }
        }

        /// <summary>
        /// Uses the same three-level sweep as ClearGameGrid on the inventory container, without
        /// logging; removal is likewise deferred to the end of the frame.
        /// </summary>
        private void ClearInventoryGrid()
        {
            for (var i = 0; i < InventoryContainer.childCount; i++)
            {
                var row = InventoryContainer.GetChild(i);
                
                for (var j = 0; j < row.childCount; j++)
                {
                    var cell = row.GetChild(j);
                    for (var k = 0; k < cell.childCount; k++)
                    {
                        Destroy(cell.GetChild(k).gameObject);
                    }
                }
            }
        }

        /// <summary>
        /// Works like UpdateGrid for inventoryData, with the same prefab lookup and fallback, but
        /// it parents objects under InventoryContainer cells.
        /// </summary>
        private void UpdateInventory()
        {
            List<LaserRenderer> lasers = new();
            List<MirrorRenderer> mirrors = new();

            var inventoryData = GameLevelDatas[GameLevelIndex].inventoryData;

            for (var i = 0; i < inventoryData.Rows.Length; i++)
            {
                var row = inventoryData.Rows[i];
                for (var j = 0; j < row.Cells.Length; j++)
                {
                    var cell = row.Cells[j];
                    if (cell.ObjectType == ObjectType.None)
                    {
                        continue;
                    }
                    
                    switch (cell.ObjectType)
                    {
                        case ObjectType.Laser:
                            var laserData = cell.LaserObject;
                            Debug.Log($"Load New Data [Laser], [{laserData.Position}, {laserData.WorldPosition}, {laserData.Rotation}, {laserData.LaserColor.ToString()}]");
                            var lprefab = Prefabs.LaserPrefabs.FirstOrDefault(laser => laser.LaserColor == laserData.LaserColor);
                            if (lprefab == null)
                            {
                                lprefab = Prefabs.LaserPrefabs[0];
                            }

                            var lobj = Instantiate(lprefab.Prefab, laserData.WorldPosition,
                                        Quaternion.Euler(laserData.Rotation),
                                        InventoryContainer.GetChild(laserData.Position.y).GetChild(laserData.Position.x))
                                    .GetComponent<ObjectUIExtension>();
                            StartCoroutine(InitGridProperties(lobj));
                            continue;
                        case ObjectType.Mirror:
                            var mirrorData = cell.MirrorObject;
                            Debug.Log($"Load New Data [Mirror], [{mirrorData.Position}, {mirrorData.WorldPosition}, {mirrorData.Rotation}, {mirrorData.MirrorType.ToString()}]");
                            var mprefab = Prefabs.MirrorPrefabs.FirstOrDefault(mirror => mirror.MirrorType == mirrorData.MirrorType);
                            if (mprefab == null)
                            {
                                mprefab = Prefabs.MirrorPrefabs[0];
                            }

                            var mobj = Instantiate(mprefab.Prefab, mirrorData.WorldPosition,
                                    Quaternion.Euler(mirrorData.Rotation),
                                        InventoryContainer.GetChild(mirrorData.Position.y).GetChild(mirrorData.Position.x))
                                .GetComponent<ObjectUIExtension>();
                            StartCoroutine(InitGridProperties(mobj));
                            break;
                        default:
                            continue;
                    }
                }
            }
        }
        
        /// <summary>
        /// Handler for both systems' RemoveData events. The flags are checked separately, so
        /// passing both true empties the same coordinates in the grid and the inventory, and
        /// passing both false changes nothing.
        /// </summary>
        private void ClearAt(Vector2Int Position, bool IsOnGrid, bool IsOnInventory)
        {
            Debug.Log($"{Position.ToString()} Sync Object Position (Remove Data)");
            
            if (IsOnGrid)
            {
                ClearAtGrid(Position);
            }

            if (IsOnInventory)
            {
                ClearAtInventory(Position);
            }
        }
        
        private void ClearAtGrid(Vector2Int Position)
        {
            // CellData is a class, so item refers to the stored cell and the assignments below
            // change GameLevelDatas directly. Coordinates outside the row or cell arrays throw
            // IndexOutOfRangeException.
            var item = GameLevelDatas[GameLevelIndex].gridData.Rows[Position.y].Cells[Position.x];
            // Both references are nulled as well, so a cell marked None carries no leftover laser
            // or mirror record.
            item.ObjectType = ObjectType.None;
            item.MirrorObject = null;
            item.LaserObject = null;
        }

        private void ClearAtInventory(Vector2Int Position)
        {
            // Applies the same reset to the inventory arrays, which default to 2 rows of 4 cells.
            var item = GameLevelDatas[GameLevelIndex].inventoryData.Rows[Position.y].Cells[Position.x];
            item.ObjectType = ObjectType.None;
            item.MirrorObject = null;
            item.LaserObject = null;
        }

        /// <summary>
        /// Handler for LaserSystem.SaveData. Each flag separately decides whether the grid, the
        /// inventory or both receive the laser record.
        /// </summary>
        private void UpdateLaserData(Vector2Int Position, Vector3 WorldPosition, Vector3 Rotation, Color LaserColor, bool IsOnGrid, bool IsOnInventory)
        {
            Debug.Log($"{Position.ToString()} Sync Laser Position");
            
            if (IsOnGrid)
            {
                UpdateLaserDataGrid(Position, WorldPosition, Rotation, LaserColor);
            }

            if (IsOnInventory)
            {
                UpdateLaserDataInventory(Position, WorldPosition, Rotation, LaserColor);
            }
        }
        
        private void UpdateLaserDataGrid(Vector2Int Position, Vector3 WorldPosition, Vector3 Rotation, Color LaserColor)
        {
            Debug.Log($"{Position.ToString()} Sync Laser Position Grid");
            
            var item = GameLevelDatas[GameLevelIndex].gridData.Rows[Position.y].Cells[Position.x];
            
            item.ObjectType = ObjectType.Laser;
            // A new LaserData replaces the old one on every save, and only LaserObject is
            // replaced. Any MirrorObject already in the cell stays there, but UpdateGrid reads
            // only the member that ObjectType names.
            item.LaserObject = new LaserData
            {
                Position = Position,
                WorldPosition = WorldPosition,
                Rotation = Rotation,
                LaserColor = LaserColor
            };
        }
        
        private void UpdateLaserDataInventory(Vector2Int Position, Vector3 WorldPosition, Vector3 Rotation, Color LaserColor)
        {
            Debug.Log($"{Position.ToString()} Sync Laser Position Inventory");
            
            var item = GameLevelDatas[GameLevelIndex].inventoryData.Rows[Position.y].Cells[Position.x];
            
            item.ObjectType = ObjectType.Laser;
            item.LaserObject = new LaserData
            {
                Position = Position,
                WorldPosition = WorldPosition,
                Rotation = Rotation,
                LaserColor = LaserColor
            };
        }

        /// <summary>
        /// Handler for MirrorSystem.SaveData, routed by the two flags in the same way as
        /// UpdateLaserData.
        /// </summary>
        private void UpdateMirrorData(Vector2Int Position, Vector3 WorldPosition, Vector3 Rotation, MirrorType MirrorType, bool IsOnGrid, bool IsOnInventory)
        {
            Debug.Log($"{Position.ToString()} Sync Mirror Position");
            
            if (IsOnGrid)
            {
                UpdateMirrorDataGrid(Position, WorldPosition, Rotation, MirrorType);
            }

            if (IsOnInventory)
            {
                UpdateMirrorDataInventory(Position, WorldPosition, Rotation, MirrorType);
            }
        }
        
        private void UpdateMirrorDataGrid(Vector2Int Position, Vector3 WorldPosition, Vector3 Rotation, MirrorType MirrorType)
        {
            // Only ObjectType and MirrorObject are overwritten; a LaserObject left in the cell
            // stays but is ignored on load, because ObjectType now says Mirror.
            var item = GameLevelDatas[GameLevelIndex].gridData.Rows[Position.y].Cells[Position.x];
            item.ObjectType = ObjectType.Mirror;
            item.MirrorObject = new MirrorData
            {
                Position = Position,
                WorldPosition = WorldPosition,
                Rotation = Rotation,
                MirrorType = MirrorType
            };
        }

        private void UpdateMirrorDataInventory(Vector2Int Position, Vector3 WorldPosition, Vector3 Rotation, MirrorType MirrorType)
        {
            var item = GameLevelDatas[GameLevelIndex].inventoryData.Rows[Position.y].Cells[Position.x];
            item.ObjectType = ObjectType.Mirror;
            item.MirrorObject = new MirrorData
            {
                Position = Position,
                WorldPosition = WorldPosition,
                Rotation = Rotation,
                MirrorType = MirrorType
            };
        }
    }
}
