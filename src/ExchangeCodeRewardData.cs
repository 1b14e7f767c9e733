/*
 * Reads the rewards tied to exchange codes. GetRewardList walks rows 1 to GetDataRow() and copies
 * each row's note, reward id, reward count, icon name and icon scale into an
 * ExchangeCodeRewardItem, keeping table order. The single-cell getters parse numbers with
 * int.Parse and float.Parse, so a blank numeric cell throws.
 */
using System.Collections.Generic;
using System.Globalization;

public class ExchangeCodeRewardData : ICSVData<ExchangeCodeRewardData>
{
	public ExchangeCodeRewardData()
	{
		InitData("ExchangeCodeRewardData");
	}

    public List<ExchangeCodeRewardItem> GetRewardList()
    {
        List<ExchangeCodeRewardItem> data = new List<ExchangeCodeRewardItem>();
        var rows = GetDataRow();
        for (int i = 1; i <= rows; i++)
        {
            ExchangeCodeRewardItem item = new ExchangeCodeRewardItem();
            // The Note cell lands in the field named node.
            item.node = GetNote(i);
            item.rewardId = GetRewardId(i);
            item.rewardCount = GetRewardCount(i);
            item.iconSprite = GetIconSprite(i);
            item.scale = GetIconScale(i);
            data.Add(item);
        }
        return data;
    }

	/// <summary>
	/// 奖励ID
	/// </summary>
	/// <param name="Id">Identifier.</param>
	public int GetRewardId(int Id)
	{

		return int.Parse( GetProperty("RewardId", Id));
	}
	/// <summary>
	/// 奖励数量
	/// </summary>
	/// <param name="Id">Identifier.</param>
	public int GetRewardCount(int Id)
	{

		return int.Parse( GetProperty("RewardCount", Id));
	}
	/// <summary>
	/// 图标文字描述
	/// </summary>
	/// <param name="Id">Identifier.</param>
	public string GetNote(int Id)
	{

		return GetProperty("Note", Id);
	}
	/// <summary>
	/// 图标名字
	/// </summary>
	/// <param name="Id">Identifier.</param>
	public string GetIconSprite(int Id)
	{

		return GetProperty("IconSprite", Id);
	}
	/// <summary>
	/// 图标大小
	/// </summary>
	/// <param name="Id">Identifier.</param>
	public float GetIconScale(int Id)
	{

		// The invariant culture reads "0.8" as eight tenths on any locale.
		return float.Parse(GetProperty("Scale", Id), CultureInfo.InvariantCulture);
	}
}

/// <summary>
/// Plain holder for one reward row, filled by GetRewardList.
/// </summary>
public class ExchangeCodeRewardItem
{
    public string node;
    public int rewardId;
    public int rewardCount;
    public string iconSprite;
    public float scale;
}
