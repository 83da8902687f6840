/*
 * Holds the game's shared palette as static Color fields and as hex strings for rich-text color
 * tags, and builds those tags. The hex fields come from ColorUtility.ToHtmlStringRGB, which gives
 * six digits without a leading '#', so colorForm_1 supplies the '#'. The rarity lookups choose a
 * palette entry by number or by PowerData. ReplayceNumColor colors the numbers in a string, and
 * BadGoodTextReplace and its gray twin turn the r, b and g markers and the first bracket pair into
 * colored tags. The static initialisers run once, in textual order, when the class is first used.
 */
using System.Text.RegularExpressions;
using System.Linq;
using UnityEngine;
using static Utils.UtilsClass;

public static class RareColor
{
    /// <summary>
    /// Hex form without alpha; ToHtmlStringRGB drops the alpha that is passed in.
    /// </summary>
    public static string treasureColor = ColorUtility.ToHtmlStringRGB(GetColor255(0x8A, 0x2B, 0xE2, 0xff));

    public static Color hitColor = GetColor255(0xD4, 0x1D, 0x1D, 0xff);

    public static Color cannonColor = GetColor255(0xff, 0x59, 0x51, 0xff);

    public static Color supportColor = GetColor255(0x51, 0xff, 0x59, 0xff);
    

    /// <summary>
    /// Hex digits written out directly, usable with GetColorForm like the computed strings.
    /// </summary>
    public static string grayString = "808080";

    public static Color alphaZero = new Color (1f, 1f, 1f, 0f);
    public static Color grayWithAlpha = new Color (0.5f, 0.5f, 0.5f, 0.5f);


    /// <summary>
    /// Rarity colors picked by GetColorByRare for values 0 to 2. The *String fields below are
    /// separate literals, not derived from these Colors, so changing one does not change the other.
    /// </summary>
    public static Color rareColor_0 = GetColor255(201, 201, 201 , 255);
    public static Color rareColor_1 = GetColor255(39 , 146 , 255 , 255);
    public static Color rareColor_2 = GetColor255(255 , 96,  0,  255);

    public static string rareColor_0String = "C9C9C9";
    public static string rareColor_1String = "2792FF";
    public static string rareColor_2String = "FF6000";

    /// <summary>
    /// Half-alpha set used by GetColorByRareAlpha; entry 0 is built from 0..1 floats, and the
    /// others pass alpha 128 to GetColor255.
    /// </summary>
    public static Color rareColor_0_Alpha = new Color(1f, 1f, 1f, 0.5f);
    public static Color rareColor_1_Alpha = GetColor255(39 , 146 , 255 , 128);
    public static Color rareColor_2_Alpha = GetColor255(255 , 96,  0,    128);

    public static Color dic_rare_0 = GetColor255(204,204,204 , 255);
    public static Color dic_rare_1 = GetColor255(76,151,255 , 255);
    public static Color dic_rare_2 = GetColor255(255,151,76 , 255);
    public static Color dic_event = GetColor255(229,230,92 , 255);
    public static Color dic_talent = GetColor255(179, 102, 255 , 255);
    

    /// <summary>
    /// Slot colors picked by rarity values 1 to 3 in GetUnloadSlotColorByRare and
    /// GetLoadSlotColorByRare.
    /// </summary>
    public static Color unloadWhite = GetColor255(178 , 178, 178 , 255);
    public static Color unloadBlue = GetColor255(84 , 110 , 178 , 255);
    public static Color unloadPurple = GetColor255(179 , 110  , 81 , 255);

    public static Color loadWhite = GetColor255(255 , 255 , 255 , 255);
    public static Color loadBlue = GetColor255(115 , 157 , 255 , 255);
    public static Color loadPurple = GetColor255(255 , 157 , 115 , 255);

