/*
 * A serializable table that pairs each laser color and each mirror type with the prefab spawned
 * for it; the example fills it in enum and color order.
 */
using UnityEngine;

namespace Scrpts.Game_Level
{
    [System.Serializable]
    public class ObjectsPrefabs
    {
        public LaserPrefab[] LaserPrefabs;
        public MirrorPrefab[] MirrorPrefabs;

        [System.Serializable]
        public class LaserPrefab
        {
            public Color LaserColor;
            public GameObject Prefab;
        }

        [System.Serializable]
        public class MirrorPrefab
        {
            public MirrorType MirrorType;
            public GameObject Prefab;
        }
    }
}
