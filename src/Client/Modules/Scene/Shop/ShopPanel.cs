/*
 * Runs the shop screen. Init and the refresh button pull fresh unit and treasure offers from
 * stored generators, take matching entries out of the run's draw pools while they are on display,
 * pick a pricing strategy and discounted offers, and fill the fixed unit and treasure cells. A
 * click on a cell goes through BuyThing, which charges through the offer's ShopPrice, hands the
 * item to the inventory, adds to the spend total and raises a buy event. Entries held out of the
 * pools go back in ClearList on each refresh and on close, minus one entry per purchase. A static
 * purchase counter and a static list of free purchase numbers make chosen purchases cost nothing.
 * ShopPrice holds the rate and remaining purchases, and its subclasses supply base prices and
 * price text.
 */
using Coffee.UISoftMask;
using Lean.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Tool.Database;
using Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = System.Random;

/// <summary>
/// 商店面板
/// </summary>
public class ShopPanel : BasePanel
{
    private Action action; // 购物结束后的回调
    /// <summary>
    /// Optional hooks run from Show and Hide; each Init call replaces them, with null when they are
    /// not passed.
    /// </summary>
    private Action onShowAction;
    private Action onHideAction;

    // 购买项
    [NonSerialized]
    public List<ShopItemUnit> itemUnits = new List<ShopItemUnit>();  // 可购舰船单元
    [NonSerialized]
    public List<ShopItemTreasure> itemTreasures = new List<ShopItemTreasure>(); // 可购宝物
    /// <summary>
    /// Unit ids taken out of the run's ship-unit pool, one entry per removed copy, so ClearList can
    /// put each copy back.
    /// </summary>
    private List<int> unitsChache = new List<int>();
    /// <summary>
    /// Treasures removed from the run's treasure pool while on offer; ClearList adds each back.
    /// </summary>
    private List<DataTreasure> treasuresChache = new List<DataTreasure>();

    public Transform unitBase; // 购物项人物存放父物体
    public Transform treasureBase; // 购物项宝物存放父物体

    /// <summary>
    /// Offer generators kept from Init so the refresh button can draw a new set by the same rules.
    /// </summary>
    private Func<List<UnitData>> randomShipUnits;
    private Func<List<DataTreasure>> randomTreasures;
    /// <summary>
    /// Discount counts kept from Refresh so a later refresh uses the same ones.
    /// </summary>
    private int unitDiscountNum;
    private int treasureDiscountNum;

    public List<ShopUnitCell> unitCells = new List<ShopUnitCell>();
    public List<ShopTreasureCell> treasureCells = new List<ShopTreasureCell>();
    public List<ShopBaseCell> itemCells = new List<ShopBaseCell>();
    /// <summary>
    /// Offers chosen at random in Refresh to be priced at discountRate instead of full price.
    /// </summary>
    private List<ShopItemUnit> discountItem = new List<ShopItemUnit>();
    private List<ShopItemTreasure> discountTreasure = new List<ShopItemTreasure>();

    private float discountRate_ = 0.5f;

    /// <summary>
    /// Clamped at zero so a discounted price cannot go negative; there is no upper bound, so a rate
    /// above 1 raises prices.
    /// </summary>
    private float discountRate
    {
        get
        {
            return discountRate_;
        }
        set
        {
            if (value < 0)
            {
                discountRate_ = 0;
            }
            else
            {
                discountRate_ = value;
            }
        }
    }

    public Button refreshButton;

