using UnityEngine;

/// <summary>A row of the results screen's top scores, on a row that holds a UISprite.</summary>
public class UIRankItem : MonoBehaviour
{
	public UILabel Rank;
	public UILabel Date;
	public UILabel Score;

	public void SetNewBestEntry()
	{
		GetComponent<UISprite>().color = new Color(1f, 0.8f, 0f);
	}
}
