// Stands in for the game's missing HOReward component (no members are called).
using UnityEngine;

public class HOReward : MonoBehaviour
{
}
