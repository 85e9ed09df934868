/*
 * Drives the game's screens: the start menu, the replay menu, the in-game panel, the stat-upgrade
 * panel and five gun-tier panels, each animated in and out through PanelController's PlayForward
 * and PlayReverse. A private bool per panel records whether it is open, so each Set... method
 * plays an animation only when the state really changes, and repeated calls do nothing. Upgrade
 * buttons call UpgradeMainPlayer or UpgradeMainPlayerGun, which change GameManager's player stats
 * and then refresh or close panels. Other classes reach this object through the static instance.
 * Two tutorial overlays are shown at most twice in total, counted in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiControl : MonoBehaviour
{
    /// <summary>
    /// Faded in when the start or replay menu closes, and faded out by CloseAllInGameUI.
    /// </summary>
    public PanelController inGamePanel;
    public PanelController upGradePanel;

    /// <summary>
    /// Gun-tier panels opened by SetUpGuns2Panel to SetUpGuns6Panel. Opening one closes the
    /// stat-upgrade panel, and while any of them is open SetUpGradePanel(true) does nothing.
    /// </summary>
    public PanelController gunsT2;
    public PanelController gunsT3;
    public PanelController gunsT4;
    public PanelController gunsT5;
    public PanelController gunsT6;

    public PanelController menuOnStart;
    public PanelController menuReplayTop;
    public PanelController menuReplayBottom;

    public GameObject tutorialPanel;
    public GameObject tutorialPanelJoystics;
    public InputField nameInputField;

    public Text playerNameTxt;
    public Text playerLevelTxt;
    public Image playerLevelProgressBar;

    public Image upMoveSpeedProgres;
    public Image upBulletSpeedProgres;
    public Image upDamageProgres;
    public Image upFireTimeProgres;
    public Image upMaxHealthProgres;
    public Image upHealthGainProgres;
    public Text usableUpgradeTxt;

    public GameObject incentivizedVideoButton;
    public GameObject noAdsButton;
    public GameObject restoreBtn;
    public GameObject shareBtn;

    /// <summary>
    /// Assigned in Awake and read by InappController to hide buttons after a purchase, so it is
    /// null until this component has awoken.
    /// </summary>
    public static GuiControl instance;

    /// <summary>
    /// Limits each tutorial overlay to one showing per component lifetime, on top of the
    /// PlayerPrefs counters that limit showings across runs.
    /// </summary>
    private bool isTutorialJoystic = false;
    /// <summary>
    /// Starts true because the start menu is taken to be visible when the scene loads, so the first
    /// SetUpMenuOnStart(true) does not replay its opening animation.
    /// </summary>
    private bool menuOnStartIsOpen = true;
    private bool menuOnRePlayIsOpen;
    private bool upGradePasnelisOpen;
    private bool isTutorial;

    /// <summary>
    /// Open flags for the gun-tier panels; they gate both the animation calls and SetUpGradePanel.
    /// </summary>
    private bool guns6isOpen;
    private bool guns5isOpen;
    private bool guns4isOpen;
    private bool guns3isOpen;
    private bool guns2isOpen;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // The restore button is hidden at start whatever the ad state is; when no-ads is already
        // owned, the buy button is hidden as well.
        restoreBtn.SetActive(false);
        if (Items.IsNoAds)
        {
            noAdsButton.SetActive(false);
            restoreBtn.SetActive(false);
        }
        isTutorial = false;
    }

    /// <summary>
    /// Spends an upgrade point on stat upgredeType (0 move speed, 1 bullet speed, 2 fire time, 3
    /// damage, 4 health gain, 5 max health). Each stat is capped at 10 steps, and the number of
    /// points left is level minus usedUpGradeCount, read after Upgrade has run.
    /// </summary>
    public void UpgradeMainPlayer(int upgredeType)
    {
        // No points are left, so the panel closes and no upgrade is made.
        if (GameManager.instance.myPlayer.myStats.usedUpGradeCount >= GameManager.instance.myPlayer.myStats.level)
        {
            SetUpGradePanel(false);
            return;
        }

        bool hasUpgraded = false;
        switch (upgredeType)
        {
            case 0:
                // Each case checks its own counter against the 10-step cap, the same scale
                // SetUpgradeProgresBars divides by.
                if (GameManager.instance.myPlayer.myStats.upMoveSpeedCount < 10)
                {
                    GameManager.instance.myPlayer.myStats.Upgrade(upgredeType);
                    hasUpgraded = true;
                }
                break;
            case 1:
                if (GameManager.instance.myPlayer.myStats.upBulletSpeedCount < 10)
                {
                    GameManager.instance.myPlayer.myStats.Upgrade(upgredeType);
                    hasUpgraded = true;
                }
                break;
            case 2:
                if (GameManager.instance.myPlayer.myStats.upFireTimeCount < 10)
                {
                    GameManager.instance.myPlayer.myStats.Upgrade(upgredeType);
                    hasUpgraded = true;
                }
                break;
            case 3:
                if (GameManager.instance.myPlayer.myStats.upDamageCount < 10)
                {
                    GameManager.instance.myPlayer.myStats.Upgrade(upgredeType);
                    hasUpgraded = true;
                }
                break;
            case 4:
                if (GameManager.instance.myPlayer.myStats.upHealthGainCount < 10)
                {
                    GameManager.instance.myPlayer.myStats.Upgrade(upgredeType);
                    hasUpgraded = true;
                }
                break;
            case 5:
                if (GameManager.instance.myPlayer.myStats.upMaxHealthCount < 10)
                {
                    GameManager.instance.myPlayer.myStats.Upgrade(upgredeType);
                    hasUpgraded = true;
                }
                hasUpgraded = true;
                break;
        }

        // The stat was already at its cap or the type is unknown, so the text, the bars and the
        // panel are left as they are.
        if (!hasUpgraded)
        {
            return;
        }

        // Shows the remaining points, for example "X 2" at level 5 with 3 points used.
        usableUpgradeTxt.text = "X " + (GameManager.instance.myPlayer.myStats.level - GameManager.instance.myPlayer.myStats.usedUpGradeCount);
        SetUpgradeProgresBars();
        // Closes once no points remain, or once 60 upgrades are used, which is six stats times the
        // 10-step cap.
        if ((GameManager.instance.myPlayer.myStats.level - GameManager.instance.myPlayer.myStats.usedUpGradeCount <= 0) || (GameManager.instance.myPlayer.myStats.usedUpGradeCount >= 60))
        {
            SetUpGradePanel(false);
        }
    }

    /// <summary>
    /// Maps each stat's upgrade count from 0 to 10 onto a fillAmount from 0 to 1; for example, 3
    /// upgrades gives 0.3.
    /// </summary>
    public void SetUpgradeProgresBars()
    {
        upMoveSpeedProgres.fillAmount = GameManager.instance.myPlayer.myStats.upMoveSpeedCount / 10.0f;
        upBulletSpeedProgres.fillAmount = GameManager.instance.myPlayer.myStats.upBulletSpeedCount / 10.0f;
        upFireTimeProgres.fillAmount = GameManager.instance.myPlayer.myStats.upFireTimeCount / 10.0f;
        upDamageProgres.fillAmount = GameManager.instance.myPlayer.myStats.upDamageCount / 10.0f;
        upMaxHealthProgres.fillAmount = GameManager.instance.myPlayer.myStats.upMaxHealthCount / 10.0f;
        upHealthGainProgres.fillAmount = GameManager.instance.myPlayer.myStats.upHealthGainCount / 10.0f;
    }

    /// <summary>
    /// gunNumber is cast straight to GunTypes, so the button values must match the enum values. All
    /// five tier panels are then closed, and each one animates only if it was open.
    /// </summary>
    public void UpgradeMainPlayerGun(int gunNumber)
    {
        GameManager.instance.myPlayer.myStats.UpgradeGunType((GunTypes)gunNumber);
        SetUpGuns2Panel(false);
        SetUpGuns3Panel(false);
        SetUpGuns4Panel(false);
        SetUpGuns5Panel(false);
        SetUpGuns6Panel(false);
    }

    /// <summary>
    /// Closing this menu also fades in the in-game panel and may show the joystick tutorial for 5
    /// seconds.
    /// </summary>
    public void SetUpMenuOnStart(bool openIt)
    {
        if (openIt)
        {
            if (!menuOnStartIsOpen)
            {
                menuOnStart.PlayForward();
            }
            menuOnStartIsOpen = true;
        }
        else
        {
            if (menuOnStartIsOpen)
            {
                menuOnStart.PlayReverse();
                inGamePanel.PlayForward();
                // The tutorial is shown only while the stored counter is below 2 and it has not
                // been shown in this run; the counter goes up as the tutorial appears.
                if (!isTutorialJoystic && PlayerPrefs.GetInt("tutorialPanelJoystick" , 0) < 2)
                {
                    isTutorialJoystic = true;
                    tutorialPanelJoystics.SetActive(true);
                    PlayerPrefs.SetInt("tutorialPanelJoystick",PlayerPrefs.GetInt("tutorialPanelJoystick",0) + 1);
                    // Invoke finds the method by its name string, so renaming
                    // CloseJoystickTutorialPanel would leave the overlay open.
                    Invoke("CloseJoystickTutorialPanel" , 5);
                }
            }
            menuOnStartIsOpen = false;
        }
    }

    void CloseJoystickTutorialPanel()
    {
        tutorialPanelJoystics.SetActive(false);
    }

    /// <summary>
    /// Opening sets whether the rewarded-video button is visible, slides the replay menus in and
    /// hides all in-game UI.
    /// </summary>
    public void SetUpMenuOnReplay(bool openIt)
    {
        if (openIt)
        {
            if (!menuOnRePlayIsOpen)
            {
                // The button is shown only when adController reports an incentivized ad as
                // available and its time check passes.
                if (!adController.current.isIncentivizedAvailable() || !adController.current.timeCheckForIncentivized)
                {
                    incentivizedVideoButton.SetActive(false);
                }
                else
                {
                    incentivizedVideoButton.SetActive(true);
                }
                menuReplayTop.PlayForward();
                menuReplayTop.PlayForward();
                menuReplayBottom.PlayForward();
                // Also resets every panel flag, so the panels can reopen with animation later.
                CloseAllInGameUI();
            }
            menuOnRePlayIsOpen = true;
        }
        else
        {
            if (menuOnRePlayIsOpen)
            {
                
                // Closing reverses both replay menus and brings the in-game panel back.
                menuReplayTop.PlayReverse();
                menuReplayBottom.PlayReverse();
                inGamePanel.PlayForward();
            }
            menuOnRePlayIsOpen = false;
        }
    }

    /// <summary>
    /// Plays every panel in reverse without checking its flag, then clears all the flags together
    /// and hides both tutorial overlays.
    /// </summary>
    public void CloseAllInGameUI()
    {
        inGamePanel.PlayReverse();

        gunsT2.PlayReverse();
        gunsT3.PlayReverse();
        gunsT4.PlayReverse();
        gunsT5.PlayReverse();
        gunsT6.PlayReverse();
        upGradePanel.PlayReverse();
        guns2isOpen = guns3isOpen = guns4isOpen = guns5isOpen = guns6isOpen = upGradePasnelisOpen = false;
        tutorialPanel.SetActive(false);
        tutorialPanelJoystics.SetActive(false);
    }

    /// <summary>
    /// Does the same as CloseAllInGameUI but leaves the in-game panel and the tutorial overlays as
    /// they are.
    /// </summary>
    public void CloseAllUpgradePanels()
    {
        gunsT2.PlayReverse();
        gunsT3.PlayReverse();
        gunsT4.PlayReverse();
        gunsT5.PlayReverse();
        gunsT6.PlayReverse();
        upGradePanel.PlayReverse();
        guns2isOpen = guns3isOpen = guns4isOpen = guns5isOpen = guns6isOpen = upGradePasnelisOpen = false;
    }

    /// <summary>
    /// Opening is refused while any gun-tier panel is open, so choosing a gun comes before stat
    /// upgrades.
    /// </summary>
    public void SetUpGradePanel(bool openIt)
    {
        if (openIt)
        {
            if (guns2isOpen || guns3isOpen || guns4isOpen || guns5isOpen || guns6isOpen)
            {
                return;
            }
            if (!upGradePasnelisOpen)
            { 
                upGradePanel.PlayForward();
                // The upgrade tutorial appears at most once per run, and only while its stored
                // counter is below 2.
                if (!isTutorial && PlayerPrefs.GetInt("tutorialPanel", 0) < 2)
                {
                    isTutorial = true;
                    tutorialPanel.SetActive(true);
                    PlayerPrefs.SetInt("tutorialPanel", PlayerPrefs.GetInt("tutorialPanel", 0) + 1);
                }
            }
            upGradePasnelisOpen = true;
        }
        else
        {
            if(upGradePasnelisOpen)
            {
                upGradePanel.PlayReverse();
                // The overlay is hidden here only if it was shown during this run.
                if (isTutorial)
                {
                    tutorialPanel.SetActive(false);
                }
            }
            upGradePasnelisOpen = false;
        }
    }

    /// <summary>
    /// Opening first closes the stat-upgrade panel and plays this panel forward only if it was
    /// closed. The tier 2 to 5 methods below work the same way with their own panel and flag.
    /// </summary>
    public void SetUpGuns6Panel(bool openIt)
    {
        if (openIt)
        {
            SetUpGradePanel(false);
            if (!guns6isOpen)
                gunsT6.PlayForward();
            guns6isOpen = true;
        }
        else
        {
            if (guns6isOpen)
                gunsT6.PlayReverse();
            guns6isOpen = false;
        }
    }

    public void SetUpGuns5Panel(bool openIt)
    {
        if (openIt)
        {
            SetUpGradePanel(false);
            if (!guns5isOpen)
                gunsT5.PlayForward();
            guns5isOpen = true;
        }
        else
        {
            if (guns5isOpen)
                gunsT5.PlayReverse();
            guns5isOpen = false;
        }
    }

    public void SetUpGuns4Panel(bool openIt)
    {
        if (openIt)
        {
            SetUpGradePanel(false);
            if (!guns4isOpen)
                gunsT4.PlayForward();
            guns4isOpen = true;
        }
        else
        {
            if (guns4isOpen)
                gunsT4.PlayReverse();
            guns4isOpen = false;
        }
    }

    public void SetUpGuns3Panel(bool openIt)
    {
        if (openIt)
        {
            SetUpGradePanel(false);
            if (!guns3isOpen)
                gunsT3.PlayForward();
            guns3isOpen = true;
        }
        else
        {
            if (guns3isOpen)
                gunsT3.PlayReverse();
            guns3isOpen = false;
        }
    }

    public void SetUpGuns2Panel(bool openIt)
    {
        if (openIt)
        {
            SetUpGradePanel(false);
            if (!guns2isOpen)
                gunsT2.PlayForward();
            guns2isOpen = true;
        }
        else
        {
            if (guns2isOpen)
                gunsT2.PlayReverse();
            guns2isOpen = false;
        }
    }

    /// <summary>
    /// Opens an external page through Application.OpenURL.
    /// </summary>
    public void OpenFacebookPage()
    {
        Application.OpenURL("https://armor-page.example/facebook");
    }
}
