/*
 * String constants naming two layers, PrizePack and SingleObject, for shared use.
 */
using UnityEngine;

public class Layers
{

    public const string prizePack = "PrizePack";
    public const string singleObject = "SingleObject";
}
