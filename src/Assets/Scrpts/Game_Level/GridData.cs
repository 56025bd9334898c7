using UnityEngine;

namespace Scrpts.Game_Level
{
    [System.Serializable]
    public class RowData
    {
        public CellData[] Cells;

        public RowData(int lenght)
        {
            Cells = new CellData[lenght];

            for (int i = 0; i < Cells.Length; i++)
            {
                Cells[i] = new CellData();
            }
        }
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
