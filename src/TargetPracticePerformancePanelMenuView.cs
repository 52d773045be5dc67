/*
 * Shows its panel, then builds a fresh TargetPracticePerformanceView over its serialized grid,
 * scroll view and label on every call, so no view state survives between calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class TargetPracticePerformancePanelMenuView : MonoBehaviour
{
	[SerializeField] UIGrid _itemsRootGrid;
	[SerializeField] UIScrollView _scrollView;
	[SerializeField] UILabel _practiceNameLabel;

	public void Show(List<TargetGreenPerformanceData> performance, string title)
	{
		gameObject.SetActive(true);
		new TargetPracticePerformanceView(_itemsRootGrid, _scrollView, _practiceNameLabel).UpdatePerformance(performance, title);
	}
}
