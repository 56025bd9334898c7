/*
 * Static delegates through which a mirror renderer records its placement or clears an old one.
 */
using System;
using UnityEngine;

namespace Scrpts.Game_Level
{
    public static class MirrorSystem
    {
        public static Action<Vector2Int, Vector3, Vector3, MirrorType, bool, bool> SaveData;
        public static Action<Vector2Int, bool, bool> RemoveData;
    }
}
