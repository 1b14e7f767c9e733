/*
 * Reads mission rows from the missions table by 1-based row id and groups them. The name,
 * description and completion-condition getters pick between two column sets using
 * BuildSetting.DistanceGameTpye. GetIdListByTaskType and GetIdListByTaskSubType scan every row and
 * collect the ids whose type or subtype matches. GetSubTypeByCarId finds the first row whose
 * completion condition starts with a given car id. RefreshData reruns InitData on the same table.
 */
using System.Collections.Generic;


public class MissionData : ICSVData<MissionData>
{
    public MissionData()
    {
        InitData("missions");
    }
    public void RefreshData()
    {
        InitData("missions");
    }
    /// <summary>
    /// 任务ID
    /// </summary>
    /// <param name="Id">Identifier.</param>
    public int Get_task_id(int Id)
    {

        // int.Parse with no culture argument throws on a blank or non-numeric cell, as do the
        // other integer getters here.
        return int.Parse(GetProperty("task_id", Id));
    }
    /// <summary>
    /// 任务类型
    /// </summary>
    /// <param name="Id">Identifier.</param>
    public int Get_task_type(int Id)
    {

        return int.Parse(GetProperty("task_type", Id));
    }
    /// <summary>
    /// 任务子类型
    /// </summary>
    /// <param name="Id">Identifier.</param>
    public int Get_task_subtype(int Id)
    {

        return int.Parse(GetProperty("task_subtype", Id));
    }
    /// <summary>
    /// 任务逻辑
    /// </summary>
    /// <param name="Id">Identifier.</param>
    public int Get_task_logice(int Id)
    {

        return int.Parse(GetProperty("task_logic", Id));
    }
    /// <summary>
    /// 任务名称
    /// </summary>
    /// <param name="Id">Identifier.</param>
    public string Get_task_name(int Id)
    {
        // TestType.A reads task_name; any other value reads task_name_2.
        string propName = BuildSetting.Instance.DistanceGameTpye == TestType.A ? "task_name" : "task_name_2";
        return GetProperty(propName, Id);
    }
    /// <summary>
    /// 任务描述
    /// </summary>
    /// <param name="Id">Identifier.</param>
    public string Get_task_desc(int Id)
    {
        string propName = BuildSetting.Instance.DistanceGameTpye == TestType.A ? "task_desc" : "task_desc_2";
        return GetProperty(propName, Id);
    }
    /// <summary>
    /// 任务允许接取等级
    /// </summary>
    /// <param name="Id">Identifier.</param>
    public int Get_accept_level(int Id)
    {

        return int.Parse(GetProperty("accept_level", Id));
    }
    /// <summary>
    /// 任务达成条件
    /// </summary>
    /// <param name="Id">Identifier.</param>
    public int[] Get_complete_condition(int Id)
    {
        string propName = BuildSetting.Instance.DistanceGameTpye == TestType.A ? "complete_condition" : "complete_condition_2";
        // The condition cell is split on '|' into an int array, and GetSubTypeByCarId treats its
        // first element as a car id.
        return ConvertTool.StringToAnyTypeArray<int>(GetProperty(propName, Id), '|');
    }
    /// <summary>
    /// 奖励条件
    /// </summary>
    /// <param name="Id">Identifier.</param>
    public int[] Get_comm_award(int Id)
    {

        // The award cell is split on '|' the same way as the completion condition.
        return ConvertTool.StringToAnyTypeArray<int>(GetProperty("comm_award", Id), '|');
    }
    /// <summary>
    /// 任务图标
    /// </summary>
    /// <param name="Id">Identifier.</param>
    public string Get_mission_icon(int Id)
    {

        return GetProperty("mission_icon", Id);
    }

    public List<int> GetIdListByTaskType(int taskType)
    {
        var list = new List<int>();
        var rows = GetDataRow();
        // Ids run from 1 to GetDataRow() inclusive and are returned in ascending order; if no row
        // matches, the list is empty.
        for (int i = 1; i <= rows; i++)
        {
            var type = Get_task_type(i);
            if (type == taskType)
            {
                list.Add(i);
            }
        }
        return list;
    }

    public List<int> GetIdListByTaskSubType(int taskSubType)
    {
        var list = new List<int>();
        var rows = GetDataRow();
        for (int i = 1; i <= rows; i++)
        {
            var type = Get_task_subtype(i);
            if (type == taskSubType)
            {
                list.Add(i);
            }
        }
        return list;
    }

    public int GetSubTypeByCarId(int carId)
    {
        var rows = GetDataRow();
        for (int i = 1; i <= rows; i++)
        {
            // Only the first element of each condition is compared, and the first matching row
            // wins; -1 means no row matched.
            if (Get_complete_condition(i)[0] == carId)
            {
                return Get_task_subtype(i);
            }
        }
        return -1;
    }
}
