/*
 * Shows a code derived from the Steam ID, or from 0 without Steam, so the same account always gets
 * the same code. The code is five seeded digits, a space, a sixth digit and a four-digit check
 * value.
 */
using Steamworks;
using TMPro;
using UnityEngine;

public class UniqueCodeGenerator : MonoBehaviour
{
    [SerializeField] TMP_Text display;

    void OnEnable()
    {
        ulong UID;

        if (SteamManager.Initialized)
        { UID = SteamUser.GetSteamID().m_SteamID; }
        else { UID = 0; }
        string code = generateCode(UID);
        display.text = code;
    }

    static string generateCode(ulong UID)
    {
        // Folds the high 32 bits into the low ones to form the seed.
        System.Random generator = new System.Random((int)(UID^(UID>>32)));
        int[] digits = new int[5] { generator.Next(0,10), generator.Next(0, 10), generator.Next(0, 10), generator.Next(0, 10), generator.Next(0, 10) };
        // Ranges from 0 to 9999, so it always fits the four-digit format. Digits 1,2,x,3,4, for
        // example, give 2·3·4·5−1 = 119, shown as 0119.
        int checkDigit = (1 + digits[0]) * (1 + digits[1]) * (1 + digits[3]) * (1 + digits[4]) - 1;

        return digits[0].ToString() + digits[1].ToString() + digits[2].ToString() + digits[3].ToString() + digits[4].ToString() + " " + generator.Next(0,10).ToString() + checkDigit.ToString("0000");
    }
}
