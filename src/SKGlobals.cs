/*
 * Empty MonoBehaviour with no fields or methods, so attaching it adds no behaviour.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class SKGlobals : MonoBehaviour
{ 
}
