// The example: does Unity's part for GameLevel, and nothing more. It builds the scene as the scene file would,
// runs frames, and turns commands typed on standard input into a user's clicks, drags and typing.
// After each command it prints what the screen shows: a line per row, a character per cell (. L M).
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using Scrpts.Game_Level;
using Scrpts.UI;
using Scrpts.UI.Drag___Drop_System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Stands in for the scene file and the player. It owns the GameLevel, the prefab table and two
/// panels, and Run turns one command into pointer events on the scripts. Each panel's children are
/// rows, and each row's children are cells: the depth that ObjectUIExtension and the renderers read
/// from.
/// </summary>
public class Scene
{
    public readonly GameLevel Level;
    public readonly ObjectsPrefabs Prefabs;
    /// <summary>
    /// Field initializers run before the constructor, so both panels exist before GameLevel gets
    /// them. Their row and cell counts come from a fresh GameGridData and GameInventoryData, which
    /// SceneTests shows as 6×8 and 2×4.
    /// </summary>
    readonly Transform Grid = Panel("Grid", PanelUIExtension.Type.GameGrid, new GameGridData());
    readonly Transform Inventory = Panel("Inventory", PanelUIExtension.Type.Inventory, new GameInventoryData());

    public Scene()
    {
        // Laser index 0 is red and 1 is green, and mirror index K follows the order of the
        // MirrorType values; put's K picks from these arrays.
        Prefabs = new ObjectsPrefabs
        {
            LaserPrefabs = new[] { new Color(1, 0, 0, 1), new Color(0, 1, 0, 1) }
                .Select(color => new ObjectsPrefabs.LaserPrefab { LaserColor = color, Prefab = Prefab<LaserRenderer>(r => r.LaserColor = color) })
                .ToArray(),
            MirrorPrefabs = Enum.GetValues<MirrorType>()
                .Select(type => new ObjectsPrefabs.MirrorPrefab { MirrorType = type, Prefab = Prefab<MirrorRenderer>(r => r.MirrorType = type) })
                .ToArray()
        };
        Level = new GameObject("GameLevel").AddComponent<GameLevel>();
        // GameLevel's Awake has already run inside AddComponent. Its private fields are filled
        // here by reflection, as the Inspector would, before the first RunFrame calls Start.
        Serialize("GridContainer", Grid);
        Serialize("InventoryContainer", Inventory);
        Serialize("Prefabs", Prefabs);
        // Its Awake subscribes to LevelButtonRenderer.SelectButton; with no live instance, the
        // level command calls a null delegate and throws.
        new GameObject("LevelButtons").AddComponent<LevelButtonRenderer>();
        RunFrames();
    }

    public static void Main()
    {
        var scene = new Scene();
        Console.WriteLine(scene.Screen());
        string line;
        // Stops at end of input or quit. A non-number or a missing word throws, uncaught, and ends
        // the program without Quit.
        while ((line = Console.ReadLine()?.Trim()) != null && line != "quit")
        {
            Console.WriteLine(scene.Run(line));
        }

        // Quit sends OnDestroy to every live behaviour, and SceneTests shows that this is when all
        // levels are written to Data/.
        Application.Quit();
    }

    public string Run(string command)
    {
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "level":
                LevelButtonRenderer.SelectButton(int.Parse(words[1]));
                break;
            case "put":
                var prefabs = words[1] == "laser" ? Prefabs.LaserPrefabs.Select(p => p.Prefab) : Prefabs.MirrorPrefabs.Select(p => p.Prefab);
                var cell = Cell(words, 3);
                // The prefab is cloned straight into the cell, then pressed and released on that
                // cell. OnPointerUp finds the cell occupied by the object itself, keeps it there
                // through StartCell and calls OnDropDown to record it.
                var placed = UnityEngine.Object.Instantiate(prefabs.ElementAt(int.Parse(words[2])), cell.position, default, cell);
                placed.GetComponent<ObjectUIExtension>().OnPointerDown(Pointer(cell));
                placed.GetComponent<ObjectUIExtension>().OnPointerUp(Pointer(cell));
                break;
            case "drag":
                var from = Cell(words, 1);
                var to = Cell(words, 4);
                var dragged = from.GetChild(0).GetComponent<ObjectUIExtension>();
                dragged.OnPointerDown(Pointer(from));
                // OnDrag moves the object to the target's position; OnPointerUp then parents it
                // there if that cell is empty, else back under the source cell.
                dragged.OnDrag(Pointer(to));
                dragged.OnPointerUp(Pointer(to));
                break;
            case "digits":
                return Type(new TMP_DigitValidator(), words[1]);
            case "phone":
                return Type(new TMP_PhoneNumberValidator(), words[1]);
            default:
                return "commands: level N | put laser|mirror K grid|inventory X Y | drag grid|inventory X Y grid|inventory X Y | digits TEXT | phone TEXT | quit";
        }

