/*
 * Empty marker component; ClickManager treats a hit on it as a move target.
 */
using UnityEngine;

public class Indicator : MonoBehaviour
{
}
