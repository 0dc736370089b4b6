// Stand-in for the ITweenMagic tween asset: a component the scripts switch on and off to play a tween.
using UnityEngine;

public class ITweenMagic : MonoBehaviour { }
