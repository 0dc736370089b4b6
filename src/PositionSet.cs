using UnityEngine;

/// <summary>
/// Side of its target that a speech bubble or marker is placed on.
/// </summary>
public enum PositionSet
{
	left,
	right,
	up,
	down
}
