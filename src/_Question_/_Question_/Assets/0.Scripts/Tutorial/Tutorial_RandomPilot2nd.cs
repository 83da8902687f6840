/*
 * Steps a tutorial through its listed elements one at a time. Half a second after Show, the first
 * element appears, and each click then reveals the next and hides the rest. The panel closes after
 * the last element.
 */
using Lean.Localization;
using Lean.Pool;
using System;
using System.Collections.Generic;
using System.Linq;
using Tool.Database;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Tutorial_RandomPilot2nd : TutorialBasePanel
{
	public GameObject content;
	public List<UIAAHideController> showList;
	public GameObject frame;

	public override void Init(Tutorial tutorial)
	{
		base.Init(tutorial);
		foreach (var cell in showList)
		{
			cell.gameObject.SetActive(false);
		}
		UIControllerManager.Instance().DeselectCurrent();
		content.SetActive(true);
		// Starting at -1 means the first ShowNextPage call moves to index 0.
		currentPage = -1;
	}
	public override void Show()
	{
		base.Show();
		Invoke("ShowNextPage", 0.5f);
	}

	int currentPage = -1;
	void ShowNextPage()
	{
		currentPage++;
		for (int i = 0; i < showList.Count; i++)
		{
			if (i != currentPage)
			{
				showList[i].Hide();
			}
			else
			{
				showList[i].Show();
			}
		}
		// Past the last index, the loop above has hidden every element. With three elements, the
		// fourth call reaches 3 and closes the panel.
		if (currentPage >= showList.Count)
		{
			Close();
			return;
		}
		SetPos();
		ReselectCurrentActive(showList[currentPage].gameObject);
	}

	void SetPos()
	{
		var pArmada = UIManager.Instance().GetPanel<ShipSelectPanel>(FilePath.shipSelectPanel);
		// If the ship select panel is not found, the frame keeps its previous position.
		if (pArmada != null)
		{
			SetScreenObjectTargetPos(pArmada.selectButton.transform.position, frame);
		}
	}
	protected override void OnClick(string btnName)
	{
		ShowNextPage();
	}
}
