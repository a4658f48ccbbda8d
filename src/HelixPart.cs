/*
 * Represents one piece of a helix block that can be recolored, thrown off under physics, swung
 * back and forth, and reset to the basic material; ThrowPart stops the rotation tween that
 * ActivateRotation starts.
 */
using UnityEngine;

public class HelixPart : MonoBehaviour
{
    public Rigidbody rb;
    public Vector3 vecForceMin, vecForceMax;
    public HelixBlock parentBlock;
    public bool isDeath;
    public MeshRenderer mr;
    public MeshCollider mc;
    [Header("Rotation")]
    public TweenRotation tweenRot;
    public float rotateAngle;
    [Header("Effect")]
    public float destroyAlpha;


    public void ChangeColor(Color _clr)
    {
        mr.material.color = _clr;
    }
    public void ThrowPart(bool _isImmortalDestroy)
    {
        rb.isKinematic = false;
        mc.enabled = false;
        // Each axis of the push is drawn separately between the matching components of the two
        // vectors.
        rb.AddRelativeForce(new Vector3(Random.Range(vecForceMin.x, vecForceMax.x), Random.Range(vecForceMin.y, vecForceMax.y), Random.Range(vecForceMin.z, vecForceMax.z)));
        rb.AddRelativeTorque(Random.onUnitSphere * 10);
        if(_isImmortalDestroy)
        {
            // The colour is read before the material swap, so only its alpha changes on the
            // transparent material.
            Color oldColor = mr.material.color;
            oldColor.a = destroyAlpha;
            mr.material = ColorsSettings.Instance.basicTransparentMaterial;
            mr.material.color = oldColor;
        }
        if (tweenRot.enabled)
        {
            tweenRot.enabled = false;
        }
    }
    public void SecondChanceWasActivated()
    {
        mr.material = BlockGenerator.Instance.typePart_Properties[(int)TypePart.Basic].material;
        isDeath = false;
    }
    public void ActivateRotation()
    {
        // With rotateAngle 30, the piece swings from 15 degrees above to 15 degrees below its
        // current Y angle.
        tweenRot.from = transform.localRotation.eulerAngles + Vector3.up * rotateAngle * 0.5f;
        tweenRot.to = transform.localRotation.eulerAngles - Vector3.up * rotateAngle * 0.5f;
        // Adds up to 20 percent jitter, and because it accumulates, repeated calls drift the
        // duration further.
        tweenRot.duration += Random.Range(-0.2f * tweenRot.duration, 0.2f * tweenRot.duration);
        tweenRot.ResetToBeginning();
        tweenRot.PlayForward();
    }

}
