/*
 * Chooses the UI language from the device language at start (Turkish, Portuguese, Korean,
 * otherwise English) and fills a fixed set of labels from LanguageTexts. ChangeLanguage can also
 * be called later to switch languages: it passes the enum name to LanguageTexts.SetLanguage, then
 * looks up each label by key. Every label reference must be assigned, because each one is written
 * on every call.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiLanguageControl : MonoBehaviour
{
    public Text moveSpeedText;
    public Text bulletSpeedText;
    public Text reloadbulletText;
    public Text bulletDamageText;
    public Text healthRegainText;
    public Text maxHealthText;
    public Text rewardedVideoText;
    public Text upgradeTankText;
    public Text moveJoysticTutorialText;
    public Text rotateJoystickTutorialText;
    public Languages language;

    void Start()
    {
        if (Application.systemLanguage == SystemLanguage.Turkish)
        {
            ChangeLanguage(Languages.TR);
        }
        else if (Application.systemLanguage == SystemLanguage.Portuguese)
        {
            ChangeLanguage(Languages.PT);
        }
        else if (Application.systemLanguage == SystemLanguage.Korean)
        {
            ChangeLanguage(Languages.KR);
        }
        else
        {
            ChangeLanguage(Languages.EN);
        }
    }

    public void ChangeLanguage(Languages lan)
    {
        // Passes the enum name, such as "TR", so the enum names must match the language names
        // LanguageTexts knows.
        LanguageTexts.SetLanguage(lan.ToString());

        // Each key must exist in the selected language's data.
        moveSpeedText.text = LanguageTexts.GetText("MoveSpeed");
        bulletSpeedText.text = LanguageTexts.GetText("BulletSpeed");
        reloadbulletText.text = LanguageTexts.GetText("ReloadBullet");
        bulletDamageText.text = LanguageTexts.GetText("BulletDamage");
        healthRegainText.text = LanguageTexts.GetText("HealthRegain");
        maxHealthText.text = LanguageTexts.GetText("MaxHealth");
        rewardedVideoText.text = LanguageTexts.GetText("RewardedVideo");
        upgradeTankText.text = LanguageTexts.GetText("UpgradeTank");
        moveJoysticTutorialText.text = LanguageTexts.GetText("toMove");
        rotateJoystickTutorialText.text = LanguageTexts.GetText("toRotate");
    }
}