        // Frames run until no Start, Destroy or coroutine is pending, so the screen shows
        // everything the command set off.
        RunFrames();
        return Screen();
    }

    // An input field with a custom validator hands it each typed character.
    public static string Type(TMP_InputValidator validator, string typed)
    {
        var text = "";
        var pos = 0;
        foreach (var ch in typed)
        {
            // The returned char is ignored; the result is the text the validator builds through
            // ref, so "4a2" through the digit validator gives "42".
            validator.Validate(ref text, ref pos, ch);
        }

        return text;
    }

    public string Screen()
    {
        var screen = new StringBuilder();
        foreach (var panel in new[] { Grid, Inventory })
        {
            screen.AppendLine(panel.gameObject.name);
            for (var y = 0; y < panel.childCount; y++)
            {
                var row = panel.GetChild(y);
                for (var x = 0; x < row.childCount; x++)
                {
                    var cell = row.GetChild(x);
                    // Only a cell's first child is shown: L if it has a LaserRenderer, M
                    // otherwise.
                    screen.Append(cell.childCount == 0 ? '.' : cell.GetChild(0).TryGetComponent<LaserRenderer>(out _) ? 'L' : 'M');
                }

                screen.AppendLine();
            }
        }

        return screen.ToString();
    }

    static void RunFrames()
    {
        while (Application.RunFrame())
        {
        }
    }

    static Transform Panel(string name, PanelUIExtension.Type type, GridData data)
    {
        var panel = new GameObject(name);
        panel.AddComponent<PanelUIExtension>().type = type;
        for (var y = 0; y < data.Rows.Length; y++)
        {
            var row = new GameObject($"Row {y}").transform;
            row.SetParent(panel.transform);
            for (var x = 0; x < data.Rows[y].Cells.Length; x++)
            {
                var cell = new GameObject($"Cell {x}").transform;
                cell.SetParent(row);
                // Cells are 100 apart and the inventory sits 1000 lower, so grid x1 y2 is (100,
                // -200) and inventory x3 y1 is (300, -1100).
                cell.position = new Vector3(x * 100, -y * 100 - (int)type * 1000, 0);
            }
        }

        return panel.transform;
    }

    /// <summary>
    /// Prefabs are live GameObjects outside both panels, so Screen never shows them. Instantiate's
    /// field-by-field copy keeps the color or mirror type set here.
    /// </summary>
    static GameObject Prefab<T>(Action<T> setUp) where T : Component, new()
    {
        var prefab = new GameObject(typeof(T).Name);
        prefab.AddComponent<ObjectUIExtension>();
        setUp(prefab.AddComponent<T>());
        return prefab;
    }

    void Serialize(string field, object value)
    {
        typeof(GameLevel).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Level, value);
    }

    Transform Cell(string[] words, int at)
    {
        var panel = words[at] == "grid" ? Grid : Inventory;
        // X picks the cell within row Y, so "grid 1 2" is row 2, cell 1.
        return panel.GetChild(int.Parse(words[at + 2])).GetChild(int.Parse(words[at + 1]));
    }

    static PointerEventData Pointer(Transform cell)
    {
        // pointerEnter is the cell itself, as though the pointer hovered it, which makes that cell
        // the drop target.
        return new PointerEventData { position = new Vector2(cell.position.x, cell.position.y), pointerEnter = cell.gameObject };
    }
}
