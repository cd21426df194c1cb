/*
 * Static helpers: string and integer conversion, ordinal suffixes chosen by the saved language,
 * and pass-throughs for quality level and opening URLs.
 */
using UnityEngine;

public class Utils
{
    public static int StringToInt(string s)
    {
        if (s != null)
        {
            return IntParseFast(s);
        }
        else
        {
            return 0;
        }
    }

    public static string IntToString(int i)
    {
        // N0 gives culture-specific digit grouping with no decimals, for example "1,234,567" under
        // en-US.
        return i.ToString("N0");
    }

    /// <summary>
    /// Builds the value from left to right, multiplying by 10 per character and adding its code
    /// minus 48 ('0'). Dots are skipped, so "1.234" gives 1234.
    /// </summary>
    private static int IntParseFast(string value)
    {
        int result = 0;

        for (int i = 0; i < value.Length; i++)
        {
            char letter = value[i];

            if (letter != '.')
                result = 10 * result + (letter - 48);
        }

        return result;
    }

    public static string FormatOrdinalNumber(int number)
    {
        // Zero returns "0" with no suffix.
        if (number == 0) return "0";
        // Language 0 gets English suffixes; any other value gets an apostrophe, for example "3'".
        if (Managers.Settings.LoadLanguage() == 0)
        {
            // The teens are checked before the last digit, so 112 gives "112th" rather than
            // "112nd".
            switch (number % 100)
            {
                case 11:
                case 12:
                case 13:
                    return number + "th";
            }

            switch (number % 10)
            {
                case 1:
                    return number + "st";
                case 2:
                    return number + "nd";
                case 3:
                    return number + "rd";
                default:
                    return number + "th";
            }
        }
        else
            return number + "'";
    }

    public static void SetQualityLevel(int i)
    {
        // Input 1 maps to quality level 5; 0 and any other value map to level 0.
        switch (i)
        {
            case 0:
                QualitySettings.SetQualityLevel(0);

                break;
            case 1:
                QualitySettings.SetQualityLevel(5);
                break;
            default:
                QualitySettings.SetQualityLevel(0);
                break;
        }
    }

    public static void OpenURL(string u)
    {
        Application.OpenURL(u);
    }

}
