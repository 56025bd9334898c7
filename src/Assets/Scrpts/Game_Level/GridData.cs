/*
 * Defines the serializable layout saved for each level: a layout holds rows, each row holds cells,
 * and each cell records whether it is empty or holds a laser or a mirror, with that object's
 * coordinates, world position, Euler rotation and color or mirror kind. The constructors allocate
 * every row and cell up front. GameGridData is 6 rows of 8 cells, and GameInventoryData is 2 rows
 * of 4.
 */
using UnityEngine;

namespace Scrpts.Game_Level
{
    [System.Serializable]
    public class GridData
    {
        public RowData[] Rows;

        /// <summary>
        /// Protected, so layouts are built through the sized subclasses below.
        /// </summary>
        protected GridData(int rowsCount, int cellsCount)
        {
            Rows = new RowData[rowsCount];

            for (int i = 0; i < Rows.Length; i++)
            {
                Rows[i] = new RowData(cellsCount);
            }
        }
    }

    [System.Serializable]
    public class GameGridData : GridData
    {
        public GameGridData() : base(6, 8)
        {
        }
    }

    [System.Serializable]
    public class GameInventoryData : GridData
    {
        public GameInventoryData() : base(2, 4)
        {
        }
    }

    [System.Serializable]
    public class RowData
    {
        public CellData[] Cells;

        public RowData(int length)
        {
            Cells = new CellData[length];

            for (int i = 0; i < Cells.Length; i++)
            {
                Cells[i] = new CellData();
            }
        }
    }

    [System.Serializable]
    public class CellData
    {
        public ObjectType ObjectType;
        public LaserData LaserObject;
        public MirrorData MirrorObject;
    }

    public enum ObjectType
    {
        None,
        Laser,
        Mirror
    }

    public enum MirrorType
    {
        Single,
        Double,
        Splitter
    }

    [System.Serializable]
    public class LaserData
    {
        public Vector2Int Position;
        public Vector3 WorldPosition;
        public Vector3 Rotation;
        public Color LaserColor;
    }
    
    [System.Serializable]
    public class MirrorData
    {
        public Vector2Int Position;
        public Vector3 WorldPosition;
        public Vector3 Rotation;
        public MirrorType MirrorType;
    }
}
