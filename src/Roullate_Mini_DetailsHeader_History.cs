/*
 * Six inspector-assigned Text references, internal so other scripts in the assembly can set them.
 */
using UnityEngine;
using UnityEngine.UI;


public class Roullate_Mini_DetailsHeader_History : MonoBehaviour
{
    [SerializeField] internal Text sNo, handId, play, win, result, status;
}
