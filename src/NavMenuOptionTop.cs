/*
 * Options menu showing the user's total, purchased and bonus medal counts, with switches wired to
 * push, background music and sound effect settings. The music and sound switches set the matching
 * GameSetting volume to full or to mute.
 */
using UnityEngine;

public class NavMenuOptionTop : ANavMenu
{
    public UILabel TotalMedal;
    public UILabel PurchaseMedal;
    public UILabel BonusMedal;

    public SwitchUI PushSwith;
    public SwitchUI BGMSwith;
    public SwitchUI SoundSwith;

    protected override void Awake()
    {
        base.Awake();

        // The handlers are attached in Awake, once per instance, so each switch flip reaches its
        // setting once.
        PushSwith.SwitchEvent += OnPushSwith;
        BGMSwith.SwitchEvent += OnBGMSwith;
        SoundSwith.SwitchEvent += OnSoundSwith;
    }


    protected override void OnMenuBeginShow()
    {
        base.OnMenuBeginShow();

        // The #,##0 format adds group separators; for example, 12345 shows as 12,345 in a culture
        // that groups with commas.
        TotalMedal.text = MonoSingleton<UserDataModel>.GetInstance.userItems.GetCurrency().ToString("#,##0");
        PurchaseMedal.text = MonoSingleton<UserDataModel>.GetInstance.userItems.GetChargeCurrency().ToString("#,##0");
        BonusMedal.text = MonoSingleton<UserDataModel>.GetInstance.userItems.GetFreeCurrency().ToString("#,##0"); 
    }

    private void OnPushSwith(bool val)
    {
        
    }
    private void OnBGMSwith(bool val)
    {
        if(val)
        {
            MonoSingleton<GameSetting>.GetInstance.BGMVolume = 1f;
        }
        else
        {
            MonoSingleton<GameSetting>.GetInstance.BGMVolume = 0f;
        }
    }
    private void OnSoundSwith(bool val)
    {
        if (val)
        {
            MonoSingleton<GameSetting>.GetInstance.SEVolume = 1f;
        }
        else
        {
            MonoSingleton<GameSetting>.GetInstance.SEVolume = 0f;
        }
    }

    public void OnGotoStore()
    {
        

    }
}
