using UnityEngine;

public class HelixGameDebug : MonoBehaviour
{
    public int value_SetCurrentLevel;
    [ContextMenu("SetCurrentLevel")]
    public void SetCurrentLevel()
    {
        if (HelixGame.Instance != null)
        {
            // Stored one below the requested value, as GameOver(true) advances it to that level.
            HelixGame.Instance.currentLevel = value_SetCurrentLevel -1 ;
            HelixGame.Instance.GameOver(true);
        }
    }
}
