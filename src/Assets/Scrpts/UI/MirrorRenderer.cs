/*
 * Records a mirror's cell with MirrorSystem after each drop, using the cell's and the row's
 * sibling indices as x and y and the panel type as a grid flag with its negation. A record left at
 * a different cell or panel is removed before the new one is saved.
 */
using Scrpts.Game_Level;
using Scrpts.UI.Drag___Drop_System;
using UnityEngine;

namespace Scrpts.UI
{
    public class MirrorRenderer : MonoBehaviour
    {
        public MirrorType MirrorType;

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
                MirrorSystem.RemoveData?.Invoke(SavedPosition, IsSavedOnGrid, !IsSavedOnGrid);
            }

            MirrorSystem.SaveData?.Invoke(position, transform.position, transform.eulerAngles, MirrorType, isOnGrid, !isOnGrid);
            IsSaved = true;
            SavedPosition = position;
            IsSavedOnGrid = isOnGrid;
        }
    }
}
