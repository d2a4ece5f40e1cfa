/*
 * Holds one ALManager, created together with the behaviour.
 */
using UnityEngine;

public class FeaturesManager : MonoBehaviour
{
	public ALManager alManager = new ALManager();
}
