/*
 * Unity component with empty Start and Update hooks and no fields.
 */
using UnityEngine;

public class cSimpleGrid : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
