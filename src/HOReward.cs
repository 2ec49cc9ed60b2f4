// A component marking a hidden-object reward; no members are called.
using UnityEngine;

public class HOReward : MonoBehaviour
{
}