    public TMPro.TextMeshProUGUI spend;
    private int currentSpend; // 本次购物花费，仅用于在商店界面显示。
    // 免费项
    private static int buyNum = 0; // 商店购买总次数
    public static List<int> freeIndex = new List<int>(); // 免费项
    /// <summary>
    /// True when the current purchase number is listed in freeIndex; e.g. with freeIndex {0, 2},
    /// the first and third purchases of this visit are free. The setter discards what is assigned.
    /// </summary>
    public static bool free
    {
        get 
        {
            if (freeIndex.Contains(buyNum))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        set { }
    }
    private int refreshTimes; // 刷新次数

    private ShopPriceType shopPriceType; // 价格类型

    protected override void Awake()
    {
        base.Awake();

        // Registered for the panel's lifetime and removed in OnDestroy.
        Singleton<EventCenter>.Instance().AddEventListener(EventName.changedResolution, Reset);
    }

    private void OnDestroy()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.changedResolution, Reset);
    }

    /// <summary>
    /// 分辨率变化时，重置背景显示组件
    /// </summary>
    private void Reset()
    {
        // Disabling and re-enabling sends the soft-mask component through its enable handling
        // again, which is how the reset happens.
        SoftMaskable softMaskable = GetComponentInChildren<SoftMaskable>();
        if (softMaskable != null)
        {
            softMaskable.enabled = false;
            softMaskable.enabled = true;
        }
    }

    /// <summary>
    /// Keeps InitCells from attaching click callbacks again on every refresh.
    /// </summary>
    private bool inited;

    // 初始化位置点击区域
    private void InitCells()
    {
        if (inited)
        {
            return;
        }

        for (int i = 0; i < unitCells.Count; i++)
        {
            ShopUnitCell itemCell = unitCells[i];
            // The callback reads itemCell.item when clicked, so it buys whatever the cell shows
            // after later refreshes; the background effect plays only when the purchase succeeds.
            itemCell.Init(null, () =>
            {
                
                if (BuyUnit(itemCell.item as ShopItemUnit, itemCell))
                {
                    itemCell.BackgroundEffect();
                }
            });
        }

        for (int i = 0; i < treasureCells.Count; i++)
        {
            ShopTreasureCell treasureCell = treasureCells[i];
            treasureCell.Init(null, () =>
            {
                if (BuyTreasure(treasureCell.item as ShopItemTreasure, treasureCell))
                {
                    treasureCell.BackgroundEffect();
                }
            });
        }

        inited = true;
    }

    private void AddCurrentSpend(int cost)
    {
        currentSpend += cost;
        spend.text = string.Format(LeanLocalization.GetTranslationText("ShopPanel/Spend"), currentSpend);
    }

    /// <summary>
    /// 初始化买船舰单位卡组，买宝物卡组，购买回调，刷新次数
    /// </summary>
    public void Init(Func<List<UnitData>> randomShipUnits, Func<List<DataTreasure>> randomTreasures,Action callback, int unitDiscountNum = 0, int treasureDiscountNum = 0, float discountRate = 0.5f, Action onShowAction = null, Action onHideAction = null, ShopPriceType shopPriceType = ShopPriceType.Normal,string leftBanner = null,string rightBanner = null)
    {
       
        this.randomShipUnits = randomShipUnits;
        this.randomTreasures = randomTreasures;
        action = callback;
        this.onShowAction = onShowAction;
        this.onHideAction = onHideAction;

        // 最小刷新次数
        this.refreshTimes = Define.defineValue.refreshShopTimes;

        ShopPanel.free = false;
        // freeIndex and buyNum are static, so they are reset here to stop one visit's free
        // purchases carrying into the next.
        freeIndex.Clear();

        this.shopPriceType = shopPriceType;

        buyNum = 0;
        currentSpend = 0;
        spend.text = string.Format(LeanLocalization.GetTranslationText("ShopPanel/Spend"), currentSpend);

        // enterShop fires before the first offers are built and enteredShop after, so listeners
        // can act on either side of the first Refresh.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.enterShop);
        
        // The same delegates drawn from here are invoked again on every refresh.
        Refresh(randomShipUnits.Invoke(), randomTreasures.Invoke(), unitDiscountNum, treasureDiscountNum, discountRate, leftBanner, rightBanner);
        
        Singleton<EventCenter>.Instance().EventTrigger(EventName.enteredShop);

        // 播放进入商店音乐
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Shop/Shop_Short");

        // 刷新刷新次数的显示状态
        ActiveRefreshButton();
    }

    public override void Show()
    {
        base.Show();

        onShowAction?.Invoke();
        
        // Prices are redrawn whenever coins are gained or spent while the shop is shown; Hide
        // removes the same two listeners.
        Singleton<EventCenter>.Instance().AddEventListener<int>(EventName.addCoin, RefreshPrice);
        Singleton<EventCenter>.Instance().AddEventListener<int>(EventName.costCoin, RefreshPrice);
        // 除了这个页面 - 和 ItemTips
        Singleton<UIManager>.Instance().HideAllPanel(this, this);

        InventoryPanel inventoryPanel = Singleton<UIManager>.Instance().GetPanel<InventoryPanel>(FilePath.inventoryPanel);
        // While the inventory is open, its bounty panel is marked as blocked by this shop.
        if (inventoryPanel.gameObject.activeInHierarchy)
        {
            inventoryPanel.bountyEventPanel.SignBlock(this);
        }
    }

    public void Close()
    {
        // 清空列表
        ClearList();

        // Held pool entries are returned before hiding, so the end callback runs with the pools
        // already restored.
        Hide();

        action?.Invoke();
    }

    public  override void Hide()
    {
        base.Hide();

        onHideAction?.Invoke();
        
        Singleton<EventCenter>.Instance().RemoveEventListener<int>(EventName.addCoin, RefreshPrice);
        Singleton<EventCenter>.Instance().RemoveEventListener<int>(EventName.costCoin, RefreshPrice);

        // 隐藏ItemTipsPanel
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        Singleton<UIManager>.Instance().ShowAllPanel(this);
    }

    public void AddRefreshTimes(int add)
    {
        // add may be negative; ActiveRefreshButton hides the button when the count reaches zero or
        // below.
        refreshTimes += add;
        this.ActiveRefreshButton();
    }

    public void ActiveRefreshButton()
    {
        if (refreshTimes > 0)
        {
            refreshButton.gameObject.SetActive(true);
        }
        else
        {
            refreshButton.gameObject.SetActive(false);
        }
    }

    // 缓存单元
    private void ChacheUnit(List<UnitData> dataShipUnits)
    {
        // Collects distinct pool entries whose ID matches an offered unit; an entry is added once
        // even when several offers share its ID.
        List<DataShipUnit> calCount = new List<DataShipUnit>();
        foreach (UnitData item in dataShipUnits) // 用于缓存单元信息，防止刷新后重新生成单元信息导致id不同
        {
            foreach (DataShipUnit dataShipUnit in Singleton<WantedManager>.Instance().wantedProcess.shipUnitPool) // 统计轮回中已用次数最多的单元id
            {
                if (dataShipUnit.ID == item.id && !calCount.Contains(dataShipUnit))
                {
                    calCount.Add(dataShipUnit);
                }
            }
        }
        foreach (DataShipUnit item in calCount)
        {
             // The ID is cached as many times as the returned count, so ClearList adds that many
             // back; e.g. a count of 3 puts the ID in unitsChache three times.
             int count = Singleton<WantedManager>.Instance().wantedProcess.RemoveAllShipUnitPool(item); // 从可抽取缓存池中删除
            // 缓存
            for (int i = 0; i < count; i++)
            {
                unitsChache.Add(item.ID);
            }
        }
        itemUnits.Clear();
        foreach (UnitData item in dataShipUnits)
        {
            itemUnits.Add(new ShopItemUnit(item, ItemType.ShipUnit));
        }
    }

    // 缓存宝物
    private void ChacheTreasure(List<DataTreasure> dataTreasures)
    {
        // Matches treasures by ID; unlike units, each distinct match is removed from the pool and
        // cached once.
        List<DataTreasure> calCount = new List<DataTreasure>();
        foreach (DataTreasure item in dataTreasures) // 用于缓存宝物信息，防止刷新后重新生成宝物信息导致id不同
        {
            foreach (DataTreasure dataTreasure in Singleton<WantedManager>.Instance().wantedProcess.treasurePool) // 统计轮回中已用次数最多的单元id
            {
                if (dataTreasure.ID == item.ID && !calCount.Contains(dataTreasure))
                {
                    calCount.Add(dataTreasure);
                }
            }
        }
        foreach (DataTreasure item in calCount)
        {
            Singleton<WantedManager>.Instance().wantedProcess.RemoveTreasurePool(item); // 从可抽取缓存池中删除
            // 缓存
            treasuresChache.Add(item);
        }
        foreach (DataTreasure item in dataTreasures)
        {
            itemTreasures.Add(new ShopItemTreasure(item, ItemType.Treasure));
        }
    }

    /// <summary>
    /// Each purchase already dropped one matching entry from the holding lists, so that entry is
    /// not put back here.
    /// </summary>
    private void ClearList()
    {
        // 缓存unit返还
        foreach (int item in unitsChache)
        {
            Singleton<WantedManager>.Instance().wantedProcess.AddShipUnitPool(item);
        }
        // 缓存treasure返还
        foreach (DataTreasure item in treasuresChache)
        {
            Singleton<WantedManager>.Instance().wantedProcess.AddTreasurePool(item);
        }
        unitsChache.Clear();
        treasuresChache.Clear();
        itemUnits.Clear();
        itemTreasures.Clear();
    }

    /// <summary>
    /// 刷新购物项
    /// </summary>
    public void Refresh(List<UnitData> dataShipUnits, List<DataTreasure> dataTreasures, int unitDiscountNum = 0, int treasureDiscountNum = 0, float discountRate = 0.5f, string leftTextMap = null,string rightTextMap = null)
    {
        
        // Order matters: the previous offers' pool entries are returned before new ones are held,
        // and cells are refilled before discounts are chosen from the new offer lists.
        this.unitDiscountNum = unitDiscountNum;
        this.treasureDiscountNum = treasureDiscountNum;
        // Goes through the clamping setter, so a negative rate becomes 0.
        this.discountRate = discountRate;
        ClearList();
        ChacheUnit(dataShipUnits);
        ChacheTreasure(dataTreasures);

        foreach (ShopUnitCell itemCell1 in unitCells)
        {
            itemCell1.Clear();
        }

        foreach (ShopTreasureCell item in treasureCells)
        {
            item.Clear();
        }

        // itemCells holds only filled cells, units first and then treasures, and drives controller
        // navigation and price text updates.
        itemCells.Clear();
        InitCells();
        CreateItems();
        CreateTreasures();

        discountItem.Clear();
        // With a count of 0 the list stays empty and every unit is full price; otherwise
        // RandomValues picks that many offers.
        if (unitDiscountNum > 0)
        {
            discountItem = UtilsClass.RandomValues(itemUnits, unitDiscountNum);
        }

        discountTreasure.Clear();
        if (treasureDiscountNum > 0)
        {
            discountTreasure = UtilsClass.RandomValues(itemTreasures, treasureDiscountNum);
        }

        // Any talentSteal value other than -1 overrides shopPriceType with ShopPrice_Steal.
        if (Define.defineValue.talentSteal == -1)
        {
            switch (shopPriceType)
            {
                case ShopPriceType.Hp: // 血量
                    SetPrice<ShopPrice_HP>();
                    break;
                case ShopPriceType.Refit: // 维修
                    SetPrice<ShopPrice_Refit>();
                    break;
                case ShopPriceType.Normal:
                default: // 正常
                    SetPrice<ShopPrice_Normal>();
                    break;
            }
        }
        else
        {
            SetPrice<ShopPrice_Steal>();
        }
        
        Singleton<EventCenter>.Instance().EventTrigger(EventName.refreshedShop);

        // Price texts are written after refreshedShop listeners have run, so they show any changes
        // those listeners made.
        RefreshPrice();
        
        RefreshLeftAndRight(leftTextMap, rightTextMap);
    }

    /// <summary>
    /// Gives each offer a new price object of type T at rate 1, or at discountRate if it was picked
    /// for discount; treasures then take their purchase count from shopTreasureByTimes, replacing
    /// the 1 set by Init.
    /// </summary>
    private void SetPrice<T>() where T : ShopPrice, new()
    {
        foreach (ShopItemUnit item1 in itemUnits)
        {
            item1.price = new T(); 
            if (!discountItem.Contains(item1))
            {
                item1.price.Init(item1, 1); // 没有折扣
            }
            else
            {
                item1.price.Init(item1, discountRate);
            }
        }
        foreach (ShopItemTreasure item1 in itemTreasures)
        {
            item1.price = new T(); 
            if (!discountTreasure.Contains(item1))
            {
                item1.price.Init(item1, 1);
            }
            else
            {
                item1.price.Init(item1, discountRate);
            }
            item1.price.times = Define.defineValue.shopTreasureByTimes;
        }
    }

    // 选中下一个
    private async void SelectNext(CancellationToken token, ShopBaseCell itemCell)
    {
        // Moves controller focus off a sold-out cell to the next one in itemCells, wrapping to the
        // first when it was last, and drops the sold cell from navigation; e.g. with three cells
        // and the sold one at index 2, focus goes to index 0 after 100 ms unless the token is
        // cancelled.
        if (itemCells.Count == 0)
        {
            return;
        }

        ButtonExtension target = null;

        int currentItemIndex = itemCells.IndexOf(itemCell);

        if (currentItemIndex + 1 < itemCells.Count)
        {
            target = itemCells[currentItemIndex + 1].buttonExtension;
            itemCells.Remove(itemCell);
        }
        else if (itemCells.Count > 0)
        {
            target = itemCells[0].buttonExtension;
            itemCells.Remove(itemCell);
        }

        await Task.Delay(100);
        if (!token.IsCancellationRequested && target != null)
        {
            Singleton<UIControllerManager>.Instance().ReselectSelectable(target);
        }
    }


    /// <summary>
    /// 创建可购舰船单位项
    /// </summary>
    public void CreateItems()
    {
        // Cells beyond the number of offers are refreshed with null and left out of itemCells.
        for (int i = 0; i < unitCells.Count; i++)
        {
            if (itemUnits.Count > i)
            {
                unitCells[i].Refresh(itemUnits[i]);
                itemCells.Add(unitCells[i]); // 这里是为了控制面板导航
            }
            else
            {
                unitCells[i].Refresh(null);
            }
        }
    }

    /// <summary>
    /// 创建可购宝物项
    /// </summary>
    public void CreateTreasures()
    {
        for (int i = 0; i < treasureCells.Count; i++)
        {
            if (itemTreasures.Count > i)
            {
                treasureCells[i].Refresh(itemTreasures[i]);
                itemCells.Add(treasureCells[i]); // 这里是为了控制面板导航
            }
            else
            {
                treasureCells[i].Refresh(null);
            }
        }
    }

    /// <summary>
    /// The price is read before CostPrice while buyNum still points at this purchase, so a free
    /// purchase records a spend of 0. On success times drops by one before addAction runs, so the
    /// add callbacks can see whether copies remain.
    /// </summary>
    private bool BuyThing(ShopPrice shopPrice, Item item, ShopBaseCell cell, Action addAction)
    {
        // 获取当次购物售价
        int price = shopPrice.GetPrice();
        // 判断是否是免费项
        if (shopPrice.CostPrice())
        {
            shopPrice.times -= 1;
            // 单元添加至背包
            addAction.Invoke();
            
            // A used free purchase number is taken out of freeIndex.
            if (free)
            {
                freeIndex.Remove(buyNum);
            }
                
            // 购物次数递增（需要在CostPrice方法之后调用。
            buyNum++;

            AddCurrentSpend(price);

            // 传递消费事件
            Singleton<EventCenter>.Instance().EventTrigger(EventName.buy, item, shopPrice, price);

            
            // Redrawn because the next purchase number may be free and the coin total has changed.
            RefreshPrice();
            
            // 售罄效果
            if (shopPrice.times <= 0)
            {
                // 隐藏ItemTipsPanel
                Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
                // The cell is shown sold out, and focus moves on, only once no purchases remain.
                cell.SoldOut(shopPrice);
                SelectNext(new CancellationTokenSource().Token, cell);
            }
            return true; 
        }
        // 钱不够
        return false;
    }

    /// <summary>
    /// 购买舰船单位
    /// </summary>
    /// <param name="item">购买项</param>
    /// <returns></returns>
    private bool BuyUnit(ShopItemUnit item, ShopBaseCell cell)
    {
        // While copies remain, a clone of the unit data goes to the inventory; the last copy hands
        // over the shop item itself. Either way the offer leaves itemUnits and one held ID is
        // dropped, so that copy is not returned to the pool on close.
        return BuyThing(item.price, item, cell, (() =>
        {
            if (item.price.times > 0)
            {
                Singleton<ItemManager>.Instance().AddItem(UtilsClass.Clone(item.unitData));
            }
            else
            {
                Singleton<ItemManager>.Instance().AddItem(item);
            }
            itemUnits.Remove(item);
            unitsChache.Remove(item.unitData.id);
        }));
    }
    
    /// <summary>
    /// 购买宝物
    /// </summary>
    /// <param name="item">购买项</param>
    /// <returns>是否购买成功</returns>
    private bool BuyTreasure(ShopItemTreasure item, ShopBaseCell cell)
    {

        // With copies left (treasures start at shopTreasureByTimes) the DataTreasure is added,
        // while the last copy adds the shop item; e.g. with a count of 2, the first purchase
        // leaves 1 and adds the DataTreasure.
        return BuyThing(item.price, item, cell, (() =>
        {
            if (item.price.times > 0)
            {
                Singleton<ItemManager>.Instance().AddTreasure(item.dataTreasure);
            }
            else
            {
                Singleton<ItemManager>.Instance().AddTreasure(item);
            }
            itemTreasures.Remove(item);
            treasuresChache.Remove(item.dataTreasure);
        }));
    }

    /// <summary>
    /// Hands over every shown unit without charging or advancing buyNum; buy events with price 0
    /// are raised only after every cell has been processed.
    /// </summary>
    public void GetAllUnit()
    {
        List<ShopItemUnit> removes = new List<ShopItemUnit>();
        foreach (ShopUnitCell unitCell in unitCells)
        {
            if (unitCell.item != null)
            {
                Singleton<ItemManager>.Instance().AddItem((unitCell.item as ShopItemUnit).unitData);
                itemUnits.Remove(unitCell.item as ShopItemUnit);
                unitsChache.Remove((unitCell.item as ShopItemUnit).unitData.id);
                removes.Add(unitCell.item as ShopItemUnit);
                // 背景效果
                unitCell.BackgroundEffect();
                // 隐藏ItemTipsPanel
                Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
                unitCell.SoldOut((unitCell.item as ShopItemUnit).price);
            }
        }

        foreach (var item in removes)
        {
            // 传递消费事件
            Singleton<EventCenter>.Instance().EventTrigger(EventName.buy, item, item.price, 0);
        }
        
        RefreshPrice();
    }

    /// <summary>
    /// The int parameter exists only so this can serve as a coin-event listener and is ignored.
    /// </summary>
    public void RefreshPrice(int fake = 0)
    {
        foreach (var item in itemCells)
        {
            if (item.item is ShopItemTreasure)
            {
                (item.item as ShopItemTreasure).price.SetPriceText(item.price);
            }

            if (item.item is ShopItemUnit)
            {
                (item.item as ShopItemUnit).price.SetPriceText(item.price);
            }
        }
    }

    /// <summary>
    /// discountAdd is a percentage: 10 lowers each rate by 0.10, e.g. from 0.5 to 0.4, and the text
    /// is updated at once.
    /// </summary>
    public void RefreshDiscount(float discountAdd)
    {
        foreach (var item in itemCells)
        {
            if (item.item is ShopItemTreasure)
            {
                (item.item as ShopItemTreasure).price.AddDiscount(discountAdd, item.price);
            }

            if (item.item is ShopItemUnit)
            {
                (item.item as ShopItemUnit).price.AddDiscount(discountAdd, item.price);
            }
        }
    }

    /// <summary>
    /// 退出商店
    /// </summary>
    private void ExitTheShop()
    {
        // leaveShop fires before Close returns pool entries and runs the end callback; leavedShop
        // fires after.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.leaveShop);
        Close();
        Singleton<EventCenter>.Instance().EventTrigger(EventName.leavedShop);
    }
    
    protected override void OnClick(string btnName)
    {
        if (btnName == "CloseButton")
        {
            // With talentSteal above 0, leaving while any cell's button is still interactable
            // opens a confirm panel and passes it ExitTheShop instead of leaving directly.
            if (Define.defineValue.talentSteal > 0)
            {
                foreach (var itemCell in itemCells)
                {
                    if (itemCell.buttonExtension.interactable)
                    {
                        Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>
                        (FilePath.checkConfirmPanel, UI_Layer.Overlay, (panel) =>
                        {
                            panel.Init(LeanLocalization.GetTranslationText("ShopPanel/StealNotice"), ExitTheShop, true);
                        }, false);
                        return;
                    }
                }
                ExitTheShop();
            }
            else
            {
                ExitTheShop();
            }

            return;
        }

        if (btnName == "RefreshButton")
        {
            // Toggling the GameObject runs its disable and enable handlers before new offers are
            // drawn with the stored discount settings and banner keys, so the banners stay the
            // same across refreshes.
            refreshTimes--;
            ActiveRefreshButton();
            this.gameObject.SetActive(false);
            this.gameObject.SetActive(true);
            Refresh(randomShipUnits.Invoke(), randomTreasures.Invoke(), unitDiscountNum, treasureDiscountNum, discountRate, leftString, rightString);
        }
    }

    /// <summary>
    /// Replaces the free purchase numbers, where 0 is the first purchase of this visit; calling
    /// with no arguments empties the list, and a null array leaves it unchanged.
    /// </summary>
    public void SetFree(params int[] index)
    {
        if (index != null)
        {
            freeIndex = index.ToList();
        }

        RefreshPrice();
    }
    
    public TMPro.TextMeshProUGUI textLeft;
    public TMPro.TextMeshProUGUI textRight;

    private string leftString;
    private string rightString;
    
    public void RefreshLeftAndRight(string leftString, string rightString)
    {
        // 使用默认文本
        if (leftString == null || rightString == null)
        {
            // If either key is missing, both are replaced, using one number from SystemRandom(1,
            // 6) in both keys so the two banners form a pair.
            int result = Utils.UtilsClass.SystemRandom(1, 6);
            leftString = "ShopPanel/Banner/CommonLeft_" + result;
            rightString = "ShopPanel/Banner/CommonRight_" + result;
        }
        
        textLeft.text = LeanLocalization.GetTranslationText(leftString);
        textRight.text = LeanLocalization.GetTranslationText(rightString);

        // Kept so the refresh button can reuse the same banners.
        this.leftString = leftString;
        this.rightString = rightString;
    }

    public override void ClearData()
    {
        // Unlike ClearList, drops the held entries without returning them to the pools.
        base.ClearData();
        unitsChache.Clear();
        treasuresChache.Clear();
    }


    public WantedProcess curProcess;
}

