/*
 * Runs one level at a time. Start reads the saved level and ball model from PlayerPrefs, shows the
 * ball and calls StartLevel, which builds the blocks, applies the colors, puts the ball on the
 * first block and resets the camera and labels. While IsPlaying holds, dragging with the left
 * mouse button turns the tower, and BlockWasThrow adds points for each thrown block. GameOver
 * either saves and starts the next level or opens the game-over window, and Restart or
 * ActivateSecondChance resumes from there. The level and ball model are saved, while the score
 * lives only in memory and carries on from one level to the next.
 */
using UnityEngine;

/// <summary>
/// Runs the tower game: starts levels, turns the tower by the mouse, keeps the score and handles
/// game over, restart, second chance and the choice of ball.
/// </summary>
public class HelixGame : MonoBehaviour
{
    public static HelixGame Instance;

    [Header("Tower")]
    public Transform rotateObject;
    public float rotateSpeed = 5f;

    [Header("Level")]
    public int currentLevel;
    public int pointsPerBlock = 1;
    public UILabel levelLabel;
    public UILabel scoreLabel;

    [Header("Reward Label")]
    public HelixReward rewardPrefab;
    public Transform rewardParent;
    public Color rewardColor = Color.white;
    public Color immortalRewardColor = Color.white;

    [Header("Game Over")]
    public GameObject gameOverWindow;
    public GameObject secondChanceButton;
    public HelixSecondChanceTBI secondChance;

    private int score;
    private bool isPlaying;
    /// <summary>
    /// The achievements and bonus panels set these through their ChangedActive methods. While
    /// either panel is open, IsPlaying is false.
    /// </summary>
    private bool isAchievementsPanelActive;
    private bool isBonusPanelActive;

    /// <summary>
    /// These are the PlayerPrefs keys for the saved level and the saved ball model.
    /// </summary>
    private string levelPrefKey = "helix_level";
    private string ballPrefKey = "helix_ball";

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // A first run has no saved level, so it starts at level 1 with the first color setting.
        currentLevel = PlayerPrefs.GetInt(levelPrefKey, 1);
        // With no saved ball, the model the ball already shows is kept.
        int ball = PlayerPrefs.GetInt(ballPrefKey, HelixBall.Instance.currentModel);
        HelixBall.Instance.ShowModel(ball, null, ColorsSettings.Instance.GetColorSetting(currentLevel).ballColor);
        StartLevel();
    }

    void StartLevel()
    {
        // Blocks must exist before ApplyColors walks them and before PutOnTop takes blocks[0], so
        // generation comes first.
        BlockGenerator.Instance.GenerateLevel(currentLevel);
        ColorsSettings.Instance.ApplyColors(currentLevel);
        HelixBall.Instance.PutOnTop(BlockGenerator.Instance.blocks[0]);
        HelixCamera.Instance.Reset();
        levelLabel.text = currentLevel.ToString();
        // The score is not reset here. A win keeps it into the next level, and Restart zeroes it
        // before calling this.
        scoreLabel.text = score.ToString();
        gameOverWindow.SetActive(false);
        isPlaying = true;
        TimeCounter.Instance.ChangeType(TimeCounterType.InHelixGame);
        // AchieveManager may be missing from the scene, so every report to it is guarded.
        if (AchieveManager.Instance != null)
        {
            AchieveManager.Instance.SetLevel(AchieveManager.TypeAchive.HelixLevelReached, currentLevel);
        }
    }

    public bool IsPlaying()
    {
        // Update uses this check to decide whether the tower may turn.
        return isPlaying && !isAchievementsPanelActive && !isBonusPanelActive;
    }

    void Update()
    {
        if (IsPlaying() && Input.GetMouseButton(0))
        {
            // Only horizontal mouse movement counts. A Mouse X of 2 with rotateSpeed 5 turns the
            // tower by -10 degrees about its up axis, so the turn's sign is opposite to the mouse
            // movement.
            rotateObject.Rotate(Vector3.up, -Input.GetAxis("Mouse X") * rotateSpeed);
        }
    }

    public void BlockWasThrow(bool _isImmortalDestroy)
    {
        // An immortal destroy is worth double. With pointsPerBlock 1, a normal block gives +1 and
        // an immortal one gives +2.
        int points = _isImmortalDestroy ? pointsPerBlock * 2 : pointsPerBlock;
        score += points;
        scoreLabel.text = score.ToString();

        // Each thrown block gets its own reward label under rewardParent, showing the points in
        // the matching color.
        HelixReward reward = Instantiate(rewardPrefab);
        reward.transform.SetParent(rewardParent);
        reward.ChangeText("+" + points);
        reward.ChangeColor(_isImmortalDestroy ? immortalRewardColor : rewardColor);

        if (AchieveManager.Instance != null)
        {
            AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.DestroyFloor, 1);
        }
    }

    /// <summary>
    /// A win saves and starts the next level; a loss stops the play and opens the game-over window.
    /// </summary>
    public void GameOver(bool isWin)
    {
        if (isWin)
        {
            // The next level is saved before StartLevel builds it, so the next run's Start reads
            // the new level.
            currentLevel++;
            PlayerPrefs.SetInt(levelPrefKey, currentLevel);
            StartLevel();
            return;
        }
        isPlaying = false;
        // A loss stops the ball and the play timer but leaves the blocks as they are, which
        // ActivateSecondChance relies on.
        HelixBall.Instance.Stop();
        TimeCounter.Instance.ChangeType(TimeCounterType.None);
        gameOverWindow.SetActive(true);
        // The button shows only when secondChance reports 0 or fewer remaining seconds.
        secondChanceButton.SetActive(secondChance.RemainingSeconds() <= 0);
    }

    /// <summary>
    /// For the restart button: the same level again from a score of 0.
    /// </summary>
    public void Restart()
    {
        // The score must be zeroed first, because StartLevel writes it to the label.
        score = 0;
        StartLevel();
    }

    public void ActivateSecondChance()
    {
        // Null entries, including destroyed blocks under Unity's null check, and thrown blocks are
        // skipped.
        foreach (HelixBlock block in BlockGenerator.Instance.blocks)
        {
            if (block != null && !block.isThrow)
            {
                block.SecondChanceWasActivated();
            }
        }
        gameOverWindow.SetActive(false);
        // Play resumes with the same level, score and blocks, unlike Restart, which rebuilds the
        // level.
        isPlaying = true;
        HelixBall.Instance.Continue();
        TimeCounter.Instance.ChangeType(TimeCounterType.InHelixGame);
        if (AchieveManager.Instance != null)
        {
            AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.SecondChance, 1);
        }
    }

    public void SelectPreparedBall(int ballModel, Material material, Color color, bool isNeedUseBasicColor)
    {
        HelixBall.Instance.useBasicColor = isNeedUseBasicColor;
        // When the basic color is wanted, the color argument is ignored and the current level's
        // ball color is used, the same color ApplyColors would give.
        HelixBall.Instance.ShowModel(ballModel, material, isNeedUseBasicColor ? ColorsSettings.Instance.GetColorSetting(currentLevel).ballColor : color);
        // Only the model index is saved. The material, color and basic-color choice are not, so
        // the next Start shows the model in the level's ball color.
        PlayerPrefs.SetInt(ballPrefKey, ballModel);
    }

    public void AchievementsPanelChangedActive(bool isActive)
    {
        isAchievementsPanelActive = isActive;
    }

    public void BonusPanelChangedActive(bool isActive)
    {
        isBonusPanelActive = isActive;
    }
}
