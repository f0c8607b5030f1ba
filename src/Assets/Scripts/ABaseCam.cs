/*
 * Unity component that only holds a Light reference, assigned in the Inspector.
 */
using UnityEngine;

public class ABaseCam : MonoBehaviour
{
    public Light light;
}