/// <summary>
/// 价格类
/// </summary>
public class ShopPrice
{
    /// <summary>
    /// Set by the subclass hooks InitUnitBasePrice and InitTreasureBasePrice; the base class leaves
    /// it at 0.
    /// </summary>
    protected int basePrice;
    protected Item item;

    /// <summary>
    /// Init sets this to 1; BuyThing lowers it on each purchase, and the cell sells out at 0 or
    /// below.
    /// </summary>
    public int times; // 购买次数

    /// <summary>
    /// Per-offer free flag, checked alongside the shop-wide free purchase number.
    /// </summary>
    public bool free = false;
    
    protected float discountRate_ = 1;

    /// <summary>
    /// Clamped at zero like the panel's rate.
    /// </summary>
    protected float discountRate
    {
        get 
        {
            return discountRate_;
        }
        set
        {
            if (value < 0)
            {
                discountRate_ = 0;
            }
            else
            {
                discountRate_ = value;
            }
        }
    }

    /// <summary>
    /// Resets times to 1 and takes the global shopDiscount percentage off the given rate through
    /// the clamping setter; e.g. rate 0.5 with shopDiscount 10 gives 0.4, and a result below 0
    /// becomes 0.
    /// </summary>
    public void Init(Item item, float discountRate = 1)
    {
        this.item = item;
        this.discountRate = discountRate;
        times = 1;
        this.discountRate -= (Define.defineValue.shopDiscount / 100f);
        if (item is ShopItemUnit)
        {
            InitUnitBasePrice((item as ShopItemUnit).unitData);
        }
        if (item is ShopItemTreasure)
        {
            InitTreasureBasePrice((item as ShopItemTreasure).dataTreasure);
        }
    }

