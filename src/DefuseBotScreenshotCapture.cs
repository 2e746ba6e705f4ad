/*
 * Saves screenshots into a per-day folder under the relative Screenshots directory, either as
 * plain full-screen captures or as cropped renders from a temporary camera. Initialize must run
 * before a name is generated, because GetFilename counts files in the dated folder; every capture
 * method calls it first if needed. The all-languages methods switch the localization language one
 * code at a time, optionally reinitialize the rule manager, and replace LANG in the filename with
 * the code. They restore the starting language at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Rules;
using UnityEngine;
using UnityEngine.SceneManagement;
using log4net;

public class DefuseBotScreenshotCapture
{
    public enum ImageTypeEnum
    {
        PNG,
        JPEG
    }

    protected bool isInitialized = false;
    protected string screenshotsDir = "Screenshots";
    public ImageTypeEnum ImageType;
    public int JPEGQuality = 95;
    public bool TransparentBackground = true;

    protected static ILog logger = LogManager.GetLogger(typeof(DefuseBotScreenshotCapture));

    public DefuseBotScreenshotCapture()
    {
    }

    public void Initialize()
    {
        // The flag stops the date folder from being appended to the path more than once.
        if (!isInitialized)
        {
            // Append Date
            screenshotsDir = Path.Combine(screenshotsDir, DateTime.Now.ToString("yyyyMMdd"));
            if (!Directory.Exists(screenshotsDir))
            {
                Directory.CreateDirectory(screenshotsDir);
            }
            isInitialized = true;
        }
    }

    public void TakeScreenshot(string customFilename)
    {
        if (!isInitialized)
        {
            Initialize();
        }

        // If no filename is specified, get the default based on our current scene
        string filename = string.IsNullOrEmpty(customFilename) ? GetFilename() : customFilename;

        // The target folder is created for custom names too; a name with no directory part is
        // written to the working directory.
        string dir = Path.GetDirectoryName(filename);
        if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }

        logger.InfoFormat("Taking screenshot: {0}", filename);

        // Unity writes this file once the current frame has rendered, so it does not yet exist
        // when this method returns.
        ScreenCapture.CaptureScreenshot(filename);
    }

    public void TakeCroppedScreenshotAllLanguages(Rect viewRect, string customFilename, bool initializeRules, int renderWidth, int renderHeight, bool antialiasing)
    {
        string initialLang = Localization.GetCurrentLanguageCode();
        List<string> langCodes = Localization.GetAllLanguageCodes();
        foreach (string langCode in langCodes)
        {
            Localization.ChangeLanguageByLanguageCode(langCode, true);
            if (initializeRules)
            {
                RuleManager.Instance.Initialize();
            }
            // Every LANG in a custom name is replaced, so shots/LANG/bomb.png gives one path per
            // language. A null name falls back to GetFilename, which already embeds the current
            // language code.
            string langCustomFilename = customFilename != null ? customFilename.Replace("LANG", langCode) : null;
            TakeCroppedScreenshot(viewRect, langCustomFilename, null, renderWidth, renderHeight, antialiasing);
        }
        // The starting language is restored and the rules rebuilt, so the rule manager matches
        // that language again.
        Localization.ChangeLanguageByLanguageCode(initialLang, true);
        if (initializeRules)
        {
            RuleManager.Instance.Initialize();
        }
    }

    public IEnumerator TakeCroppedScreenshotAllLanguagesRoutine(Rect viewRect, string customFilename, Camera cameraToCopy, int renderWidth, int renderHeight, bool antialiasing)
    {
        string initialLang = Localization.GetCurrentLanguageCode();
        List<string> langCodes = Localization.GetAllLanguageCodes();
        float originalTimeScale = Time.timeScale;
        // A time scale of 0 freezes scaled time, so the scene stays the same across all language
        // captures, while WaitForEndOfFrame still resumes.
        Time.timeScale = 0f;
        foreach (string langCode in langCodes)
        {
            Localization.ChangeLanguageByLanguageCode(langCode, true);
            RuleManager.Instance.Initialize();
            // Waits a frame so the language change and the rebuilt rules are rendered before the
            // capture.
            yield return new WaitForEndOfFrame();
            string langCustomFilename = customFilename != null ? customFilename.Replace("LANG", langCode) : null;
            TakeCroppedScreenshot(viewRect, langCustomFilename, cameraToCopy, renderWidth, renderHeight, antialiasing);
        }
        Time.timeScale = originalTimeScale;
   
        Localization.ChangeLanguageByLanguageCode(initialLang, true);
        RuleManager.Instance.Initialize();
        yield return new WaitForEndOfFrame();
    }

    public void TakeCroppedScreenshot(Rect viewRect, string customFilename, Camera cameraToCopy, int renderWidth, int renderHeight, bool antialiasing)
    {
        if (!isInitialized)
        {
            Initialize();
        }

        // temp camera
        Camera tempCamera = new GameObject("screenshotcam").AddComponent<Camera>();
        if (cameraToCopy != null)
        {
            tempCamera.CopyFrom(cameraToCopy);
        }
        else
        {
            tempCamera.CopyFrom(Camera.main);
        }

        tempCamera.enabled = false;
        RenderTexture renderTexture = new RenderTexture(renderWidth, renderHeight, 24);
        // Uses 8x multisampling when antialiasing is requested and none otherwise.
        renderTexture.antiAliasing = antialiasing ? 8 : 1;
        renderTexture.filterMode = FilterMode.Trilinear;
        tempCamera.targetTexture = renderTexture;
        RenderTexture oldActiveRenderTexture = RenderTexture.active;
        // ReadPixels reads from the active render texture, so the previous one is saved here and
        // restored after the file is written.
        RenderTexture.active = tempCamera.targetTexture;
        tempCamera.Render();

        // viewRect is in fractions of the render size: at 1920x1080, a rect with x 0.25 and width
        // 0.5 reads 960 pixels starting at pixel 480.
        int cropWidth = (int)(renderWidth * viewRect.width);
        int cropHeight = (int)(renderHeight * viewRect.height);

        Texture2D croppedTexture;
        // RGBA32 keeps the alpha channel for a transparent background; RGB24 drops it.
        if (TransparentBackground)
        {
            croppedTexture = new Texture2D(cropWidth, cropHeight, TextureFormat.RGBA32, false);
        }
        else
        {
            croppedTexture = new Texture2D(cropWidth, cropHeight, TextureFormat.RGB24, false);
        }

        croppedTexture.ReadPixels(new Rect(viewRect.x*renderWidth, viewRect.y*renderHeight, cropWidth, cropHeight), 0, 0);
        croppedTexture.Apply();

        byte[] bytes;
        if (ImageType == ImageTypeEnum.PNG)
        {
            bytes = croppedTexture.EncodeToPNG();
        }
        else
        {
            bytes = croppedTexture.EncodeToJPG(JPEGQuality);
        }

        // If no filename is specified, get the default based on our current scene
        string filename = string.IsNullOrEmpty(customFilename) ? GetFilename() : customFilename;

        string dir = Path.GetDirectoryName(filename);
        if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }

        logger.InfoFormat("Taking cropped screenshot: {0} ({1}x{2})", filename, croppedTexture.width, croppedTexture.height);

        File.WriteAllBytes(filename, bytes);
        RenderTexture.active = oldActiveRenderTexture;
        // The camera object and its render texture are destroyed once the file is written.
        tempCamera.targetTexture = null;
        renderTexture.Release();
        UnityEngine.Object.Destroy(renderTexture);
        UnityEngine.Object.Destroy(tempCamera.gameObject);
    }

    protected string GetFilename()
    {
        // The unqualified SceneManager is the game's own type in the global namespace, while the
        // Unity one is named in full two lines below.
        string sceneManagerState = SceneManager.Instance != null ? SceneManager.Instance.CurrentState.ToString() : string.Empty;
        string menuManagerMenuType = MenuManager.Instance != null && MenuManager.Instance.CurrentScreen != null ? (MenuManager.Instance.CurrentScreen).GetType().ToString() : string.Empty;
        string activeScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        string langCode = Localization.GetCurrentLanguageCode();

        // The name follows the pattern ktane-lang-scene, with -state and -screen type appended
        // when they are known.
        string filename = string.Format("ktane-{0}-{1}", langCode, activeScene);
        if (!string.IsNullOrEmpty(sceneManagerState))
        {
            filename += "-" + sceneManagerState;
        }

        if (!string.IsNullOrEmpty(menuManagerMenuType))
        {
            filename += "-" + menuManagerMenuType;
        }

        // Counts the files in the dated folder whose names start with this base and appends that
        // count, so two matches give a _2 suffix. Prefix matching also counts longer names that
        // share the base.
        int count = Directory.GetFiles(screenshotsDir).Count(x => Path.GetFileName(x).StartsWith(filename));
        if (count > 0)
        {
            filename += "_" + count;
        }

        filename = Path.Combine(screenshotsDir, filename + ".png");
        return filename;
    }
}
