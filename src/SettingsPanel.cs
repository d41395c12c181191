using UnityEngine;

public enum SettingPanels { None, SigninSettingsPanel }

/// <summary>
/// The map's settings panels: the named one shows and the others hide; None hides them all.
/// </summary>
public class SettingsPanel : MonoBehaviour
{
    public GameObject signinSettingsPanel;

    public void ActivateSettingsPanel(SettingPanels panel)
    {
        signinSettingsPanel.SetActive(panel == SettingPanels.SigninSettingsPanel);
    }

    public void SignInButtonPressed()
    {
        SoundManager.Instance.PlaySound(SoundTypes.BUTTONCLICK);
        FBManager.Instance.LogIn();
        ActivateSettingsPanel(SettingPanels.None);
    }
}
