/*
 * Unity component that defines only empty Start and Update hooks.
 */
using UnityEngine;

public class cWaterEngineSM3 : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
