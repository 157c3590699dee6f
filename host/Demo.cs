namespace Host
{
    public static partial class Scenes
    {
        static void Demo() { }
        static void GamePlay() { }
    }
}
