using UnityEngine;

public class GameController : MonoBehaviour
{
	/// <summary>
	/// Destroys what the last battle left under this controller.
	/// </summary>
	public void ResetEverything()
	{
		foreach (Transform child in transform)
		{
			Destroy(child.gameObject);
		}
	}
}
