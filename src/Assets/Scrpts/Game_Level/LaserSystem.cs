/*
 * Static delegates through which a laser renderer records its placement or clears an old one.
 */
using System;
using UnityEngine;

namespace Scrpts.Game_Level
{
    public static class LaserSystem
    {
        public static Action<Vector2Int, Vector3, Vector3, Color, bool, bool> SaveData;
        public static Action<Vector2Int, bool, bool> RemoveData;
    }
}
