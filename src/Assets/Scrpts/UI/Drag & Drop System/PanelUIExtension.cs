/*
 * Marks a panel as the game grid or the inventory; dropped objects copy this type.
 */
using UnityEngine;

namespace Scrpts.UI.Drag___Drop_System
{
    public class PanelUIExtension : MonoBehaviour
    {
        public enum Type
        {
            GameGrid,
            Inventory
        }

        public Type type;
    }
}
