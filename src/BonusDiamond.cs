using System;
using UnityScript.Lang;
using Object = UnityEngine.Object;
using Array = UnityScript.Lang.Array;
using UnityEngine;

/// <summary>
/// Component with no behaviour; Main is empty.
/// </summary>
[Serializable]
public class BonusDiamond : MonoBehaviour
{
    public void Main()
    {
    }
}
