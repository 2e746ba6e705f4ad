/*
 * Passes a fixed set of Hebrew strings through LocalizationManager.ApplyRTLfix at start and
 * compares each result with a hand-written expected string. Each case logs a pass or an error. The
 * cases cover punctuation at either end, embedded Latin words, numbers with dots, brackets, color
 * tags, a web address and the empty string. Each fixed result and each expected string is also
 * written, by case index, to one of two arrays of text meshes so the two can be compared on
 * screen.
 */
using I2.Loc;
using TMPro;
using UnityEngine;

public class TestRTLFixer : MonoBehaviour
{
	public TextMeshPro[] TextMeshes;
	public TextMeshPro[] DesiredTextMeshes;

	private void Start()
	{
		TestStrings("לא נמצאו מודים שהותקנו.", ".ונקתוהש םידומ ואצמנ אל", 0);
		TestStrings("עיון ב-Steam Workshop", "Steam Workshop-ב ןויע", 1);
		TestStrings("ניהול מודים שהותקנו", "ונקתוהש םידומ לוהינ", 2);
		TestStrings("משימות חדשות...", "...תושדח תומישמ", 3);
		TestStrings("...מודולים חדשים...", "...םישדח םילודומ...", 4);
		TestStrings("(נפתח במנהל הקבצים שלך)", "(ךלש םיצבקה להנמב חתפנ)", 5);
		TestStrings("(נפתח בסייר הקבצים של Windows)", "(Windows לש םיצבקה רייסב חתפנ)", 6);
		TestStrings("מצאו והורידו מודים שנוצרו על ידי קהילת ה-Steam.", ".Steam-ה תליהק ידי לע ורצונש םידומ ודירוהו ואצמ", 7);
		TestStrings("מבטל מוד 43 מתוך 384:", ":384 ךותמ 43 דומ לטבמ", 8);
		TestStrings("אוסף את נתוני המודים מה-Steam Workshop...", "...Steam Workshop-המ םידומה ינותנ תא ףסוא", 9);
		TestStrings("<color=yellow>בטלו את בחירת מודול החוטים</color>.", ".<color=yellow>םיטוחה לודומ תריחב תא ולטב</color>", 10);
		TestStrings("לחצו על מודול הכפתור הגדול ו<color=yellow>לחצו על הכפתור הגדול</color>.", ".<color=yellow>לודגה רותפכה לע וצחל</color>ו לודגה רותפכה לודומ לע וצחל", 11);
		TestStrings("[ טקסט ]", "[ טסקט ]", 12);
		TestStrings("סעיף 2: מבוא", "אובמ :2 ףיעס", 13);
		TestStrings("4.2", "4.2", 14);
		TestStrings("מבטל מוד 4.3 מתוך 384:", ":384 ךותמ 4.3 דומ לטבמ", 15);
		TestStrings("מבטל מוד 43. מתוך 384:", ":384 ךותמ .43 דומ לטבמ", 16);
		TestStrings("מבטל מוד .43 מתוך 384:", ":384 ךותמ 43. דומ לטבמ", 17);
		TestStrings("(נפתח הקבצים של Windows) בסייר", "רייסב (Windows לש םיצבקה חתפנ)", 18);
		TestStrings("בסייר (נפתח הקבצים של Windows)", "(Windows לש םיצבקה חתפנ) רייסב", 19);
		TestStrings("www.defusal-guide.example/he", "www.defusal-guide.example/he", 20);
		TestStrings(string.Empty, string.Empty, 21);
	}

	/// <summary>
	/// displayIndex numbers the log lines and picks the text mesh slot. The length checks let the
	/// mesh arrays be shorter than the number of cases, so case 21 is only displayed if an array
	/// has at least 22 entries.
	/// </summary>
	private void TestStrings(string original, string desired, int displayIndex)
	{
		string fixedText = LocalizationManager.ApplyRTLfix(original);
		string message = "Original: " + original + "\nDesired: " + desired + "\nFixed: " + fixedText;

		// String == compares characters ordinally, so any difference in character order, such as a
		// misplaced period or tag, counts as incorrect.
		if (fixedText == desired)
		{
			Debug.Log(displayIndex + ") Fixed string is correct!\n" + message);
		}
		else
		{
			Debug.LogError(displayIndex + ") Fixed string is incorrect! " + message);
		}

		if (displayIndex < TextMeshes.Length)
		{
			TextMeshes[displayIndex].text = fixedText;
		}

		if (displayIndex < DesiredTextMeshes.Length)
		{
			DesiredTextMeshes[displayIndex].text = desired;
		}
	}
}