    public void AddDiscount(float offset, TMPro.TextMeshProUGUI text)
    {
        // offset is a percentage, and the clamp keeps the rate at 0 or above.
        discountRate -= offset / 100f;
        SetPriceText(text);
    }

    // 写给子类的方法
    protected virtual void InitUnitBasePrice(UnitData unitData)
    {
    }

    protected virtual void InitTreasureBasePrice(DataTreasure dataTreasure)
    {
    }

    public virtual void SetPriceText(TMPro.TextMeshProUGUI text)
    {
        
    }

    /// <summary>
    /// Returns 0 when free; otherwise the advance-adjusted price times the rate, truncated toward
    /// zero; e.g. base 25 with the higher-price advance gives 30, and a rate of 0.4 gives 12.
    /// </summary>
    public virtual int GetPrice()
    {
        if (ShopPanel.free || free)
        {
            return 0;
        }
        return (int)(GetAdvancePrice() * discountRate);
    }

    protected virtual int GetAdvancePrice()
    {
        if (Singleton<WantedManager>.Instance().wantedProcess.processAdvance.advance_shopPriceHigher)
        {
            return (int)(basePrice * 1.2f);
        }
        return basePrice;
    }

    protected virtual bool CheckPrice()
    {
        // 结算当前星星币是否足够
        if (Singleton<WantedManager>.Instance().wantedProcess.starCoin >= GetPrice())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 结算星星币
    /// </summary>
    /// <returns></returns>
    public virtual bool CostPrice()
    {
        // Free purchases succeed without touching coins; otherwise success depends on CostCoin
        // accepting the current price.
        if (ShopPanel.free || free)
        {
            return true;
        }

        // 消费星币
        if (Singleton<WantedManager>.Instance().wantedProcess.CostCoin(GetPrice()))
        {

            return true;
        }
        
        return false;
    }

    /// <summary>
    /// Shared price-text colours, given as 0–255 channel values.
    /// </summary>
    public static Color normalColor = UtilsClass.GetColor255(229f, 249f, 255f, 255f);
    public static Color goodColor = UtilsClass.GetColor255(102f, 255f, 102f, 255f);
    public static Color badColor = UtilsClass.GetColor255(255f, 102f, 102f, 255f);
    public static Color overPriceColor = UtilsClass.GetColor255(255f, 102f, 159f, 255f);
    public static Color soldAndLackColor = UtilsClass.GetColor255(130f, 143f, 153f, 255f);
    
}
