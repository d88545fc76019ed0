using UnityEngine;

/// <summary>
/// Reports achievements to the social platform that Play Games signs in to.
/// </summary>
public static class AchievementsController
{
    /// <summary>
    /// Reports the achievement as complete (100%); the result of the report is not used.
    /// </summary>
    public static void UnlockAchievement(string id)
    {
        Social.ReportProgress(id, 100, (bool success) => { });
    }
}
