public class AotemanData : ICSVData<AotemanData>
{
    public AotemanData()
    {
        InitData("AotemanData");
    }
    /// <summary>
    /// Re-runs the same load as the constructor.
    /// </summary>
    public void RefreshData()
    {
        InitData("AotemanData");
    }
    /// <summary>
    /// 奥特曼名称
    /// </summary>
    /// <param name="Id">Identifier.</param>
    public string GetName(int Id)
    {

        return GetProperty("Name", Id);
    }
    /// <summary>
    /// 预制件名称
    /// </summary>
    /// <param name="Id">Identifier.</param>
    public string GetPrefabName(int Id)
    {

        return GetProperty("PrefabName", Id);
    }
    /// <summary>
    /// 图标名字
    /// </summary>
    /// <param name="Id">Identifier.</param>
    public string GetIconName(int Id)
    {

        return GetProperty("IconName", Id);
    }
    /// <summary>
    /// 解锁等级
    /// </summary>
    /// <param name="Id">Identifier.</param>
    public string GetUnlockLevel(int Id)
    {

        return GetProperty("UnLockLevel", Id);
    }
    /// <summary>
    /// 飞机模型
    /// </summary>
    /// <param name="Id">Identifier.</param>
    public string GetFlyPrefabName(int Id)
    {

        return GetProperty("FlyPrefabName", Id);
    }

    /// <summary>
    /// 等级达到解锁等级的奥特曼id
    /// </summary>
    public int GetAoteManIdByLevel()
    {

        // UnlockLevel is compared as text against the player's level. Only an exact match counts,
        // so "05" never matches level 5.
        int playerLevel = SingletonBase<PlayerData>.Instance.PlayerLevel;
        for (int i = 0; i < DataRow; i++)
        {
            // Row ids are 1-based, so loop index i stands for id i+1, and the first matching row
            // wins.
            if (playerLevel.ToString() == GetUnlockLevel(i + 1))
            {

                return i + 1;
            }
        }
        // With no row unlocking at exactly this level, id 1 is returned.
        return 1;
    }
}
