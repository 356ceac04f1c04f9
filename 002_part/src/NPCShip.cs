/*
 * Keeps a non-player ship riding the waves. Start swaps in a fresh kinematic rigidbody without
 * gravity and sets the ship on the surface. Each physics step then moves it to the surface height
 * under its current x and z, so collision forces never push it.
 */
using System;
using UnityEngine;

public class NPCShip : MonoBehaviour
{
    public float _drag;
    public float _angularDrag;

    public float mass = 3000;

    private WaterObjectAquatica waterObject;

    private void Start()
    {
        if (base.rigidbody)
        {
            // Removed at once, so the check below adds a fresh rigidbody in its place.
            UnityEngine.Object.DestroyImmediate(base.rigidbody);
        }

        if (base.rigidbody == null)
        {
            base.gameObject.AddComponent(typeof(Rigidbody));
        }

        base.rigidbody.mass = this.mass;
        base.rigidbody.angularDrag = this._angularDrag;
        base.rigidbody.isKinematic = true;
        base.rigidbody.useGravity = false;
        base.rigidbody.drag = this._drag;
        waterObject = GameObject.Find("WaterObject").GetComponent(typeof(WaterObjectAquatica)) as WaterObjectAquatica;
        base.transform.position = new Vector3(base.transform.position.x, 10 + waterObject.getWaterGrid().GetHeightAtPosition(new Vector2(base.transform.position.x, base.transform.position.z)), base.transform.position.z);
    }

    private void FixedUpdate()
    {
        // The surface is taken as 10 above the grid height, as for the player's boat; x and z stay
        // as they are.
        base.rigidbody.MovePosition(new Vector3(base.transform.position.x, 10 + waterObject.getWaterGrid().GetHeightAtPosition(new Vector2(base.transform.position.x, base.transform.position.z)), base.transform.position.z));
    }
}
