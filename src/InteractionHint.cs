using System.Collections;
using Assets.Scripts.Input;
using Assets.Scripts.Platform;
using UnityEngine;

/// <summary>
/// This is for a gimmick that shows a scanline effect to indicate, 
/// on mobile, how some device can be interacted with.
/// It'll automatically create a game object that owns it, so just do:
/// InteractionHint.Instance
/// </summary>
public class InteractionHint : MonoBehaviour
{
    private static readonly int PROP_SCANLINE_HEIGHT = Shader.PropertyToID("_ScanlineHeight");
    private static readonly int PROP_SCANLINE_OFFSET = Shader.PropertyToID("_ScanlineOffset");

    public const float SCANLINE_HEIGHT = 0.33f;
    private const float HINT_TIME = 1.5f;
    private const float HINT_INTERVAL = 10f;
    private const float HINT_DELAY = 0.2f;

    private static InteractionHint s_Instance;
    private float m_TimeSinceHint;
    private bool m_IsLooping;
    private Coroutine m_HintRoutine;

    private bool hintsEnabled = true;
    
    public static InteractionHint Instance
    {
        get
        {
            if (s_Instance == null)
            {
                // Lazily created and kept across scene loads, so Instance never returns null.
                s_Instance = new GameObject(typeof(InteractionHint).Name).AddComponent<InteractionHint>();
                DontDestroyOnLoad(s_Instance.gameObject);
            }

            return s_Instance;
        }
    }

    private void Awake()
    {
        Shader.SetGlobalFloat(PROP_SCANLINE_HEIGHT, SCANLINE_HEIGHT);
        SetScanlineOffset(0);
    }
    
    public void StartHint()
    {
        // No 3D hints on VR
        if (AbstractPlatformUtil.Instance.IsVRMode()) return;
        
        // No 3D hints when not in touch mode
        if (KTInputManager.Instance.CurrentControlType != ControlType.Touch) return;

        // Hints play only in non-VR touch mode, with the scanline setting on and while no drag has
        // disabled them.
        if (!Assets.Scripts.Settings.PlayerSettingsManager.Instance.PlayerSettings.ShowScanline) return;

        if (!hintsEnabled)
        {
            return;
        }
        
        PlayHintOnce();

        // The hint keeps repeating only at the root level; deeper down it plays a single time.
        if (KTInputManager.Instance.RootSelectable == KTInputManager.Instance.SelectableManager.GetCurrentParent())
        {
            m_IsLooping = true;
        }
        else
        {
            m_IsLooping = false;
        }
    }

    public void StopHint()
    {
        StopHintRoutine();
        m_IsLooping = false;
    }

    private void PlayHintOnce()
    {
        StopHintRoutine();

        m_TimeSinceHint = 0;
        m_HintRoutine = StartCoroutine(HintRoutine());
    }

    private void Update()
    {
        // Looping while the player isn't touching (or clicking) the screen
        if (m_IsLooping)
        {
            m_TimeSinceHint += Time.deltaTime;

            // Any touch or mouse hold resets the timer, so the hint repeats only after 10 idle
            // seconds.
            if (Input.touchCount > 0 || Input.GetMouseButton(0))
            {
                m_TimeSinceHint = 0;
            }

            if (m_TimeSinceHint > HINT_INTERVAL)
            {
                PlayHintOnce();
            }
        }
    }

    private void StopHintRoutine()
    {
        if (m_HintRoutine != null)
        {
            StopCoroutine(m_HintRoutine);
            m_HintRoutine = null;

            // The offset is reset only when a running routine is stopped, so the scanline is not
            // left partway.
            SetScanlineOffset(0);
        }
    }
    
    private IEnumerator HintRoutine()
    {
        yield return new WaitForSeconds(HINT_DELAY);

        float offset = 0;
        // The offset goes from 0 to 1 over 1.5 seconds, after a 0.2 second delay.
        while (offset < 1)
        {
            offset += Time.deltaTime / HINT_TIME;
            SetScanlineOffset(offset);
            yield return null;
        }

        // Make sure the scanline does NOT appear at the end
        SetScanlineOffset(0);
        m_HintRoutine = null;
    }

    private void SetScanlineOffset(float offset)
    {
        Shader.SetGlobalFloat(PROP_SCANLINE_OFFSET, offset);
        Scanline.Offset = offset;
    }

    public void DisableHints()
    {
        hintsEnabled = false;
    }

    public void EnableHints()
    {
        hintsEnabled = true;
    }
}
