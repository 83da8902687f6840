/*
 * Turns game description text into rich text by finding localized keywords and highlighting them,
 * and spawns explanation panels for the keywords it finds. LoopKeyWord is the shared core: once
 * per language index it builds a cached list of keyword aliases from DataKeyWordManager, then
 * hands the caller the aliases that occur in a given string. The replace and create methods pass
 * that list to SetKeyWordAndImage. When keyword explanations are enabled, they also load KeyWord
 * panels into rows of two under a parent object. Live panels register in the static dataKeyWords
 * list on Init and leave it on OnDestroy, which keeps one keyword from getting two panels at once.
 */
using System.Collections.Generic;
using System.Linq;
using Lean.Localization;
using TMPro;
using Tool.Database;
using UnityEngine;
using Utils;

/// <summary>
/// Pairs one translated keyword alias with the data record it belongs to; a record whose
/// translation lists several aliases gets one instance per alias.
/// </summary>
public class KeyWordInfo
{
    /// <summary>
    /// The alias exactly as it appears in the translation, '*' marks included; it is the substring
    /// searched for in descriptions, and the marks are stripped only for display.
    /// </summary>
    public string tanslatedInfoWithMark;
    public DataKeyWord data;

    public KeyWordInfo(string tanslatedInfoWithMark, DataKeyWord data)
    {
        this.tanslatedInfoWithMark = tanslatedInfoWithMark;
        this.data = data;
    }
}

/// <summary>
/// Explanation panel for a single keyword, plus static helpers that highlight keywords in text and
/// lay such panels out.
/// </summary>
public class KeyWord : MonoBehaviour
{
    public TextMeshProUGUI title;
    public TextMeshProUGUI text;
    public DataKeyWord keyWord;

    /// <summary>
    /// Keywords that currently have a live panel; Init adds and OnDestroy removes, so the create
    /// helpers can skip keywords already shown anywhere.
    /// </summary>
    public static List<DataKeyWord> dataKeyWords = new List<DataKeyWord>();
    /// <summary>
    /// Keyword aliases cached per language index, filled by LoopKeyWord on the first lookup in that
    /// language.
    /// </summary>
    static Dictionary<int, List<KeyWordInfo>> dic = new Dictionary<int, List<KeyWordInfo>>();
    //初始化一个keyWord
    public void Init(DataKeyWord data)
    {
        title.text = GetDataName(data);
        text.text = LeanLocalization.GetTranslationText(data.Des);
        keyWord = data;
        // Registering here is what makes the create helpers skip this keyword while the panel
        // exists.
        dataKeyWords.Add(keyWord);

        // Announces the new panel; KeyWordBase listens for this to restart its tutorial hint
        // timer.
        Singleton<EventCenter>.Instance().EventTrigger<DataKeyWord>(EventName.keyWordInit, data);
    }

    public static string GetDataName(DataKeyWord data)
    {
        // A missing translation becomes an empty string, so the Contains, Split and Replace calls
        // below do not fail.
        string keyWord = LeanLocalization.GetTranslationText(data.KeyWord) ?? "";

        if (keyWord.Contains(";"))
        {
            // Only the first of several ';'-separated aliases is used as the title, so "A;B"
            // becomes "A".
            keyWord = keyWord.Split(";")[0];
        }
        keyWord = keyWord.Replace("*", "");

        if (string.IsNullOrEmpty(data.Image))
        {
            return "<color=" + data.Color + ">" + keyWord + "</color>";
        }
        else
        {
            // The sprite tag uses TextMeshPro syntax, naming the sprite asset by ImageGroup and
            // the glyph by Image, and is placed right after the coloured word.
            return "<color=" + data.Color + ">" + keyWord + "</color><sprite=\"" + data.ImageGroup + "\" name=" + data.Image + ">";
        }
    }

    void OnDestroy()
    {
        // Unregistering lets a later create call build a panel for this keyword again.
        dataKeyWords.Remove(keyWord);
    }
    //将描述中的关键字替换为彩色，并返回关键字信息
    static string SetKeyWordAndImage(string des, KeyWordInfo word)
    {
        // Every occurrence of the alias is wrapped in a colour tag, so a keyword that appears
        // twice is highlighted twice; the '*' marks take part in matching but are removed from the
        // shown text.
        string rightKeyWord = word.tanslatedInfoWithMark;

        if (string.IsNullOrEmpty(word.data.Image))
        {
            des = des.Replace(rightKeyWord, "<color=" + word.data.Color + ">" + rightKeyWord.Replace("*", "") + "</color>");
        }
        else//添加图标
        {
            des = des.Replace(rightKeyWord, "<color=" + word.data.Color + ">" + rightKeyWord.Replace("*", "")
           + "</color><sprite=\"" + word.data.ImageGroup + "\" name=" + word.data.Image + ">");
        }
        return des;
    }

