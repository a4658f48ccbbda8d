using UnityEngine;

public class HelixGameDebug : MonoBehaviour
{
    public int value_SetCurrentLevel;
    [ContextMenu("SetCurrentLevel")]
    public void SetCurrentLevel()
    {
        if (HelixGame.Instance != null)
        {
            // Stored one below the requested value, so GameOver(true) presumably advances it back
            // to that level; the offset depends on GameOver's handling.
            HelixGame.Instance.currentLevel = value_SetCurrentLevel -1 ;
            HelixGame.Instance.GameOver(true);
        }
    }
}
