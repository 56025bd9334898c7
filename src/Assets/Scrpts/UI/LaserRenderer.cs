/*
 * Records a laser's cell with LaserSystem on every drop: x is the cell's sibling index and y is
 * its row's index, and the two booleans are the grid flag and its negation. If an earlier record
 * sits at another cell or on the other panel, it is removed first; a drop back on the same cell
 * only saves again.
 */
using Scrpts.Game_Level;
using Scrpts.UI.Drag___Drop_System;
using UnityEngine;

namespace Scrpts.UI
{
    public class LaserRenderer : MonoBehaviour
    {
        public Color LaserColor;

        private bool IsSaved;
        private Vector2Int SavedPosition;
        private bool IsSavedOnGrid;

        public void OnDropDown()
        {
            var cell = transform.parent;
            var position = new Vector2Int(cell.GetSiblingIndex(), cell.parent.GetSiblingIndex());
            var isOnGrid = GetComponent<ObjectUIExtension>().type == PanelUIExtension.Type.GameGrid;

            if (IsSaved && (position != SavedPosition || isOnGrid != IsSavedOnGrid))
            {
                LaserSystem.RemoveData?.Invoke(SavedPosition, IsSavedOnGrid, !IsSavedOnGrid);
            }

            LaserSystem.SaveData?.Invoke(position, transform.position, transform.eulerAngles, LaserColor, isOnGrid, !isOnGrid);
            IsSaved = true;
            SavedPosition = position;
            IsSavedOnGrid = isOnGrid;
        }
    }
}
