/*
 * Places one button over each given ship unit so the player can pick one. Hovering a button starts
 * a preview for that unit, and clicking ends the preview and passes the unit to the caller's
 * action. Buttons beyond the unit count are hidden, and Hide hides all buttons together with the
 * block panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ShipDirPanel : BasePanel
{
    public List<ButtonExtension> buttons;

    UnityAction<ShipUnitController> preview;
    public void Init(List<ShipUnitController> shipUnitControllers, UnityAction<ShipUnitController> action = null, UnityAction<ShipUnitController> preview = null)
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            if (i < shipUnitControllers.Count)
            {
                buttons[i].gameObject.SetActive(true);
            }
            else
            {
                buttons[i].gameObject.SetActive(false);

                continue;
            }

            // Copied per iteration so each closure keeps its own unit.
            var tempTarget = shipUnitControllers[i];
            UnityAction clickAction = () =>
            {
                PreviewManager.Instance().EndPreview();
                action?.Invoke(tempTarget);

            };

            // Only one preview callback is stored, and every button shares it.
            this.preview = preview;


            // Handlers are cleared first so reusing the panel does not stack callbacks from
            // earlier Init calls.
            buttons[i].ClearOnClick();
            buttons[i].ClearPointEnter();
            buttons[i].ClearPointExit();

            buttons[i].AddOnClick(clickAction);

            buttons[i].AddPointEnter(() =>
                {
                    PreviewStart(tempTarget);
                });
            buttons[i].AddPointExit(() =>
                {
                    PreviewEnd();
                });

            if (shipUnitControllers[i] == null)
            {
                Debug.Log(111);
            }
            // Moves the button to the unit's x and y, with z set to 0.
            buttons[i].transform.position = new Vector3(shipUnitControllers[i].transform.position.x, shipUnitControllers[i].transform.position.y, 0);
        }

    }

    void PreviewStart(ShipUnitController tempTarget)
    {
        // Nothing happens when the preview manager refuses to start a preview.
        if (!PreviewManager.Instance().CheckPreview())
        {
            return;
        }
        PreviewManager.Instance().StartPreview(() =>
        {
            if (preview != null)
            {
                preview(tempTarget);
            }

        }, tempTarget);

    }

    void PreviewEnd()
    {
        PreviewManager.Instance().EndPreview();
    }

    protected override void OnClick(string btnName)
    {
        if (btnName == "CancelButton")
        {
            Hide();
        }
    }
    public override void Hide()
    {
        base.Hide();
        buttons.ForEach(p => p.gameObject.SetActive(false));
        Singleton<UIManager>.Instance().HidePanel(FilePath.blockPanel);
    }
}
