/*
 * One achievement's saved progress, an ID and a count. Everything else is looked up again from
 * DataAchievementManager by ID on each call, and names and descriptions are translated when they
 * are read.
 */
using Lean.Localization;
using Tool.Database;
using UnityEngine;

/// <summary>
/// 成就进度，存在SaveData中
/// </summary>
public class AchievementData
{
    public int id;
    public int count;

    public AchievementData()
    {
    }

    public AchievementData(int id)
    {
        this.id = id;
    }

    public DataAchievement GetData()
    {
        return DataAchievementManager.Instance().GetDataByID(id);
    }

    public bool IsDone()
    {
        // Compared with >=, so a count at or above CountLimit counts as done; with CountLimit 1, a
        // single AddCount finishes it.
        return count >= GetData().CountLimit;
    }

    public string GetName()
    {
        return LeanLocalization.GetTranslationText(GetData().Name);
    }

    public string GetDes()
    {
        return LeanLocalization.GetTranslationText(GetData().Des);
    }

    public Sprite GetSprite()
    {
        // The sprite path is spriteAchievement followed by the data's Image name.
        return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteAchievement + GetData().Image);
    }

    /// <summary>
    /// 未完成时的图标：图标名加_lock
    /// </summary>
    public Sprite GetSpriteUnlock()
    {
        return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteAchievement + GetData().Image + "_lock");
    }
}
