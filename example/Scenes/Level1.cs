namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Level 1, left to right along x: the spawners at 0, props from 10, the encounter at 30,
        /// the mini-boss at 80, the Boss1Trigger walk at 100 and the true boss at 120.
        /// </summary>
        private static void Level1()
        {
            Level1Stage();
            Level1Enemies();
            Level1Bosses();
        }
    }
}