    //替换描述中的关键字
    public static string ReplaceKeyWord(string text)
    {
        //找出描述中含有的关键字
        LoopKeyWord(text, (des, list) =>
        {
            //替换所有涉及关键词的字符并创建关键词解释
            text = des;
            // Replacements run in the cached list's order, and each one works on the text left by
            // the previous one.
            foreach (KeyWordInfo word in list)
            {
                text = SetKeyWordAndImage(text, word);
            }
        });

        return text;
    }
    //遍历所有关键字
    public static void LoopKeyWord(string des, System.Action<string, List<KeyWordInfo>> callback)
    {
        List<KeyWordInfo> keyWordInDes = new List<KeyWordInfo>();

        //加载所有关键字 存入通用列表
        int lan = Define.systemValue.languageIndex;

        // The cache is built once per language index and not rebuilt, so it reflects the
        // translations available at that first call.
        if (dic.ContainsKey(lan) == false)
        {
            dic.Add(lan, new List<KeyWordInfo>());
            foreach (DataKeyWord data in DataKeyWordManager.Instance().GetDataList())
            {
                string name = LeanLocalization.GetTranslationText(data.KeyWord);
                // Aliases split on ';' each get their own entry; a null translation is stored as
                // is and skipped by the search below.
                if (name != null && name.Contains(";"))
                {
                    foreach (string wordSingle in name.Split(";"))
                    {
                        dic[lan].Add(new KeyWordInfo(wordSingle, data));
                    }
                }
                else
                {
                    dic[lan].Add(new KeyWordInfo(name, data));
                }
            }
        }

        //检查当前描述中含有的关键词
        foreach (var cur in dic[lan])
        {
            if (cur.tanslatedInfoWithMark == null)
            {
                continue;
            }

            // This is a plain ordinal substring test, so an alias also matches inside a longer
            // word.
            if (!des.Contains(cur.tanslatedInfoWithMark))
            {
                continue;
            }

            keyWordInDes.Add(cur);
        }

        // The callback runs synchronously, exactly once, even when no keyword matched.
        callback(des, keyWordInDes);
    }

    #region 尝试解析单位信息
    /// <summary>
    /// Overload for a text component: it copies the component's text, rewrites it through the
    /// string overload and assigns it back.
    /// </summary>
    public static DataShipUnit ReplaceUnitInfo(TextMeshProUGUI des)
    {
        string str = des.text;

        DataShipUnit dataShipUnit = ReplaceUnitInfo(ref str);

        des.text = str;

        return dataShipUnit;
    }

    public static DataShipUnit ReplaceUnitInfo(ref string des)
    {
        // Handles a tag of the form <UNIT>typeID|id</UNIT>: <UNIT>2|15</UNIT> looks up type 2, id
        // 15 and, if that unit exists, replaces the whole tag with the unit's localized name in
        // yellow.
        if (des.Contains("<UNIT>"))
        {
            //关键词完整包括标记
            string keyWordCode = UtilsClass.Substring(des, "<UNIT>", "</UNIT>");

            string[] datas = keyWordCode.Split("|");
            // A code without exactly one '|' is left in the text, and the method returns null.
            if (datas.Length == 2)
            {
                int typeID = 0;
                // An unparsable number stays 0 and is looked up as 0.
                int.TryParse(datas[0], out typeID);

                int id = 0;
                int.TryParse(datas[1], out id);

                DataShipUnit dataShipUnit = UnitData.GetDataShipUnit(typeID, id);

                if (dataShipUnit != null)
                {
                    des = des.Replace("<UNIT>" + keyWordCode + "</UNIT>", RareColor.GetColorForm(RareColor.importentYellow, LeanLocalization.GetTranslationText(dataShipUnit.Name)));
                }

                // The looked-up unit is returned even when it is null, in which case the tag stays
                // in the text.
                return dataShipUnit;
            }
        }

        return null;
    }
    #endregion

    #region 尝试解析伙伴信息
    public static DataTalent ReplaceTalentInfo(TextMeshProUGUI des)
    {
        string str = des.text;

        DataTalent dataShipUnit = ReplaceTalentInfo(ref str);

        des.text = str;

        return dataShipUnit;
    }

