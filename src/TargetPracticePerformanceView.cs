/*
 * Rebuilds the list from scratch each time: all old rows are destroyed, one label row is made per
 * entry, then the grid lays the rows out and the scroll view is reset.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>Fills a grid with a row per target green: field, distance and hits of shots.</summary>
public class TargetPracticePerformanceView
{
	private readonly UIGrid _itemsRootGrid;
	private readonly UIScrollView _scrollView;
	private readonly UILabel _practiceNameLabel;

	public TargetPracticePerformanceView(UIGrid itemsRootGrid, UIScrollView scrollView, UILabel practiceNameLabel)
	{
		_itemsRootGrid = itemsRootGrid;
		_scrollView = scrollView;
		_practiceNameLabel = practiceNameLabel;
	}

	public void UpdatePerformance(List<TargetGreenPerformanceData> performance, string title)
	{
		_practiceNameLabel.text = title;
		// Destroying immediately removes the child at once so childCount falls each pass; a
		// deferred destroy would leave child 0 in place and the loop would not end.
		while (_itemsRootGrid.transform.childCount > 0)
		{
			Object.DestroyImmediate(_itemsRootGrid.transform.GetChild(0).gameObject);
		}
		foreach (var item in performance)
		{
			var row = new GameObject("PerformanceRow");
			// E.g. Field "Easy1", Distance 87.6, Hits 3, Shots 5 give "Easy1  88 YDS  3 OF 5".
			row.AddComponent<UILabel>().text = string.Format("{0}  {1:F0} YDS  {2} OF {3}", item.Field, item.Distance, item.Hits, item.Shots);
			row.transform.parent = _itemsRootGrid.transform;
		}
		// Runs after all rows are parented, since the grid lays out only the children it has.
		_itemsRootGrid.Reposition();
		_scrollView.ResetPosition();
	}
}