    /// <summary>
    /// Text colors picked by PowerData.powerColor in GetLoadSlotNumColorByRare.
    /// </summary>
    public static Color loadWhiteText = GetColor255(215 , 215 , 215 , 255);
    public static Color loadBlueText = GetColor255(56 , 205 , 255 , 255);
    public static Color loadPurpleText = GetColor255(255 , 205 , 56 , 255);

    public static Color refitUnitColor = GetColor255(195 , 161 , 229 , 255);

    /// <summary>
    /// Hex strings for GetColorForm, each computed once from its Color when the class initialises.
    /// </summary>
    public static string treasureNumColor = ColorUtility.ToHtmlStringRGB(GetColor255(244, 255, 88, 255));
    public static string shieldDamageColor = ColorUtility.ToHtmlStringRGB(GetColor255(115, 153, 230, 255));
    public static string previewShieldHealColor = ColorUtility.ToHtmlStringRGB(GetColor255(115, 225, 230, 255));
    
    public static string previewBreakCountColor = ColorUtility.ToHtmlStringRGB(GetColor255(149, 135, 190, 255));
    public static string previewHPDamgedCountColor = ColorUtility.ToHtmlStringRGB(GetColor255(236, 132, 92, 255));
    public static string eventGoodGreen = ColorUtility.ToHtmlStringRGB(GetColor255(128 , 255 , 128 , 255));
    public static string eventBadRed = ColorUtility.ToHtmlStringRGB(GetColor255(255 , 128 , 128 , 255));
    public static string eventRace = ColorUtility.ToHtmlStringRGB(GetColor255(242 , 157 , 97 , 255));
    public static string eventButtonTitle = ColorUtility.ToHtmlStringRGB(GetColor255(204, 234, 255 , 255));
    public static string historyWin = ColorUtility.ToHtmlStringRGB(GetColor255(92 , 230 , 92 , 255));
    public static string historyLose = ColorUtility.ToHtmlStringRGB(GetColor255(230  , 92 , 92 , 255));
    
    /// <summary>
    /// Dimmed colors that BadGoodTextGrayReplace uses in place of the bright event colors above.
    /// </summary>
    public static string eventGray = ColorUtility.ToHtmlStringRGB(GetColor255(122 , 140 , 153 , 255));
    public static string eventGoodGreenGray = ColorUtility.ToHtmlStringRGB(GetColor255(92 , 153 , 92 , 255));
    public static string eventBadRedGray = ColorUtility.ToHtmlStringRGB(GetColor255(153 , 92 , 92 , 255));
    public static string eventRaceGray = ColorUtility.ToHtmlStringRGB(GetColor255(153 , 99 , 61 , 255));
    public static string eventButtonTitleGray = ColorUtility.ToHtmlStringRGB(GetColor255(122 , 140 , 153 , 255));
    
    /// <summary>
    /// Literal hex digits; unlike importentYellow, this string has no Color field behind it.
    /// </summary>
    public static string importentKey = "FF8B25";

    public static Color importentYellowColor = GetColor255(0xFF, 0xFE, 0x51, 0xff);
    /// <summary>
    /// Derived from importentYellowColor. Static initialisers run in textual order, so the Color
    /// must be declared above this line; otherwise it would still hold its default value here.
    /// </summary>
    public static string importentYellow = ColorUtility.ToHtmlStringRGB(importentYellowColor);

    public static Color talentNameColor = GetColor255(171,82,255,255);
    /// <summary>
    /// Repeats the components of talentNameColor instead of reading that field, so editing one
    /// leaves the other unchanged.
    /// </summary>
    public static string talentName = ColorUtility.ToHtmlStringRGB(GetColor255(171,82,255,255));

