/*
 * Draws a dotted line from this ship marker toward a target point and runs a pulse along the dots.
 * Every frame it also writes WantedManager's current days into a label. ShowPath sizes the dot
 * pool, lays out the dots and starts a grow tween; HidePath hides the dots and shrinks the marker
 * back. Update drives the pulse through current and time.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;

public class VacationShipPath : MonoBehaviour
{
    public List<Image>      pathDots = new List<Image>();
    private List<Image>      currentDots = new List<Image>();
    /// <summary>
    /// Index of the next dot to pulse, or -1 while the pulse is stopped.
    /// </summary>
    private int             current = -1;
    public float            minDis = 0.9f;
    private float           time;

    public float offsetLimit = 0.05f;
    private bool normalDir = true;

    public float timeOffset = 0.12f;

    public float startAndEndInterval = 0.1f;

    public TMPro.TextMeshProUGUI days;

    public Transform dotContentBase;
    
    public Transform   shipImageOffset;
    public Image shipImage;

    private Tween scaleTween;

    private void Awake()
    {
        foreach (var dot in pathDots)
        {
            dot.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Both ends are pulled in by startAndEndInterval, and one dot is placed for each whole minDis
    /// of the remaining distance. Example: a distance of 4.6 with minDis 0.9 gives 5 dots, at 1/6
    /// through 5/6 of the way from the ship end, each moved by a random offset of up to
    /// offsetLimit.
    /// </summary>
    public void ShowPath(Vector3 targetPos)
    {
        normalDir = true;
        
        Vector3 nor  = Vector3.Normalize(transform.position - targetPos);
        var     pos1 = targetPos + nor * startAndEndInterval;
        var     pos2 = transform.position - nor * startAndEndInterval;
        var     count =(int)(Vector3.Distance(pos1, pos2) / minDis);

        //生成新的Dot
        if (count > pathDots.Count)
        {
            int laber = count - pathDots.Count;
            for (int i = 0; i < laber; i++)
            {
                var dot = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.vacationShipImageDot);
                dot.transform.SetParent(dotContentBase);
                dot.transform.localScale = Vector3.one;
                pathDots.Add(dot.GetComponent<Image>());
            }
        }

        currentDots.Clear();
        // With no dots the pulse stays off, which keeps Update from indexing an empty list.
        current = count > 0 ? 0 : -1;
        
        for (int i = 0; i < pathDots.Count; i++)
        {
            if (i < count)
            {
                pathDots[i].gameObject.SetActive(true);
                currentDots.Add(pathDots[i]);
                pathDots[i].color = Color.white;
            }
            else
            {
                pathDots[i].gameObject.SetActive(false);
            }
        }

        // Dividing by count + 1 keeps every dot strictly between the two ends.
        var intervalX =  (pos1.x - pos2.x) / (count + 1);
        var intervalY =  (pos1.y - pos2.y) / (count + 1);

        //点位置判断
        for (int i = 0; i < currentDots.Count; i++)
        {
            float offsetX = Utils.UtilsClass.SystemRandom(-offsetLimit, offsetLimit);
            float offsetY = Utils.UtilsClass.SystemRandom(-offsetLimit, offsetLimit);
            currentDots[i].transform.position = new Vector3(pos2.x + intervalX * (i + 1) + offsetX, pos2.y + intervalY * (i + 1) + offsetY, 0);
        }

        shipImageOffset.transform.LookAt(pos1, Vector3.forward);
        
        var dataShip = DataShipManager.Instance().GetDataByID(Singleton<ShipDatasManager>.Instance().currentPlayerShipData.dataID);
        shipImage.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(dataShip.VacationShipImage);
        
        ScaleStart();
    }

    public void HidePath()
    {
        current = -1;
        for (int i = 0; i < currentDots.Count; i++)
        {
            currentDots[i].gameObject.SetActive(false);
        }
        
        currentDots.Clear();
        
        ScaleEnd();
    }

    /// <summary>
    /// Any running scale tween is killed first so that two tweens never drive the scale at once.
    /// The marker then grows from 1 to 1.2 over 0.4 seconds.
    /// </summary>
    private void ScaleStart()
    {
        if (scaleTween != null)
        {
            scaleTween.Kill();
        }

        transform.localScale = Vector3.one;
        scaleTween = transform.DOScale(1.2f,0.4f);
    }

    private void ScaleEnd()
    {
        if (scaleTween != null)
        {
            scaleTween.Kill();
        }
        scaleTween = transform.DOScale(1f,0.4f);
    }

    //清理创建的图片
    private void OnDestroy()
    {
        foreach (var dot in currentDots)
        {
            Destroy(dot.gameObject);
        }
    }

    /// <summary>
    /// Every timeOffset seconds the next dot gets an image effect, and current wraps to 0 after the
    /// last dot. ShowPath sets normalDir true, so the pulse runs from the ship end toward the
    /// target.
    /// </summary>
    private void Update()
    {
        if (current >= 0)
        {
            time += Time.deltaTime;

            if (time > timeOffset)
            {
                Singleton<UIManager>.Instance().ImageEffect(normalDir ? currentDots[current] : currentDots[currentDots.Count - 1 - current],2, 0.5f);
                current++;
                time = 0;
                if (current >= currentDots.Count)
                {
                    current = 0;
                }
            }
        }
        
        //datas
        if (Singleton<WantedManager>.Instance().wantedProcess != null)
        {
            // Text and colour are rewritten each frame whenever a wanted process exists, whether
            // or not a path is showing.
            days.text = Singleton<WantedManager>.Instance().wantedProcess.currentDays.ToString();
        
            if (Singleton<WantedManager>.Instance().wantedProcess.currentDays > 0)
            {
                days.color = RareColor.DaysColor;
            }
            else
            {
                days.color = RareColor.DaysZeroColor;
            }
        }
    }
}
