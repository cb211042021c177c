using System;
using UnityEngine;

/// <summary>
/// Component with no behaviour.
/// </summary>
[Serializable]
public class BonusDiamond : MonoBehaviour
{
}
