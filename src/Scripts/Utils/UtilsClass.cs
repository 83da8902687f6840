/*
 * Static helpers shared across the game. Random draws come from two saved UnityEngine.Random
 * streams, state for gameplay and state_power for the power system. Each stream is loaded into the
 * global generator for a single draw and then written back. A separate System.Random serves draws
 * that must leave both streams alone. The other regions cover list helpers, pooling that reuses
 * inactive objects, transform and UI queries, DOTween presets that kill the previous tween held in
 * a ref field, and time and text formatting. Init should run before either stream is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Utils
{
    public static class UtilsClass
    {
        //游戏随机数状态(随存档保存)
        public static Random.State state;
        //动能系统随机数状态
        public static Random.State state_power;
        /// <summary>
        /// Scale that mirrors on x and leaves y and z unchanged.
        /// </summary>
        public static readonly Vector3 oneXnega = new Vector3(-1, 1, 1);
        /// <summary>
        /// Kept apart from both saved streams, so its draws never advance them.
        /// </summary>
        private static System.Random systemRandom = new System.Random();

        public static void Init()
        {
            // unchecked truncates the 64-bit tick count to int without an overflow check; seeding
            // with seed+1 starts the power stream at a different point from the gameplay stream.
            int seed = unchecked((int)DateTime.Now.Ticks);
            Random.InitState(seed);
            state = Random.state;
            Random.InitState(seed + 1);
            state_power = Random.state;
        }

        #region 随机
        /// <summary>
        /// Draws from the gameplay stream; as with Unity's int Random.Range, max is exclusive.
        /// </summary>
        public static int RandomRange(int min, int max)
        {
            return RandomRange(ref state, min, max);
        }

        public static float RandomRange(float min, float max)
        {
            // Float version on the gameplay stream; Unity's float Range includes max.
            Random.state = state;
            float value = Random.Range(min, max);
            state = Random.state;
            return value;
        }

        /// <summary>
        /// Loads the given stream into the global generator, draws once, and stores the advanced
        /// stream back, so the sequence continues across calls and can be saved and restored.
        /// </summary>
        private static int RandomRange(ref Random.State randomState, int min, int max)
        {
            Random.state = randomState;
            int value = Random.Range(min, max);
            randomState = Random.state;
            return value;
        }

        public static int SystemRandom(int min, int max)
        {
            // Next's max is exclusive, matching the int RandomRange.
            return systemRandom.Next(min, max);
        }

        public static float SystemRandom(float min, float max)
        {
            // Maps NextDouble's [0, 1) onto [min, max); for example, 0.25 with min 2 and max 6
            // gives 3.
            return (float)(systemRandom.NextDouble() * (max - min)) + min;
        }

        public static bool SystemRandomBool()
        {
            // Next(0, 2) returns 0 or 1, so true comes up half the time.
            return systemRandom.Next(0, 2) == 0;
        }

        /// <summary>
        /// Draws the index from System.Random, so the gameplay stream is not touched.
        /// </summary>
        public static T SystemGetRandom<T>(List<T> list)
        {
            return list[systemRandom.Next(0, list.Count)];
        }

        //空列表返回默认值
        public static T GetRandom<T>(this List<T> list)
        {
            if (list.Count == 0)
            {
                return default;
            }
            // Advances the gameplay stream by one draw.
            return list[RandomRange(0, list.Count)];
        }

        //不重复地随机取count个
        public static List<T> RandomValues<T>(this List<T> list, int count)
        {
            // Draws from a copy, so the source list keeps all its items. The loop stops when the
            // pool runs out, so a count above list.Count returns every item in random order, and a
            // count of 0 or less returns an empty list.
            List<T> pool = new List<T>(list);
            List<T> result = new List<T>();
            while (result.Count < count && pool.Count > 0)
            {
                int index = RandomRange(0, pool.Count);
                result.Add(pool[index]);
                pool.RemoveAt(index);
            }
            return result;
        }

        public static void ShuffleList<T>(this List<T> list)
        {
            // In-place Fisher-Yates shuffle on the gameplay stream; the power-system variant below
            // does the same on state_power.
            Shuffle(list, ref state);
        }

        public static void ShuffleListPowerSystem<T>(List<T> list)
        {
            Shuffle(list, ref state_power);
        }

        private static void Shuffle<T>(List<T> list, ref Random.State randomState)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                // j lies in [0, i] because RandomRange excludes its max; this lets an item stay
                // where it is.
                int j = RandomRange(ref randomState, 0, i + 1);
                T temp = list[i];
                list[i] = list[j];
                list[j] = temp;
            }
        }

        //按权重随机一个
        public static T CaculateWeight<T>(this Dictionary<T, int> weights)
        {
            // Example: weights {A:2, B:3} sum to 5 and random is 0 to 4. For 3, subtracting 2
            // leaves 1, then subtracting 3 gives -2, so B wins; 0 and 1 pick A. Zero weights can
            // never take random below 0, so they are never picked.
            int random = RandomRange(0, weights.Values.Sum());
            foreach (var item in weights)
            {
                random -= item.Value;
                if (random < 0)
                {
                    return item.Key;
                }
            }
            // Reached only when no weight is positive, including an empty dictionary.
            return default;
        }

        //按权重不重复地随机count个,放入result
        public static void CaculateWeight<T>(this Dictionary<T, int> weights, List<T> result, int count)
        {
            result.Clear();
            // Only positive weights enter the pool; each pick is removed, so nothing repeats and
            // result may end up shorter than count.
            Dictionary<T, int> pool = weights.Where(item => item.Value > 0).ToDictionary(item => item.Key, item => item.Value);
            while (result.Count < count && pool.Count > 0)
            {
                T pick = pool.CaculateWeight();
                result.Add(pick);
                pool.Remove(pick);
            }
        }

        //随机num个[min,max]内的数,总和为total,尝试tryTimes次,返回不重复的组合
        public static List<List<int>> RandomNumByRangeAndTotalAndNum(int min, int max, int total, int num, int tryTimes, bool sort = false)
        {
            List<List<int>> result = new List<List<int>>();
            // A sum outside num*min to num*max cannot be reached, so an empty list is returned.
            if (total < min * num || total > max * num)
            {
                return result;
            }
            for (int t = 0; t < tryTimes; t++)
            {
                List<int> nums = new List<int>();
                int rest = total;
                for (int left = num - 1; left >= 0; left--)
                {
                    // Bounds keep the remaining sum reachable. Example: min 1, max 3, total 5, num
                    // 2. The first value comes from [max(1, 5-3), min(3, 5-1)] = [2, 3]. If it is
                    // 2, rest is 3 and the last value is forced to 3.
                    int value = RandomRange(Mathf.Max(min, rest - left * max), Mathf.Min(max, rest - left * min) + 1);
                    nums.Add(value);
                    rest -= value;
                }
                if (sort)
                {
                    nums.Sort();
                }
                // Duplicate lists are dropped, so the result holds at most tryTimes lists; with
                // sort, [3, 2] and [2, 3] count as the same list.
                if (!result.Exists(item => item.SequenceEqual(nums)))
                {
                    result.Add(nums);
                }
            }
            return result;
        }
        #endregion

        #region 集合
        public static void RemoveNull<T>(this List<T> list) where T : UnityEngine.Object
        {
            // With T bound to UnityEngine.Object, == null uses Unity's comparison, which also
            // matches destroyed objects.
            list.RemoveAll(item => item == null);
        }

        public static void ListRemoveByAction<T>(this List<T> list, Predicate<T> match)
        {
            list.RemoveAll(match);
        }

        //从后往前逐个处理并移除
        public static void ListRemoveAction<T>(List<T> list, UnityAction<T> action)
        {
            // Walks from the end so RemoveAt never shifts unvisited items; each item is passed to
            // action before it is removed, and the list is empty afterwards.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                action(list[i]);
                list.RemoveAt(i);
            }
        }

        public static List<T> ListListToList<T>(this List<List<T>> lists)
        {
            return lists.SelectMany(list => list).ToList();
        }

        public static void Swap<T>(ref T a, ref T b)
        {
            T temp = a;
            a = b;
            b = temp;
        }

        //深拷贝(与存档相同的序列化方式)
        public static T Clone<T>(T obj)
        {
            // Copies by a JSON round trip, so only what LitJson serializes survives.
            return JsonMapper.ToObject<T>(JsonMapper.ToJson(obj));
        }
        #endregion

        #region 物体与UI
        //扩展方法写法(using static 导入不了扩展方法,所以带init的版本不是扩展方法)
        public static T CreateResourcesByLowUse<T>(this List<T> list, Transform father, string path) where T : Component
        {
            return CreateResourcesByLowUse(list, father, path, null);
        }

        //优先复用未激活的,不够再创建
        public static T CreateResourcesByLowUse<T>(List<T> list, Transform father, string path, UnityAction<T> init = null) where T : Component
        {
            // The first inactive, non-destroyed entry is the free one; callers return an object to
            // the pool by deactivating it, and destroyed entries stay in the list but are skipped.
            T result = list.Find(item => item != null && !item.gameObject.activeSelf);
            if (result != null)
            {
                if (result.transform.parent != father)
                {
                    // worldPositionStays false keeps the local position, rotation and scale the
                    // object had under its old parent.
                    result.transform.SetParent(father, false);
                }
                result.gameObject.SetActive(true);
            }
            else
            {
                result = Singleton<ResourcesManager>.Instance().Load<GameObject>(path, father).GetComponent<T>();
                // A newly loaded object joins the pool, so later calls can reuse it.
                list.Add(result);
            }
            init?.Invoke(result);
            return result;
        }

        public static GameObject CreateGameObjectByLowUse(this List<GameObject> list, Transform father, string path)
        {
            GameObject result = list.Find(item => item != null && !item.activeSelf);
            if (result != null)
            {
                if (result.transform.parent != father)
                {
                    result.transform.SetParent(father, false);
                }
                result.SetActive(true);
            }
            else
            {
                result = Singleton<ResourcesManager>.Instance().Load<GameObject>(path, father);
                list.Add(result);
            }
            return result;
        }

        public static void HideChildren(Transform transform)
        {
            // Only direct children are hidden; deeper descendants keep their own active flags.
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }

        public static void DeleteChildren(this Transform transform)
        {
            // Destroy takes effect at the end of the frame, so childCount does not change while
            // the loop runs.
            for (int i = transform.childCount - 1; i >= 0; i--)
            {
                GameObject.Destroy(transform.GetChild(i).gameObject);
            }
        }

        public static bool CheckFahter(Transform child, Transform father)
        {
            // The walk starts at the parent, so a transform is never its own father.
            for (Transform current = child.parent; current != null; current = current.parent)
            {
                if (current == father)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool CheckFahterHasLayer(Transform transform, string layerName)
        {
            // Checks the transform itself and then each ancestor; an unknown layer name gives -1,
            // which no object has, so the result is false.
            int layer = LayerMask.NameToLayer(layerName);
            for (Transform current = transform; current != null; current = current.parent)
            {
                if (current.gameObject.layer == layer)
                {
                    return true;
                }
            }
            return false;
        }

        public static void SetEventTrigger(EventTriggerType type, EventTrigger trigger, UnityAction<BaseEventData> callback)
        {
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = type;
            // Each call appends a new entry, so calling it twice for one type adds two callbacks.
            entry.callback.AddListener(callback);
            trigger.triggers.Add(entry);
        }

        public static void SetStraightLineRenderPos(LineRenderer lineRenderer, Vector3 start, Vector3 end)
        {
            int count = lineRenderer.positionCount;
            for (int i = 0; i < count; i++)
            {
                // Spreads all positions evenly from start to end: with 3 positions, t is 0, 0.5
                // and 1. A single position gets start.
                lineRenderer.SetPosition(i, Vector3.Lerp(start, end, i / (float)Mathf.Max(1, count - 1)));
            }
        }

        //把UI限制在area内(root坐标系),返回是否被移动
        public static bool UIAreaLimit(RectTransform rectTransform, Rect area, Transform root)
        {
            // Bounds are measured in root space and the overflow on each axis becomes the shift;
            // example: bounds x from 90 to 130 with area xMax 100 gives offset.x = -30. If the
            // rect is wider than the area, the min side wins.
            Bounds bounds = RectTransformUtility.CalculateRelativeRectTransformBounds(root, rectTransform);
            Vector3 offset = Vector3.zero;
            if (bounds.min.x < area.xMin)
            {
                offset.x = area.xMin - bounds.min.x;
            }
            else if (bounds.max.x > area.xMax)
            {
                offset.x = area.xMax - bounds.max.x;
            }
            if (bounds.min.y < area.yMin)
            {
                offset.y = area.yMin - bounds.min.y;
            }
            else if (bounds.max.y > area.yMax)
            {
                offset.y = area.yMax - bounds.max.y;
            }
            rectTransform.localPosition += offset;
            return offset != Vector3.zero;
        }

        public static Vector3 GetMouseWorldPositionSelfZ(float z)
        {
            // Reads the mouse only; the Pointer version below also covers pen and touch. z is
            // overwritten with the given value.
            Vector3 position = Camera.main.ScreenToWorldPoint(Mouse.current.position.ReadValue());
            position.z = z;
            return position;
        }

        public static Vector3 GetPointerWorldPositionSelfZ(float z)
        {
            Vector3 position = Camera.main.ScreenToWorldPoint(Pointer.current.position.ReadValue());
            position.z = z;
            return position;
        }

        public static Color GetColor255(float r, float g, float b, float a)
        {
            // Converts 0 to 255 channels to Unity's 0 to 1 range; for example, 255, 51, 0, 255
            // gives (1, 0.2, 0, 1).
            return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
        }

        //色差闪一下,time内恢复
        public static void PostProcessingChromaticAberration(float intensity, float time)
        {
            Define.volume.profile.TryGet<ChromaticAberration>(out ChromaticAberration chromaticAberration);
            // Intensity jumps to the given value and then tweens back to 0 over time seconds.
            chromaticAberration.intensity.value = intensity;
            DOTween.To(() => chromaticAberration.intensity.value, (value) => chromaticAberration.intensity.value = value, 0f, time);
        }
        #endregion

        #region DOTween
        public static void UIScale(Transform transform, ref Tween tween, float start, float end, float time, LoopType loopType, Ease ease = Ease.Linear, bool endReturn = false)
        {
            UIScale(transform, ref tween, Vector3.one * start, Vector3.one * end, time, loopType, ease, endReturn);
        }

        public static void UIScale(Transform transform, ref Tween tween, Vector3 start, Vector3 end, float time, LoopType loopType, Ease ease = Ease.Linear, bool endReturn = false)
        {
            Scale(transform, ref tween, start, end, time, ease, endReturn);
            // A loop count of -1 makes the tween repeat forever.
            tween.SetLoops(-1, loopType);
        }

        //只播放一次
        public static void UIScale(Transform transform, ref Tween tween, float start, float end, float time, Ease ease, bool endReturn)
        {
            Scale(transform, ref tween, Vector3.one * start, Vector3.one * end, time, ease, endReturn);
        }

        //endReturn:结束(被Kill)时恢复初始值
        private static void Scale(Transform transform, ref Tween tween, Vector3 start, Vector3 end, float time, Ease ease, bool endReturn)
        {
            // The previous tween is killed first, which runs its restore callback if it had one,
            // before the new start value is applied.
            tween?.Kill();
            transform.localScale = start;
            tween = transform.DOScale(end, time).SetEase(ease);
            if (endReturn)
            {
                // DOTween kills finished tweens by default, so a single-play tween with endReturn
                // also snaps back to start once it completes.
                tween.OnKill(() => transform.localScale = start);
            }
        }

        public static void UIColor(MaskableGraphic graphic, ref Tween tween, Color start, Color end, float time, LoopType loopType, Ease ease = Ease.Linear, bool endReturn = false)
        {
            UIColor(graphic, ref tween, start, end, time, ease, endReturn);
            tween.SetLoops(-1, loopType);
        }

        //只播放一次
        public static void UIColor(MaskableGraphic graphic, ref Tween tween, Color start, Color end, float time, Ease ease, bool endReturn)
        {
            // Same pattern as the scale tween: the old tween is killed, the start color is
            // applied, and the color is optionally restored on kill.
            tween?.Kill();
            graphic.color = start;
            tween = graphic.DOColor(end, time).SetEase(ease);
            if (endReturn)
            {
                tween.OnKill(() => graphic.color = start);
            }
        }

        //按offset往复移动,Kill时回到原位
        public static void UIMove(Transform transform, ref Tween tween, Vector3 offset, float time, LoopType loopType, Ease ease)
        {
            tween?.Kill();
            // Origin is read after the old tween is killed, so when that tween also came from
            // UIMove its restore has already put the object back at rest.
            Vector3 origin = transform.localPosition;
            tween = transform.DOLocalMove(origin + offset, time).SetEase(ease).SetLoops(-1, loopType)
                .OnKill(() => transform.localPosition = origin);
        }

        public static void UIRestartScale(Transform transform, ref Tween tween, float start, float end, float time, Ease ease, float delay = 0)
        {
            UIScale(transform, ref tween, start, end, time, LoopType.Restart, ease);
            // Delays the start of the looping scale tween that was just created.
            tween.SetDelay(delay);
        }

        public static void UIRestartColor(MaskableGraphic graphic, ref Tween tween, Color start, Color end, float time, Ease ease, float delay = 0)
        {
            UIColor(graphic, ref tween, start, end, time, LoopType.Restart, ease);
            tween.SetDelay(delay);
        }
        #endregion

        #region 时间与文本
        public static void TimeAdd(ref int h, ref int m, ref int s, float add = 0)
        {
            // Example: 1:59:30 plus 45 gives 7215 seconds, which splits into h 2, m 0, s 15.
            int total = (int)(GetTimeToSecond(h, m, s) + add);
            h = total / 3600;
            m = total % 3600 / 60;
            s = total % 60;
        }

        public static void TimeSet(ref int h, ref int m, ref int s, float time)
        {
            h = 0;
            m = 0;
            s = 0;
            // Clearing first makes the result simply time split into hours, minutes and seconds;
            // fractions are dropped by TimeAdd's int cast, so 61.9 gives 0:01:01.
            TimeAdd(ref h, ref m, ref s, time);
        }

        public static float GetTimeToSecond(int h, int m, int s)
        {
            return h * 3600 + m * 60 + s;
        }

        public static string TimeToString(int h, int m, int s)
        {
            // Each field is padded to two digits; hours above 99 print with more digits.
            return string.Format("{0:D2}:{1:D2}:{2:D2}", h, m, s);
        }

        //用于文件名:年-月-日 时^分^秒
        public static string CurrentTime()
        {
            // ^ replaces the colons a clock normally uses, because Windows file names cannot
            // contain colons.
            return DateTime.Now.ToString("yyyy-MM-dd HH^mm^ss");
        }

        //取begin与end之间的文本
        public static string Substring(string src, string begin, string end)
        {
            // Takes the text after the first begin up to the next end after it; for example,
            // "a[b]c" with "[" and "]" gives "b".
            int start = src.IndexOf(begin) + begin.Length;
            return src.Substring(start, src.IndexOf(end, start) - start);
        }
        #endregion
    }
}
