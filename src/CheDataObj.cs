/*
 * Unity ScriptableObject asset that stores a single car data string.
 */
using UnityEngine;

public  class CheDataObj:ScriptableObject
{
    public string carData;
}
