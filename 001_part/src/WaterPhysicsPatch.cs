/*
 * Tracks its transform's world position so that each updatePatch call refreshes the position,
 * turns the local normal into world space with the given transform, and records a per-call
 * displacement as velocity. Awake seeds the previous position, so the first update after it yields
 * zero velocity.
 */
using UnityEngine;

public class WaterPhysicsPatch : MonoBehaviour
{
    public WaterPhysicsPatch()
    {
        this.locPos = Vector3.zero;
        this.normal = Vector3.up;
        this.Area = 1f;
        this.velocity = Vector3.zero;
        this.oldWorldPos = Vector3.zero;
        this.worldPos = Vector3.zero;
        this.mass = 100f;
    }

    public void Awake()
    {
        this.locPos = base.transform.localPosition;
        this.worldPos = base.transform.position;
        this.oldWorldPos = this.worldPos;
    }

    public void updatePatch(Transform trans)
    {
        this.worldPos = base.transform.position;
        this.globNormal = trans.TransformDirection(this.normal);
        // Previous minus current world position, not divided by time; moving +1 along x between
        // calls gives (-1, 0, 0).
        this.velocity = this.oldWorldPos - this.worldPos;
        this.oldWorldPos = this.worldPos;
    }

    public Vector3 locPos;

    public Vector3 normal;

    public Vector3 globNormal;

    public float Area;

    public Vector3 velocity;

    public float mass;

    private Vector3 oldWorldPos;

    public Vector3 worldPos;
}
