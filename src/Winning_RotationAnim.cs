/*
 * Turns the object half a degree about Z every frame, so its speed follows frame rate.
 */
using UnityEngine;

public class Winning_RotationAnim : MonoBehaviour
{
    private void Update() => this.transform.Rotate(0, 0, -0.5f);
}
