/*
 * Marker component that carries one public hitBall flag for other code.
 */
using UnityEngine;

public class TargetPlayerFlag : MonoBehaviour
{
    public bool hitBall;
}