    public static Color DaysColor = GetColor255(229 , 244 , 255 , 255);
    public static Color DaysZeroColor = GetColor255(255 , 131 , 143 , 255);
    public static string DaysTitleColorString = ColorUtility.ToHtmlStringRGB(GetColor255(229 , 244 , 255 , 255));
    public static string DaysTitleZeroColorString = ColorUtility.ToHtmlStringRGB(GetColor255(255 , 131 , 143 , 255));
    public static string DaysColorString = ColorUtility.ToHtmlStringRGB(GetColor255(184 , 210 , 229 , 255));
    public static string DaysZeroColorString = ColorUtility.ToHtmlStringRGB(GetColor255(229 , 115 , 115 , 255));
    public static string DaysOffColorString = ColorUtility.ToHtmlStringRGB(GetColor255(115 , 229 , 115 , 255));

    public static Color battlePlayerTextColor = GetColor255(83,189,251,255);
    public static Color battleEnemyTextColor = GetColor255(209,91,80,255);
    public static Color battlePlayerHoverTextColor = GetColor255(40,249,255,255);
    public static Color battleEnemyHoverTextColor = GetColor255(253,59,40,255);
    public static Color battleResultTextEqual = GetColor255(171,171,171,255);
    public static Color battleResultHoverTextEqual = GetColor255(241,241,241,255);

    public static Color battlePlayerUnderImageColor = GetColor255(42,96,128,255);
    public static Color battleEnemyUnderImageColor = GetColor255(128,55,48,255);
    public static Color battlePlayerUnderImageHoverColor = GetColor255(20,125,128,255);
    public static Color battleEnemyUnderImageHoverColor = GetColor255(128,30,20,255);
    public static Color battleResultUnderImageEqual = GetColor255(121,121,121,255);
    public static Color battleResultUnderImageHoverEqual = GetColor255(151,151,151,255);

    public static Color equiptGrey = GetColor255(121,121,121,255);
    public static Color equiptBlue = GetColor255(47,121,191,255);
    public static Color equiptRed = GetColor255(191,48,48,255);
    public static Color equiptYellow = GetColor255(191,144,47,255);

    /// <summary>
    /// Alpha 174 makes these three colors partly transparent.
    /// </summary>
    public static Color battle = GetColor255(164,151,69,174);
    public static Color enemy = GetColor255(164,75,69,174);
    public static Color player = GetColor255(69,163,164,174);

    public static Color loadLimit = GetColor255(248,196,15,255);

    /// <summary>
    /// The three parts of a rich-text color tag; GetColorForm joins them as
    /// &lt;color=#RRGGBB&gt;text&lt;/color&gt;.
    /// </summary>
    public static string colorForm_1 = "<color=#";
    public static string colorForm_2 = ">";
    public static string colorForm_3 = "</color>";              
    /// <summary>
    /// Markers that BadGoodTextReplace turns into color tags: r uses eventRace, b uses eventBadRed
    /// and g uses eventGoodGreen. left and right mark the single bracketed title it styles.
    /// </summary>
    public static string r = "<r>";
    public static string r_ = "</r>";
    public static string b = "<b>";
    public static string b_ = "</b>";
    public static string g = "<g>";
    public static string g_ = "</g>";
    public static string left = "[";
    public static string right = "]";
    public static string esc = "Esc";
    public static string open = "Open";

    public static Color endWin = GetColor255(255 , 151 , 76 , 255);
    public static Color endLose = GetColor255(191 , 191 , 191 , 255);

    public static string hpRed = ColorUtility.ToHtmlStringRGB(GetColor255(242 , 145 , 145 , 255));

