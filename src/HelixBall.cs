using UnityEngine;

/// <summary>
/// Falls under gravity and bounces off the tower. No physics engine runs, so the ball finds what
/// it lands on itself: the highest standing block it reaches, and the part under its angle.
/// </summary>
public class HelixBall : MonoBehaviour
{
    public static HelixBall Instance;

    [Header("Models")]
    public GameObject[] models;
    public int currentModel;
    public bool useBasicColor = true;

    [Header("Movement")]
    public float gravity = 30f;
    public float bounceSpeed = 10f;
    public float radius = 0.25f;
    /// <summary>
    /// The ball's angle around the tower, in degrees.
    /// </summary>
    public float ballAngle = 270f;
    public float startHeight = 2f;
    /// <summary>
    /// After this many blocks passed in a row without a bounce, the ball breaks the next one.
    /// </summary>
    public int blocksToBreak = 3;

    [Header("Sound")]
    public AudioClip bounceSound;

    private float velocity;
    private bool isMoving;
    private int blocksPassed;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Puts the ball above the top block, still.
    /// </summary>
    public void PutOnTop(HelixBlock topBlock)
    {
        Vector3 pos = transform.position;
        pos.y = topBlock.transform.position.y + startHeight;
        transform.position = pos;
        velocity = 0;
        blocksPassed = 0;
        isMoving = true;
    }

    public void Stop()
    {
        isMoving = false;
        velocity = 0;
    }

    public void Continue()
    {
        isMoving = true;
        velocity = bounceSpeed;
        blocksPassed = 0;
    }

    public void ShowModel(int model, Material material, Color color)
    {
        currentModel = model;
        for (int i = 0; i < models.Length; i++)
        {
            models[i].SetActive(i == model);
        }
        if (material != null)
        {
            models[model].GetComponent<Renderer>().material = material;
        }
        ChangeColor(color);
        UpdateHowManyModelsWasPlaying();
    }

    public void ChangeColor(Color color)
    {
        models[currentModel].GetComponent<Renderer>().material.color = color;
    }

    public void UpdateHowManyModelsWasPlaying()
    {
        PlayerPrefs.SetInt("helix_ball_played_" + currentModel, 1);
        int count = 0;
        for (int i = 0; i < models.Length; i++)
        {
            if (PlayerPrefs.GetInt("helix_ball_played_" + i, 0) == 1)
            {
                count++;
            }
        }
        if (AchieveManager.Instance != null)
        {
            AchieveManager.Instance.SetLevel(AchieveManager.TypeAchive.PlayAllCats, count);
        }
    }

    void Update()
    {
        if (!isMoving || !HelixGame.Instance.IsPlaying())
        {
            return;
        }
        velocity -= gravity * Time.deltaTime;
        Vector3 pos = transform.position;
        float newY = pos.y + velocity * Time.deltaTime;
        if (velocity < 0)
        {
            foreach (HelixBlock block in BlockGenerator.Instance.blocks.ToArray())
            {
                if (block == null || block.isThrow)
                {
                    continue;
                }
                float surface = block.transform.position.y + MeshGenerator.Instance.partHeight * 0.5f + radius;
                if (surface < newY)
                {
                    break;
                }
                if (surface > pos.y)
                {
                    continue;
                }
                if (LandOn(block, surface))
                {
                    return;
                }
            }
        }
        pos.y = newY;
        transform.position = pos;
    }

    /// <summary>
    /// Returns true when the ball stops falling at this block.
    /// </summary>
    bool LandOn(HelixBlock block, float surface)
    {
        HelixPart part = GetPartUnderBall(block);
        if (block.isLast)
        {
            SetHeight(surface);
            HelixGame.Instance.GameOver(true);
            return true;
        }
        if (blocksPassed >= blocksToBreak)
        {
            block.ThrowBlock(true);
            Bounce(surface);
            return true;
        }
        if (part == null)
        {
            blocksPassed++;
            block.ThrowBlock(false);
            return false;
        }
        SetHeight(surface);
        if (part.isDeath)
        {
            HelixGame.Instance.GameOver(false);
        }
        else
        {
            Bounce(surface);
        }
        return true;
    }

    void Bounce(float surface)
    {
        SetHeight(surface);
        velocity = bounceSpeed;
        blocksPassed = 0;
        AudioPlayer.Instance.PlaySound(bounceSound);
    }

    void SetHeight(float y)
    {
        Vector3 pos = transform.position;
        pos.y = y;
        transform.position = pos;
    }

    /// <summary>
    /// The part that covers the ball's angle under the tower's rotation, or null over a gap.
    /// </summary>
    public HelixPart GetPartUnderBall(HelixBlock block)
    {
        foreach (HelixPart part in block.partsInBlock)
        {
            float length = part.GetComponent<MeshFilter>().mesh.vertices.Length / 18 * BlockGenerator.Instance.anglePerUnit;
            // A turn of the tower by a about Y moves a part's angles back by a.
            if (Mathf.Repeat(ballAngle + part.transform.rotation.eulerAngles.y, 360f) < length)
            {
                return part;
            }
        }
        return null;
    }
}