    /// <summary>
    /// Same scheme as the unit version but with a single numeric id: &lt;TALENT&gt;7&lt;/TALENT&gt;
    /// becomes talent 7's localized name in the talent colour.
    /// </summary>
    public static DataTalent ReplaceTalentInfo(ref string des)
    {
        if (des.Contains("<TALENT>"))
        {
            //关键词完整包括标记
            string keyWordCode = UtilsClass.Substring(des, "<TALENT>", "</TALENT>");

            int typeID = 0;
            int.TryParse(keyWordCode, out typeID);

            DataTalent dataTalent = DataTalentManager.Instance().GetDataByID(typeID);

            if (dataTalent != null)
            {
                des = des.Replace("<TALENT>" + keyWordCode + "</TALENT>", RareColor.GetColorForm(RareColor.talentName, LeanLocalization.GetTranslationText(dataTalent.Name)));
            }

            return dataTalent;
        }

        return null;
    }
    #endregion

    #region 关键字说明
    //解析文本中的关键字显示说明（如果已经有说明则不替换）
    public static void CreateKeyWord(TextMeshProUGUI textMeshProUGUI, GameObject father)
    {
        // Counts the panels this call creates; panels sit two per row, so an even count starts a
        // new row.
        int index = 0;//说明UI计数

        LoopKeyWord(textMeshProUGUI.text, (des, list) =>
         {
             //替换所有涉及关键词的字符并创建关键词解释
             textMeshProUGUI.text = des;
             foreach (KeyWordInfo word in list)
             {
                 textMeshProUGUI.text = SetKeyWordAndImage(textMeshProUGUI.text, word);

                 //如果描述为空（不适合关键字对应的说明）则不生成解释
                 if (!string.IsNullOrEmpty(word.data.Des))
                 {
                     //是否开启关键词解释
                     if (Define.systemValue.showKeyWord)
                     {
                         if (father != null)
                         {
                             father.SetActive(true);

                             if (!dataKeyWords.Contains(word.data))
                             {
                                 // Trace: index 0 loads row 0 and places the panel in child 0;
                                 // index 1 also goes into child 0; index 2 loads row 1 and uses
                                 // child 1.
                                 if (index == 0 || index % 2 == 0)
                                 {
                                     GameObject newKeyWords = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.keyWords);
                                     newKeyWords.transform.SetParent(father.transform, false);
                                 }

                                 KeyWord keyWord = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.keyWord).GetComponent<KeyWord>();
                                 // The panel goes into child index / 2 of father, which matches
                                 // the rows loaded here only if father had no children before the
                                 // call.
                                 keyWord.transform.SetParent(father.transform.GetChild(index / 2), false);
                                 keyWord.Init(word.data);

                                 index++;
                             }
                         }
                     }
                 }
             }
         });
    }

    /// <summary>
    /// Does what CreateKeyWord does, then adds panels for keywords named by buffs, continuing the
    /// same index so that buff panels fill the current row first.
    /// </summary>
    public static void CreateKeyWordWithBuff(TextMeshProUGUI textMeshProUGUI, List<Buff> buffs, GameObject father)
    {
        int index = 0;//说明UI计数

        //关键字文本解析
        LoopKeyWord(textMeshProUGUI.text, (des, list) =>
        {
            //替换所有涉及关键词的字符并创建关键词解释
            textMeshProUGUI.text = des;
            foreach (KeyWordInfo word in list)
            {
                textMeshProUGUI.text = SetKeyWordAndImage(textMeshProUGUI.text, word);

                //如果描述为空（不适合关键字对应的说明）则不生成解释
                if (!string.IsNullOrEmpty(word.data.Des))
                {
                    //是否开启关键词解释
                    if (Define.systemValue.showKeyWord)
                    {
                        if (father != null)
                        {
                            father.SetActive(true);

                            if (!dataKeyWords.Contains(word.data))
                            {
                                if (index == 0 || index % 2 == 0)
                                {
                                    GameObject newKeyWords = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.keyWords);
                                    newKeyWords.transform.SetParent(father.transform, false);
                                }

                                KeyWord keyWord = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.keyWord).GetComponent<KeyWord>();
                                keyWord.transform.SetParent(father.transform.GetChild(index / 2), false);
                                keyWord.Init(word.data);

                                index++;
                            }
                        }
                    }
                }
            }
        });

        // Buff keywords are added only when explanations are enabled and a parent exists.
        if (!Define.systemValue.showKeyWord || father == null)
        {
            return;
        }

        List<string> extraKeyWords = new List<string>();

        //buff额外关键词
        foreach (Buff buff in buffs)
        {
            // Only buffs with an exhibitController contribute their keyWordString.
            if (buff.exhibitController != null)
            {
                extraKeyWords.Add(buff.keyWordString);
            }
        }

        foreach (DataKeyWord data in DataKeyWordManager.Instance().GetDataList())
        {
            // Buff strings are compared with the untranslated KeyWord key, not the translated
            // alias; unlike text matches, these panels are made even when Des is empty.
            if (extraKeyWords.Contains(data.KeyWord))
            {
                if (!dataKeyWords.Contains(data))
                {
                    if (index == 0 || index % 2 == 0)
                    {
                        GameObject newKeyWords = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.keyWords);
                        newKeyWords.transform.SetParent(father.transform, false);
                    }

                    KeyWord keyWord = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.keyWord).GetComponent<KeyWord>();
                    keyWord.transform.SetParent(father.transform.GetChild(index / 2), false);
                    keyWord.Init(data);

                    index++;
                }
            }
        }
    }

    /// <summary>
    /// Creates panels for the keywords found in the text without changing the text.
    /// </summary>
    public static void CreateKeyWordWithOutReplace(TextMeshProUGUI textMeshProUGUI, GameObject father)
    {
        int index = 0;//说明UI计数

        LoopKeyWord(textMeshProUGUI.text, (text, list) =>
        {
            // The parent is activated before any check, so it turns on even if no panel is made.
            father.SetActive(true);

            foreach (KeyWordInfo word in list)
            {
                //如果描述为空（不适合关键字对应的说明）则不生成解释
                if (!dataKeyWords.Contains(word.data) && !string.IsNullOrEmpty(word.data.Des))
                {
                    if (Define.systemValue.showKeyWord)
                    {
                        if (index == 0 || index % 2 == 0)
                        {
                            GameObject newKeyWords = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.keyWords);
                            newKeyWords.transform.SetParent(father.transform, false);
                        }

                        KeyWord keyWord = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.keyWord).GetComponent<KeyWord>();
                        keyWord.transform.SetParent(father.transform.GetChild(index / 2), false);
                        keyWord.Init(word.data);

                        index++;
                    }
                }
            }
        });
    }

    /// <summary>
    /// String version of the method above; it only creates panels, since there is no component to
    /// write text to.
    /// </summary>
    public static void CreateKeyWordWithOutReplace(string des, GameObject father)
    {
        int index = 0;//说明UI计数

        LoopKeyWord(des, (text, list) =>
        {
            father.SetActive(true);

            foreach (KeyWordInfo word in list)
            {
                //如果描述为空（不适合关键字对应的说明）则不生成解释
                if (!dataKeyWords.Contains(word.data) && !string.IsNullOrEmpty(word.data.Des))
                {
                    if (Define.systemValue.showKeyWord)
                    {
                        if (index == 0 || index % 2 == 0)
                        {
                            GameObject newKeyWords = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.keyWords);
                            newKeyWords.transform.SetParent(father.transform, false);
                        }

                        KeyWord keyWord = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.keyWord).GetComponent<KeyWord>();
                        keyWord.transform.SetParent(father.transform.GetChild(index / 2), false);
                        keyWord.Init(word.data);

                        index++;
                    }
                }
            }
        });
    }

    /// <summary>
    /// Creates panels for the given records directly, with the same duplicate, empty-description
    /// and setting checks as the text-based helpers.
    /// </summary>
    public static void CreateKeyWordWithData(GameObject father, params DataKeyWord[] datas)
    {
        int index = 0;//说明UI计数

        father.SetActive(true);

        foreach (DataKeyWord word in datas)
        {
            //如果描述为空（不适合关键字对应的说明）则不生成解释
            if (!dataKeyWords.Contains(word) && !string.IsNullOrEmpty(word.Des))
            {
                if (Define.systemValue.showKeyWord)
                {
                    if (index == 0 || index % 2 == 0)
                    {
                        GameObject newKeyWords = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.keyWords);
                        newKeyWords.transform.SetParent(father.transform, false);
                    }

                    KeyWord keyWord = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.keyWord).GetComponent<KeyWord>();
                    keyWord.transform.SetParent(father.transform.GetChild(index / 2), false);
                    keyWord.Init(word);

                    index++;
                }
            }
        }
    }

    #endregion

    #region 特殊检测
    //检查描述中是否有关键字
    public static bool CheckKeyword(string des, params string[] keyWords)
    {
        // Returns true when any keyword found in des has an untranslated KeyWord key among
        // keyWords.
        bool include = false;

        LoopKeyWord(des, (a, list) =>
        {
            foreach (KeyWordInfo cur in list)
            {
                if (keyWords.Contains(cur.data.KeyWord))
                {
                    include = true;
                    // This return leaves only the callback, ending the scan at the first match.
                    return;
                }
            }
        });

        return include;
    }
    #endregion
}
