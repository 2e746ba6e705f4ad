/*
 * Shares the printable PDF manual for the current language through NativeShare, with a localized
 * subject and title. The file is looked up under StreamingAssets in BombManual/<language
 * code>/print/, with a name built from the rule manager's manual version. A missing file is logged
 * as an error and nothing is shared. Platforms without PDF sharing return after a debug log.
 */
using Assets.Scripts.Rules;
using log4net;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class ManualSharingUtil
{
    protected static ILog logger = LogManager.GetLogger(typeof(ManualSharingUtil));

    /// <summary>
    /// Calls native share with the PDF manual for the current language.
    /// </summary>
    public static void CallNativeShareForManualPDF()
    {
        if (!Assets.Scripts.Platform.AbstractPlatformUtil.Instance.IsManualPDFSharingSupported())
        {
            logger.Debug("Tried to share manual PDF, but that is not supported on this platform.");
            return;
        }

        string subject = Localization.GetLocalizedString("General/shareManual_EmailSubject");
        string title = Localization.GetLocalizedString("General/shareManual_ShareTitle");
        NativeShare share = new NativeShare();
        share.SetSubject(subject);
        share.SetTitle(title);

        // The existence check comes before AddFile, so a missing file for the current language
        // never reaches the share call.
        string fileForCurrentLocale = Path.Combine(Path.Combine(Application.streamingAssetsPath, GetBombManualFolder()), GetManualFilepath());
        if (File.Exists(fileForCurrentLocale))
        {
            logger.DebugFormat("Sharing {0}...", fileForCurrentLocale);
            share.AddFile(fileForCurrentLocale);
            share.Share();
        }
        else
        {
            logger.ErrorFormat("Could not find PDF manual to share: {0}", fileForCurrentLocale);
        }
    }

    protected static string GetBombManualFolder()
    {
        return string.Format("BombManual/{0}/print/", Localization.GetCurrentLanguageCode());
    }

    protected static string GetManualFilepath()
    {
        return string.Format("KeepTalkingAndNobodyExplodes-BombDefusalManual-v{0}.pdf",RuleManager.Instance.GetManualVersion());
    }

}
