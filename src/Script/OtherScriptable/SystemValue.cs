public partial class SystemValue
{
    //BGM
    public int mainAudioNum = 50, musicNum = 50, soundNum = 50;
    public int closeSomeVFX = -1;
    public int languageIndex = -1;
    public bool quickSelectSort = true, selectPowerShowShipTips = true, showKeyWord = true, showUnitColorMark = true, 
        doubleCheck = true, upgradepreviewenable = true;
    public int targetFrameRate = 120;
    /// <summary>
    /// If passed to QualitySettings.vSyncCount, 0 turns vertical sync off, which Unity needs before
    /// Application.targetFrameRate takes effect.
    /// </summary>
    public int vSyncCount = 0;
    public bool quickSelectSortShow = false;
    public bool notBattleRelateHide = false;
    /// <summary>
    /// useCatPower and useCatPawPower have no initializer, so they start false.
    /// </summary>
    public bool yellOn = true, useCatPower, useCatPawPower, pilotMonoOn = true;
    public bool keyboardShowOn = false;
    public bool clickedSelectPilot = false;
}
