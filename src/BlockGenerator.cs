/*
 * GenerateLevel destroys the previous blocks, then builds the new rings from the top down, each
 * one blockDistance below the last. A ring is a list of Parts measured in units of anglePerUnit
 * degrees. GenerateRing fills a full circle with random parts, while the last block is a single
 * whole basic ring. CreateBlock turns each non-empty Part into a mesh through MeshGenerator and
 * parents it under HelixGame's rotateObject, so both instances must exist before GenerateLevel
 * runs.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds a level's tower under HelixGame's rotateObject: rings of parts, one below the other,
/// with more blocks, death parts and rotating parts as the level grows.
/// </summary>
public class BlockGenerator : MonoBehaviour
{
    public static BlockGenerator Instance;

    [Header("Tower")]
    public HelixBlock blockPrefab;
    public float blockDistance = 3f;
    public int startBlocksCount = 5;
    public int maxBlocksCount = 30;

    [Header("Parts")]
    public float anglePerUnit = 5f;
    /// <summary>
    /// Indexed as TypePart: Empty, Basic, Death.
    /// </summary>
    public TypePart_Properties[] typePart_Properties;
    public float rotatePartAngle = 30f;

    [Header("Chances")]
    public ChanceValuesForRandomize emptyPartChance;
    public ChanceValuesForRandomize deathPartChance;
    public ChanceValuesForRandomize rotatePartChance;
    public int levelForMaxChance = 20;

    [HideInInspector]
    public List<HelixBlock> blocks = new List<HelixBlock>();

    void Awake()
    {
        Instance = this;
    }

    public void GenerateLevel(int level)
    {
        for (int i = 0; i < blocks.Count; i++)
        {
            if (blocks[i] != null)
            {
                Destroy(blocks[i].gameObject);
            }
        }
        blocks.Clear();

        // The chances move from their min value at level 1 to their max value at levelForMaxChance.
        float t = Mathf.Clamp01((level - 1) / (float)levelForMaxChance);
        // Level 3 gives min(5 + 3, 30) = 8 blocks; from level 25 on, the count stays at 30.
        int blocksCount = Mathf.Min(startBlocksCount + level, maxBlocksCount);
        for (int i = 0; i < blocksCount; i++)
        {
            bool isLast = i == blocksCount - 1;
            // i > 0 keeps death parts out of the top ring.
            List<Part> parts = isLast ? GenerateWholeRing() : GenerateRing(t, i > 0);
            blocks.Add(CreateBlock(parts, i, isLast));
        }
    }

    float GetChance(ChanceValuesForRandomize chance, float t)
    {
        return Mathf.Lerp(chance.minValue, chance.maxValue, t);
    }

    int TotalUnits()
    {
        // With 5 degrees per unit, a ring has 72 units.
        return Mathf.RoundToInt(360f / anglePerUnit);
    }

    List<Part> GenerateWholeRing()
    {
        Part part = new Part();
        part.angleUnit = TotalUnits();
        part.typePartIndex = (int)TypePart.Basic;
        part.typePart = TypePart.Basic;
        return new List<Part> { part };
    }

    /// <summary>
    /// Each ring starts with a gap at a random angle, then fills the rest with random parts.
    /// </summary>
    List<Part> GenerateRing(float t, bool canHaveDeath)
    {
        List<Part> parts = new List<Part>();
        int totalUnits = TotalUnits();
        int startUnit = Random.Range(0, totalUnits);
        int unit = 0;
        while (unit < totalUnits)
        {
            TypePart type = TypePart.Empty;
            // The part at unit 0 is always Empty, so every random ring has at least one gap.
            if (unit > 0)
            {
                // A single random value is tested against running totals. With an empty chance of
                // 0.1 and a death chance of 0.275, values below 0.1 give Empty, values below 0.375
                // give Death, and the rest give Basic; when death is not allowed, its share goes
                // to Basic.
                float value = Random.value;
                if (value < GetChance(emptyPartChance, t))
                    type = TypePart.Empty;
                else if (canHaveDeath && value < GetChance(emptyPartChance, t) + GetChance(deathPartChance, t))
                    type = TypePart.Death;
                else
                    type = TypePart.Basic;
            }
            TypePart_Properties properties = typePart_Properties[(int)type];
            Part part = new Part();
            part.typePart = type;
            part.typePartIndex = (int)type;
            // Random.Range with int arguments excludes its maximum, so the +1 makes maxAngleUnit
            // reachable. Clipping to the remaining units makes the parts add up to exactly one
            // full ring.
            part.angleUnit = Mathf.Min(Random.Range(properties.minAngleUnit, properties.maxAngleUnit + 1), totalUnits - unit);
            // Shifting by startUnit turns the whole pattern to a random angle, wrapping around
            // modulo totalUnits.
            part.angleOffsetUnit = (startUnit + unit) % totalUnits;
            part.isRotate = type != TypePart.Empty && Random.value < GetChance(rotatePartChance, t);
            part.rotateValue = rotatePartAngle;
            parts.Add(part);
            unit += part.angleUnit;
        }
        return parts;
    }

    HelixBlock CreateBlock(List<Part> parts, int index, bool isLast)
    {
        HelixBlock block = Instantiate(blockPrefab);
        block.transform.SetParent(HelixGame.Instance.rotateObject);
        // With a distance of 3, block index 2 sits at y = -6.
        block.transform.localPosition = new Vector3(0, -index * blockDistance, 0);
        block.transform.localRotation = Quaternion.identity;
        block.isLast = isLast;
        for (int i = 0; i < parts.Count; i++)
        {
            // Empty parts get no object, which leaves the gap in the ring.
            if (parts[i].typePart == TypePart.Empty)
            {
                continue;
            }
            GameObject go = MeshGenerator.Instance.GenerateMesh(parts[i]);
            // SetParent keeps the world transform by default, so the generated object's own local
            // rotation is saved before reparenting and put back afterwards.
            Quaternion rotation = go.transform.localRotation;
            go.transform.SetParent(block.transform);
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = rotation;
            HelixPart helixPart = go.GetComponent<HelixPart>();
            helixPart.parentBlock = block;
            block.partsInBlock.Add(helixPart);
            if (parts[i].isRotate)
            {
                helixPart.rotateAngle = parts[i].rotateValue;
                helixPart.ActivateRotation();
            }
        }
        return block;
    }
}
