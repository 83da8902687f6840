/*
 * Shows one cell image per point of a ship's exchange capacity and colors them by how many
 * exchanges remain. Init builds the cells and subscribes Refresh to both the battle and the
 * preview exchange events, and OnDestroy removes those same listeners. Refresh reacts only to
 * events for its own ShipData, adds cells if maxExchange has grown and recolors every cell. Update
 * turns the ImageYoyo component on or off for the available cells each frame while PreviewManager
 * reports exchanging. The Check and OnExchange methods let callers test for and spend one
 * exchange, in either the real or the preview count.
 */
using UnityEngine;
using System.Collections.Generic;
using Lean.Localization;

public class ExchangeCell : BasePanel
{
    private ShipData shipData;
    private ShipController shipController;
    private SelectableExtension selectableExtension;
    private string des;

    /// <summary>
    /// Every created cell, in creation order; cells are added here but never removed, so the count
    /// only grows.
    /// </summary>
    private List<ImageYoyo> cells = new List<ImageYoyo>();
    /// <summary>
    /// Cells currently showing an available exchange, kept in the order EnableCell reached them.
    /// </summary>
    private List<ImageYoyo> enableCells = new List<ImageYoyo>();

    protected override void Awake()
    {
        base.Awake();
        selectableExtension = GetComponent<SelectableExtension>();
        selectableExtension.AddPointEnter(OnPointEnter);
        selectableExtension.AddPointExit(OnPointExit);
    }

    public virtual void Init(ShipData shipData, ShipController shipController)
    {
        this.shipData = shipData;
        this.shipController = shipController;

        for (int i = 0; i < shipData.maxExchange; i++)
        {
            CreateCell();
        }
        if (shipController != null)
        {
            (shipController as PlayerExchangeShipController).exchangeCell = this;
        }
        Singleton<EventCenter>.Instance().AddEventListener<ShipData, int>(EventName.exchangeChangeInBattle, Refresh);
        Singleton<EventCenter>.Instance().AddEventListener<ShipData, int>(EventName.exchangeChangeInBattlePreview, Refresh);

    }

    
    private void OnPointEnter()
    {

        // The tooltip text is read at hover time, so it always shows the current count against the
        // maximum.
        Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System,
            panel =>
            {
                string idTitle = "ShipExchangeCell/Title";
                string title = LeanLocalization.GetTranslationText(idTitle);

                string idDes = "ShipExchangeCell/Des";
                string desFormat = LeanLocalization.GetTranslationText(idDes);
                string des = string.Format(desFormat, shipData.currentExchange, shipData.maxExchange);

                panel.CreateTip(true, title, des, ShowDir.up, null);
                panel.SetPos(transform.position + Vector3.up * 0.18f);
            }, false);
    }
    private void OnPointExit()
    {
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);

    }
    
    

    private void OnDestroy()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, int>(EventName.exchangeChangeInBattle, Refresh);
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, int>(EventName.exchangeChangeInBattlePreview, Refresh);
    }




    private void CreateCell()
    {
        ImageYoyo cell = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.exchangeCell).GetComponent<ImageYoyo>();
        cell.transform.SetParent(transform);
        cell.transform.localScale = Vector3.one;
        cells.Add(cell);
    }
    private void Refresh(ShipData shipData, int current)
    {
        // Each ship's cell strip hears every ship's exchange events, so events for other ShipData
        // instances are dropped.
        if (shipData != this.shipData)
        {
            return;
        }

        if (cells.Count < shipData.maxExchange)
        {
            for (int i = cells.Count; i < shipData.maxExchange; i++)
            {
                CreateCell();
            }
        }

        for (int i = 0; i < cells.Count; i++)
        {
            // The int argument is ignored and the count comes from shipData, so with
            // currentExchange 2 and four cells, cells 0 and 1 are enabled and cells 2 and 3 are
            // disabled.
            if (shipData.currentExchange > i)
            {
                EnableCell(cells[i]);
            }
            else
            {
                DisableCell(cells[i]);
            }
        }
    }



    private void Update()
    {
        if (Singleton<PreviewManager>.Instance().isExchanging)
        {
            if (enableCells.Count > 0)
            {
                for (int i = 0; i < enableCells.Count; i++)
                {
                    // Available cells from previewCurrentExchange onward get their ImageYoyo
                    // switched on. With three available cells and a preview count of 1, cells 1
                    // and 2 are switched on and cell 0 is switched off.
                    if (i >= shipController.previewCurrentExchange)
                    {
                        enableCells[i].enabled = true;
                    }
                    else
                    {
                        enableCells[i].enabled = false;
                    }
                }
            }
        }
        else
        {
            // Outside an exchange preview, every ImageYoyo is switched off.
            foreach (ImageYoyo cell in enableCells)
            {
                cell.enabled = false;
            }
        }
    }




    public bool CheckExchangeable()
    {
        if (shipData.currentExchange > 0)
        {
            return true;
        }
        return false;
    }

    public bool CheckExchangeablePreview()
    {
        if (shipController.previewCurrentExchange > 0)
        {
            return true;
        }
        return false;
    }


    public void OnExchange()
    {
        shipData.SetExchange_Battle(-1);
    }


    public void OnExchangePreview()
    {
        // Passes the controller's preview counter by reference, so SetExchange_BattlePreview can
        // change it without touching currentExchange.
        shipData.SetExchange_BattlePreview(ref shipController.previewCurrentExchange, -1);
    }


    private void EnableCell(ImageYoyo cell)
    {
        // Checking Contains first stops a cell from being listed twice when Refresh runs again.
        if (!enableCells.Contains(cell))
        {
            enableCells.Add(cell);
        }

        // The component is switched off and the color is reset to startColor, so the cell shows a
        // steady start color until Update enables it.
        cell.enabled = false;
        cell.image.color = cell.startColor;
    }

    private void DisableCell(ImageYoyo cell)
    {
        enableCells.Remove(cell);

        cell.enabled = false;
        cell.image.color = cell.endColor;
    }
}
