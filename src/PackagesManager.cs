/*
 * Holds one App_Stores value; Scene.Build sets Google and tags the object.
 */
using UnityEngine;

public enum App_Stores
{
	Google,
	IOS,
	Amazon
}

public class PackagesManager : MonoBehaviour
{
	public App_Stores whichStore;
}
