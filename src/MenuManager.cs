using System.Collections.Generic;

/// <summary>Keeps the menus that slid in, so that all of them can slide out at once.</summary>
public static class MenuManager
{
	private static readonly List<SlideInAndOut> SlidIn = new List<SlideInAndOut>();

	public static void SlideIn(SlideInAndOut menu)
	{
		menu.SlideIn();
		if (!SlidIn.Contains(menu))
		{
			SlidIn.Add(menu);
		}
	}

	public static void SlideOutAll()
	{
		foreach (var menu in SlidIn)
		{
			if (menu != null)
			{
				menu.SlideOut();
			}
		}
		SlidIn.Clear();
	}
}
