/*
 * Icon button for one bounty event in a run: Init loads its data, icon and tooltip, Update greys
 * it once finished and disables interaction after a loss, and a click starts the event. The static
 * current field tracks which instance the pointer is over.
 */
using DG.Tweening;
using Tool.Database;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class VacationBountyEventButtonPanel : BasePanel
{
    public ButtonExtension buttonExtension;

    public HoverTipsProperty hoverTipsProperty;
    public BountyEventProcess eventProcess;

    public Image image;
    private DataBountyEvents data;

    public Image highlightFrame;

    /// <summary>
    /// Set on pointer enter and cleared only by the same instance, so a late exit from another
    /// button cannot clear it.
    /// </summary>
    public static VacationBountyEventButtonPanel current;


    protected override void Awake()
    {
        base.Awake();
        buttonExtension.AddPointEnter(PointEnter);
        buttonExtension.AddPointExit(PointExit);
    }


    void PointEnter()
    {
        if (highlightFrame.gameObject.activeSelf)
        {
            // The highlight frame is hidden on the first hover.
            highlightFrame.gameObject.SetActive(false);
        }

        current = this;
    }

    void PointExit()
    {
        if (current == this)
        {
            current = null;
        }
    }

    void OnDisable()
    {
        // A disabled button is treated as exited, so current does not keep pointing at it.
        PointExit();
    }

    public void Init(BountyEventProcess eventProcess)
    {
        this.eventProcess = eventProcess;
        data = DataBountyEventsManager.Instance().GetDataByID(eventProcess.id);
        if (data == null)
        {
            DebugLog.LogError(eventProcess.id);
        }

        // The icon path is the bounty-event icon folder plus the data's ImagePath.
        image.sprite = ResourcesManager.Instance().Load<Sprite>(FilePath.bountyEventIcon + data.ImagePath);
        hoverTipsProperty.SetDes(data.Des);
    }

    void Update()
    {
        if (eventProcess == null)
        {
            return;
        }

        if (WantedManager.Instance().wantedProcess != null)
        {
            if (WantedManager.Instance().wantedProcess.processStatus == WantedProcessStatus.Lose)
            {
                canvasGroup.interactable = false;
            }
            else
            {
                canvasGroup.interactable = true;
            }

            if (eventProcess.finished)
            {
                // Colors are compared before assignment so frames with no change do not reassign
                // them.
                if (image.color != RareColor.grayWithAlpha)
                {
                    image.color = RareColor.grayWithAlpha;
                }
            }
            else
            {
                if (image.color != Color.white)
                {
                    image.color = Color.white;
                }
            }
        }
    }

    protected override void OnClick(string btnName)
    {
        if (!buttonExtension.IsInteractable())
            return;

        if (eventProcess == null)
        {
            DebugLog.LogError("eventProcess == null");
            return;
        }

        if (eventProcess.finished) return;

        // The current bounty event is recorded even when the run is lost, but the event itself is
        // started only otherwise.
        WantedManager.Instance().wantedProcess.currentBountyEvents = eventProcess.id;

        if (WantedManager.Instance().wantedProcess.processStatus != WantedProcessStatus.Lose)
        {
            EventCenter.Instance().EventTrigger(EventName.eventBountyStart, eventProcess.id);
            EncounterEvent.Event(eventProcess.id);
        }

        // Calls the exit handler with no event data to end the hover state after the click.
        buttonExtension.OnPointerExit(null);
    }
}
