/*
 * This is an empty MonoBehaviour, so adding it changes nothing.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
}
