using UnityEngine;

public enum LevelDesign
{
	None,
	Battlefield
}

public enum CustomCameraType
{
	Nothing,
	Setup
}

public class Level_Manager : MonoBehaviour
{
	public GameObject ShopGOs;
	public GameObject menuGOs;
	public GameObject menuTroops;
	public Camera shopCamera;
	public Camera setupCamera;
	// One GameObject a design, in the order of LevelDesign after None.
	public GameObject[] levelDesigns;

	public void SetMenuGOs(bool state)
	{
		menuGOs.SetActive(state);
	}

	public void SetShopGOs(bool state)
	{
		ShopGOs.SetActive(state);
	}

	public void SetMenuTroops(bool state)
	{
		menuTroops.SetActive(state);
	}

	/// <summary>
	/// Shows that design and hides the others; None hides all.
	/// </summary>
	public void SetLevelDesign(LevelDesign design)
	{
		for (int i = 0; i < levelDesigns.Length; i++)
		{
			levelDesigns[i].SetActive(i == (int)design - 1);
		}
	}
}
