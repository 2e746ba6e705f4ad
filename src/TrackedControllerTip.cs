/*
 * Drives the visible tip of a tracked controller in one of two modes. Sphere mode shows the tip
 * mesh and lets ChangeTipState choose an animation and highlight for each state. Laser mode hides
 * the mesh and, every frame, shows the laser pointer only while the controller reports itself as a
 * laser controller. Awake starts the tip in sphere mode, hidden.
 */
using log4net;
using UnityEngine;


public class TrackedControllerTip : MonoBehaviour
{
	public string DebugMessage;
	public MeshRenderer TipRenderer;
	public SteamVR_LaserPointer LaserPointer;
	public KTTrackedController TrackedController;
	public Animator Animator;

	public TipModeEnum TipMode { get; protected set; }

	protected TipStateEnum currentTipState;
	protected Highlightable tipHighlight;

	public enum TipStateEnum
	{
		Idle,
		Holdable,
		Selectable,
		Interactive,
		Hidden
	}

	public enum TipModeEnum
	{
		Sphere,
		Laser
	}

	private void Awake()
	{
		// The Highlightable on the tip renderer's object. It must exist, because ChangeTipState
		// calls it for every state.
		tipHighlight = TipRenderer.GetComponent<Highlightable>();

        SetTipMode(TipModeEnum.Sphere);
	
		ChangeTipState( TipStateEnum.Hidden );
	}

	public void SetTipMode( TipModeEnum mode )
	{
		TipMode = mode;

		switch ( mode )
		{
			case TipModeEnum.Laser:
				LaserPointer.gameObject.SetActive( TrackedController.IsLaserController() );
				TipRenderer.enabled = false;
				break;

			default:
				LaserPointer.gameObject.SetActive( false );
				TipRenderer.enabled = true;
				break;
		}
	}

	// Update is called once per frame
	private void Update()
	{
		if ( TipMode == TipModeEnum.Laser )
		{
			LaserPointer.gameObject.SetActive( TrackedController.IsLaserController() );
		}
	}

	public void ChangeTipState( TipStateEnum tipState )
	{
		// In laser mode, state changes are ignored, and currentTipState is not updated either.
		if ( TipMode == TipModeEnum.Sphere )
		{
			currentTipState = tipState;

			switch ( currentTipState )
			{
				case TipStateEnum.Idle:
				{
					TipRenderer.enabled = true;
					Animator.Play( "Idle", 0, 0f );
					tipHighlight.Off();
					break;
				}
				case TipStateEnum.Selectable:
				{
					TipRenderer.enabled = true;
					Animator.Play( "SelectionHighlight", 0, 0f );
					tipHighlight.On( Highlightable.HighlightTypeEnum.Selection );
					break;
				}
				case TipStateEnum.Interactive:
				{
					TipRenderer.enabled = true;
					Animator.Play( "InteractionHighlight", 0, 0f );
					tipHighlight.On( Highlightable.HighlightTypeEnum.Interaction );
					break;
				}
				// Holdable reuses the selection animation but with the highlight off.
				case TipStateEnum.Holdable:
				{
					TipRenderer.enabled = true;
					Animator.Play( "SelectionHighlight", 0, 0f );
					tipHighlight.Off();
					break;
				}
				case TipStateEnum.Hidden:
				{
					// Hidden disables the renderer but still resets the animator to Idle and turns
					// off the highlight.
					TipRenderer.enabled = false;
					Animator.Play( "Idle", 0, 0f );
					tipHighlight.Off();
					break;
				}
			}
		}
	}
}
