/*
 * Defines serializable part and randomization descriptors, and a block component that passes color
 * changes, throws and second-chance notices on to each HelixPart in its list. Throwing moves the
 * block under the game's rotate object and reports back to HelixGame.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Part
{
	public int angleUnit;
	public int angleOffsetUnit;
	public int typePartIndex;
	public TypePart typePart;
	public bool isRotate;
	public float rotateValue;
}

[System.Serializable]
public class TypePart_Properties
{
	public TypePart typePart;
	public int minAngleUnit;
	public int maxAngleUnit;
	public Material material;
}

[System.Serializable]
public class ChanceValuesForRandomize
{
	public float minValue;
	public float maxValue;
}

public class HelixBlock : MonoBehaviour
{
    [HideInInspector]
    public bool isThrow;

    public List<HelixPart> partsInBlock = new List<HelixPart>();
    public float timeDestroy;

	public ParticleSystem throwEffect;
	public bool isLast;

	public void ChangeColor(Color _clr)
	{
		for (int i = 0; i < partsInBlock.Count; i++)
		{
			partsInBlock [i].ChangeColor (_clr);
		}

		// The main module is fetched into a local first; setting startColor on it still changes
		// the throw effect's particle system.
		var main = throwEffect.main;
		main.startColor = _clr;
	}
    
    /// <summary>
    /// The isThrow guard makes repeat calls return early, so each block throws its parts, schedules
    /// its destruction and notifies HelixGame at most once.
    /// </summary>
    public void ThrowBlock(bool _isImmortalDestroy)
    {
        if (isThrow)
        {
            return;
        }

        isThrow = true;
        transform.SetParent(HelixGame.Instance.rotateObject);

        for (int i = 0; i < partsInBlock.Count; i++)
        {
            partsInBlock[i].ThrowPart(_isImmortalDestroy);
        }

        // The block is removed timeDestroy seconds later, which leaves time for the parts and
        // effect to play.
        Destroy(gameObject, timeDestroy);

		// The throw effect only appears for immortal destroys.
		if (_isImmortalDestroy)
			throwEffect.gameObject.SetActive (true);

		HelixGame.Instance.BlockWasThrow(_isImmortalDestroy);
    }    
    
    public void SecondChanceWasActivated()
    {
        for (int i = 0; i < partsInBlock.Count; i++)
        {
            partsInBlock[i].SecondChanceWasActivated();
        }
    }
}