    /// <summary>
    /// Returns only the opening tag, so "FF0000" gives &lt;color=#FF0000&gt;. The caller must close
    /// it with colorForm_3.
    /// </summary>
    public static string GetColorForm(string htmlColor) {
        return colorForm_1 + htmlColor + colorForm_2;
    }
    /// <summary>
    /// ("FF0000", "5") yields &lt;color=#FF0000&gt;5&lt;/color&gt;. htmlColor must be hex digits
    /// without '#', because colorForm_1 already ends in '#'.
    /// </summary>
    public static string GetColorForm(string htmlColor , string text){
        return colorForm_1 + htmlColor + colorForm_2 + text + colorForm_3;
    }
    /// <summary>
    /// Converts the rarity Color to hex and wraps the text; values out of range fall back to
    /// rareColor_0 through GetColorByRare.
    /// </summary>
    public static string GetColorFormByRare(int rare , string text){
        return GetColorForm(ColorUtility.ToHtmlStringRGB(GetColorByRare(rare)) , text);
    }
    /// <summary>
    /// 0, 1 and 2 map to rareColor_0, _1 and _2; negative or larger values, such as 5, return
    /// rareColor_0.
    /// </summary>
    public static Color GetColorByRare(int rare){
        switch (rare){
            case 0:
                return rareColor_0;
            case 1:
                return rareColor_1;
            case 2:
                return rareColor_2;
            default:
                return rareColor_0;
        }
    }
    /// <summary>
    /// Same mapping as GetColorByRare, using the half-alpha set.
    /// </summary>
    public static Color GetColorByRareAlpha(int rare){
        switch (rare){
            case 0:
                return rareColor_0_Alpha;
            case 1:
                return rareColor_1_Alpha;
            case 2:
                return rareColor_2_Alpha;
            default:
                return rareColor_0_Alpha;
        }
    }
    /// <summary>
    /// Rarity counts from 1 here: 1, 2 and 3 give white, blue and purple, and 0 or any other value
    /// gives unloadWhite, unlike the 0-based GetColorByRare.
    /// </summary>
    public static Color GetUnloadSlotColorByRare(int rare){
        switch (rare){
            case 1:
                return unloadWhite;
            case 2:
                return unloadBlue;
            case 3:
                return unloadPurple;
            default:
                return unloadWhite;
        }
    }
    /// <summary>
    /// Same 1-based mapping as the unload version, using the brighter load colors.
    /// </summary>
    public static Color GetLoadSlotColorByRare(int rare){
        switch (rare){
            case 1:
                return loadWhite;
            case 2:
                return loadBlue;
            case 3:
                return loadPurple;
            default:
                return loadWhite;
        }
    }
    /// <summary>
    /// Switches on powerData.powerColor rather than on a rarity number; the field is read directly,
    /// so powerData must not be null.
    /// </summary>
    public static Color GetLoadSlotNumColorByRare(PowerData powerData){
        switch (powerData.powerColor){
            case PowerColor.White:
                return loadWhiteText;
            case PowerColor.Blue:
                return loadBlueText;
            case PowerColor.Purple:
                return loadPurpleText;
            default:
                return loadWhiteText;
        }
    }
    /// <summary>
    /// Matches each run of decimal digits, so "x12y" yields one match, "12", at index 1.
    /// </summary>
    private const string pattern = @"\d+";
    /// <summary>
    /// Wraps the numbers in content with colorString tags but leaves a number whose neighbours look
    /// like tag edges. Example: "Deal 12 damage" with "X" finds "12" at index 5. content[4] is a
    /// space and content[6] is '2', so the number is wrapped and the result is "Deal
    /// &lt;color=#X&gt;12&lt;/color&gt; damage".
    /// </summary>
    public static string ReplayceNumColor(string content , string colorString){
        // The regex runs three times: array gets the match start positions, array2 the original
        // digits, and array3 a copy that receives the wrapped text.
        int[] array = Regex.Matches(content, pattern).Cast<Match>().Select(m => m.Index).ToArray();
        string[]  array2 = Regex.Matches(content, pattern).Cast<Match>().Select(m => m.Value).ToArray();
        string[] array3 = Regex.Matches(content, pattern).Cast<Match>().Select(m => m.Value).ToArray();

        for (int i = 0; i < array2.Length; i++) {
            // r1 is the character just before the match, and r2 the character just after its first
            // digit.
            int r1 = array[i] - 1;
            int r2 = array[i] + 1;
            // Matches at the very start, or whose r2 is past the end, are wrapped without the
            // neighbour test, which also keeps Substring in range.
            if (r1 < 0 || r2 >= content.Length) {
                array3[i] = GetColorForm(colorString, array3[i]);
            } else if (!(content.Substring(r1, 1) == ">") && !(content.Substring(r2, 1) == "<")) {
                array3[i] = GetColorForm(colorString, array3[i]);
            }
        }

        // Splices from the last match back to the first. Each replacement only lengthens the text
        // after its own position, so the start indices still waiting in array stay valid; going
        // forward would shift them.
        for (int j = array.Length - 1; j >= 0; j--) {
            int length = array2[j].Length;
            string text = content.Substring(0, array[j]);
            string text2 = content.Substring(array[j] + length, content.Length - array[j] - length);
            content = $"{text}{array3[j]}{text2}";
        }
        return content;
    }

