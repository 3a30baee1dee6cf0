/*
 * Screen that lists level packs and reacts to row clicks. Paid packs open the info screen through
 * the UI manager. Free packs become LevelPackManager.currPackData and load the next menu through
 * whichever pillar manager is assigned. Show and Hide toggle the panel, the background and
 * main-menu input blocking.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelPackPanel : MonoBehaviour 
{
	public PillarManager pillarManager;
	public LevelPackPillarManager levelPackPillarManager;

	public LevelPackList list;
	public LevelPackData[] levelPackData;	

	public MainMenuUIManager uiManager;

	public UIPanel uiPanel;
	public UIHider bgHider;

	private void Start()
	{
		list.SetData(levelPackData);
	}
	public void Init()
	{
		Hide(true, true);
	}
	public void Show(bool animateBG = true)
	{
		MainMenuEvents.BlockInputEvent(true, "LevelPackScreen", "Screen Showing");
		bgHider.Show(animateBG ? -1 : 0);
		uiPanel.Show();
	}

	public void Hide(bool instant = false, bool animateBG = true)
	{
		uiPanel.Hide(instant ? 0 : -1);
		bgHider.Show(animateBG ? -1 : 0, -1f);
		MainMenuEvents.BlockInputEvent(false, "LevelPackScreen", "Screen Hiding");
	}

	public void LevelPackRowClicked(LevelPackData data)
	{
		Debug.Log("Row clicked : " + data.packName);
		if (!data.isFree)
		{
			uiManager.ShowLevelPackInfoScreen(data);
		}
		else
		{
			LevelPackManager.currPackData = data;

			// pillarManager takes precedence; levelPackPillarManager is used only when it is null.
			if (pillarManager != null)
				pillarManager.LoadLevelPackMenu();
			else
				levelPackPillarManager.LoadMainMenu();
			
			Debug.Log("Open Level Pack Menu Scene");
		}
	}

	public LevelPackData[] GetLevelPackData()
	{
		return levelPackData;
	}
	/// <summary>
	/// Returns every pack ID except "Default", in array order; if there is no such entry, every ID
	/// is returned.
	/// </summary>
	public string[] GetLevelPackIDs()
	{
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		int len = levelPackData.Length;
		for (int i = 0; i < len; i++)
		{
			string id = levelPackData[i].packID;
			if (id != "Default")
				list.Add(id);
		}
		return list.ToArray();
	}
}
