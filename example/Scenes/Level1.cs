using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        // TEMPORARY: Level 1 is built by the level issues.
        private static void Level1()
        {
            MainCamera(Build.Sound("level_1_theme", 120f));
        }
    }
}
