/*
 * Keeps the current language, created on first access and saved in PlayerPrefs, and picks one of
 * two language variants of a sprite.
 */
using UnityEngine;

public class LocalizationManager
{
    static LocalizationManager instance;
    public static LocalizationManager GetInstance { get { return instance ?? (instance = new LocalizationManager()); } }

    public int curLanguage;

    LocalizationManager()
    {
        // With no saved choice, an English system starts in English and any other system starts in
        // Chinese.
        curLanguage = PlayerPrefs.GetInt("language", Application.systemLanguage == SystemLanguage.English ? (int)SystemLanguage.English : (int)SystemLanguage.Chinese);
    }

    public void SetCurrentLanguage(int language)
    {
        curLanguage = language;
        PlayerPrefs.SetInt("language", language);
    }

    public Sprite GetSprite(Sprite[] sprites)
    {
        // Index 1 is for English and 0 for any other language, so arrays need two entries.
        return sprites[curLanguage == (int)SystemLanguage.English ? 1 : 0];
    }
}