    /// <summary>
    /// Replaces the markers with colors first, then styles the first bracketed title. That order
    /// matters because the bracket step inserts real &lt;b&gt; and &lt;/b&gt; bold tags, which the
    /// b replacement would otherwise turn into color tags. Example: "Pick [A]
    /// &lt;g&gt;now&lt;/g&gt;" becomes "Pick &lt;color=#T&gt;[&lt;b&gt;A&lt;/b&gt;]&lt;/color&gt;
    /// &lt;color=#G&gt;now&lt;/color&gt;", where T is the eventButtonTitle hex and G the
    /// eventGoodGreen hex.
    /// </summary>
    public static string BadGoodTextReplace(string des){
        des = des.Replace(r , colorForm_1 + eventRace + colorForm_2);
        des = des.Replace(r_ , colorForm_3);
        des = des.Replace(b , colorForm_1 + eventBadRed + colorForm_2);
        des = des.Replace(b_ , colorForm_3);
        des = des.Replace(g , colorForm_1 + eventGoodGreen + colorForm_2);
        des = des.Replace(g_ , colorForm_3);

        // Only the first '[' is styled; any later brackets remain plain text.
        int leftIndex = des.IndexOf(left);
        if(leftIndex > -1){
            des = des.Substring(0 , leftIndex)  + colorForm_1 + eventButtonTitle + ">[" + "<b>" + des.Substring(leftIndex + left.Length);
            // Searches the already modified string for its first ']'. If there is none, the color
            // and bold tags opened above are left without closing tags.
            int rightIndex = des.IndexOf(right);
            if(rightIndex > -1){
                des = des.Substring(0 , rightIndex) + "</b>]" + "</color>" + des.Substring(rightIndex + right.Length);
            }
        }
        return des;
        
    }
    /// <summary>
    /// Same steps as BadGoodTextReplace but with the dimmed *Gray colors, so the tag structure of
    /// the output is identical.
    /// </summary>
    public static string BadGoodTextGrayReplace(string des){
        des = des.Replace(r , colorForm_1 + eventRaceGray + colorForm_2);
        des = des.Replace(r_ , colorForm_3);
        des = des.Replace(b , colorForm_1 + eventBadRedGray + colorForm_2);
        des = des.Replace(b_ , colorForm_3);
        des = des.Replace(g , colorForm_1 + eventGoodGreenGray + colorForm_2);
        des = des.Replace(g_ , colorForm_3);

        int leftIndex = des.IndexOf(left);
        if(leftIndex > -1){
            des = des.Substring(0 , leftIndex)  + colorForm_1 + eventButtonTitleGray + ">[" + "<b>" + des.Substring(leftIndex + left.Length);
            int rightIndex = des.IndexOf(right);
            if(rightIndex > -1){
                des = des.Substring(0 , rightIndex) + "</b>]" + "</color>" + des.Substring(rightIndex + right.Length);
            }
        }
        return des;
        
    }


    public static string emptyString = "";
    public static string addString = "+";
    public static string subString = "-";
}
