using UnityEngine;

namespace  VELVADOR
{
 /// <summary>
 /// Carries the level name across scene loads, since static fields outlive scene changes.
 /// </summary>
 public  static class StaticLoader {

    private static string levelToLoad = string.Empty;
    public static bool RestartLevel = false;

    /// <summary>
    /// Requests the loading.
    /// </summary>
    /// <param name="level">Level.</param>
    public static void RequestLoading(string level)
    {
        if (levelToLoad != string.Empty)
        {
            levelToLoad = string.Empty;
        }
        // The name is simply overwritten; a new request replaces any pending one.
        levelToLoad = level;
    }

    /// <summary>
    /// Retrieves the loading level.
    /// </summary>
    /// <returns>The loading level.</returns>
    public static string RetrieveLoadingLevel()
    {
        return levelToLoad;
    }
}
}
