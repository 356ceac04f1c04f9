/*
 * Flips an on/off state when a click's ray hits this object's own collider, tells the object
 * tagged Player through setMotorRunning, and turns the switch a quarter turn each time.
 */
using UnityEngine;

public class MotorSwitchBehaviour : MonoBehaviour
{
    private bool state;
    private GameObject target;

    public void Start()
    {
        this.target = GameObject.FindWithTag("Player");
        this.state = false;
    }

    public void OnMouseDown()
    {
        RaycastHit hit;
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit) && (hit.collider == base.collider))
        {
            this.state = !this.state;
            this.target.SendMessage("setMotorRunning", this.state);
            base.transform.Rotate(0f, 90f, 0f);
        }
    }
}
