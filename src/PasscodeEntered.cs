/*
 * An empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class PasscodeEntered : MonoBehaviour
{

	void Start()
	{
	}

	void Update()
	{

	}
}
