using UnityEngine;

using Assets.Scripts.Input;

public class Highlightable : MonoBehaviour {
	public enum HighlightTypeEnum{
		Selection,
		Interaction
	};
	
	// Range from 0 to 0.01
	[Range(0f, 0.01f)]
	public float OutlineAmount;

	// True if this highlight should only be activated directly: it will not be activated when a parent highlight is activated.
	[Tooltip("If true, this highlight will only activate directly: it will not be activated when a parent highlight is activated.")]
	public bool IgnoreAsChildHighlight;
	
	// Change the scale of the highlight to something other than Vector3.one.
	public Vector3 HighlightScale = Vector3.zero;
	
	public Material MaterialOverride;

	// Object that actually has the highlight scaled up.
	protected GameObject highlight;
	
	// Objects that change depending on what kind of input we're using, so the highlight can be shude smaller on touch.
	protected Animator highlightAnimator;
	protected Renderer highlightRenderer;
	
	/// <summary>
	/// Shared by all instances through the static field.
	/// </summary>
	protected static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(Highlightable));
	
	protected static readonly string interactionAnimationState = "InteractionPulse";
	protected static readonly string selectionAnimationState = "SelectionPulse";
	
	public bool ScanlineMode{get; protected set;}
	public HighlightTypeEnum HighlightType{get; protected set;}
	
	public static readonly int PROP_OUTLINE = Shader.PropertyToID("_Outline");
	public static readonly int PROP_FALLOFF_TEX = Shader.PropertyToID("_FalloffTex");
	public const string KEYWORD_SELECTABLE = "SELECTABLE";
	public const string KEYWORD_INTERACTABLE = "INTERACTABLE";
	public const string KEYWORD_OFF = "HIGHLIGHT_OFF";
	public const string KEYWORD_ON = "HIGHLIGHT_ON";
	public const string FALLOFF_TEX_PATH = "ScanlineFalloff";
	
	public static Texture2D s_ScanlineFalloffTex;
	/// <summary>
	/// Loaded from Resources on first use and cached; stays null if no texture exists at that path.
	/// </summary>
	public static Texture2D ScanlineFalloffTex{
		get {
			if (s_ScanlineFalloffTex == null){
				s_ScanlineFalloffTex = Resources.Load<Texture2D>(FALLOFF_TEX_PATH);
			}
			return s_ScanlineFalloffTex;
		}
	}
	
	/// <summary>
	/// The highlight is built once; Init returns early when a highlight already exists or there is
	/// no MeshFilter.
	/// </summary>
	protected virtual void Awake(){
		Init ();
	}

	protected void Init(){
		// If we've placed a script here that's based off a MeshFilter (ie, a CapsuleCollider might not have a MeshFilter), then we can just do all of the following.
		if (highlight == null && GetComponent<MeshFilter>() != null){
			// With no input manager yet, ScanlineMode keeps its current value, which is false on a
			// new component, and the pulsing outline is used.
			if (KTInputManager.Instance == null){
				logger.Error ("Trying to choose highlight shader, but KTInputManager is not yet initialzied!");
			} else if (KTInputManager.Instance.CurrentControlType == ControlType.Touch) {
				ScanlineMode = true;
			} else {
				ScanlineMode = false;
			}
			
			highlight = GameObject.Instantiate<GameObject>(GlobalPrefabs.Instance.Highlight);
			// Parenting to this object lets the highlight follow its transform; position and
			// rotation are reset to local zero below.
			highlight.transform.parent = this.transform;
			highlight.tag = "Highlight";
			highlight.layer = this.gameObject.layer;
			highlightAnimator = highlight.GetComponent<Animator>();
			highlightRenderer = highlight.GetComponent<Renderer>();
			
			if (HighlightScale == Vector3.zero) {
				// A zero HighlightScale means use a default: a fixed flattened box when
				// OutlineAmount is zero, otherwise unit scale with the outline coming from the
				// shader.
				if (OutlineAmount == 0f){		// Shading the line box by more than 1.01 will result in crackling.
					highlight.transform.localScale = new Vector3 (1.1f, 0.56f, 1.1f);
				} else {
					highlight.transform.localScale = Vector3.one;
				}
			} else {
				highlight.transform.localScale = HighlightScale;
			}
			
			highlight.transform.localPosition = new Vector3 (0, 0, 0);
			highlight.transform.localRotation = Quaternion.identity;
			MeshFilter mf = highlight.AddComponent<MeshFilter>();
			// The mesh is copied so the highlight never edits the shared asset; the copy is handed
			// to InstanceDestroyer for cleanup.
			mf.mesh = Instantiate<Mesh>(GetComponent<MeshFilter>().sharedMesh);
			InstanceDestroyer.AddObjectToDestroy(highlight.gameObject, mf.mesh);
			
			int maxMaterialsToUse = 1;
			if (GetComponent<Renderer>() != null){
				maxMaterialsToUse = Mathf.Max(GetComponent<Renderer>().sharedMaterials.Length, maxMaterialsToUse);
			}
			
			// Either use the material defined in this scene's material name, or we use a highlight material from our highlight object.
			Material usedMaterial;
			if (MaterialOverride == null) {
				// This is the highlight prefab's shared material, so changing its shader and
				// keywords affects every highlight that uses it.
				usedMaterial = highlightRenderer.sharedMaterial;
			} else {
				usedMaterial = MaterialOverride;
			}

			// Assigning a shader resets the material's render queue, so it is saved here and
			// restored after the swap.
			int renderQueue = usedMaterial.renderQueue; 
			
			if (ScanlineMode){
				usedMaterial.shader = Shader.Find("KT/OutlineScanline");
				
				usedMaterial.SetFloat(PROP_OUTLINE, OutlineAmount);
				usedMaterial.SetTexture(PROP_FALLOFF_TEX, ScanlineFalloffTex);
				
				// Scanline highlights start in the off, selectable state; ScanlineOn and
				// ScanlineActivate switch keywords later.
				usedMaterial.EnableKeyword (KEYWORD_OFF);
				usedMaterial.DisableKeyword (KEYWORD_ON);
				
				usedMaterial.EnableKeyword (KEYWORD_SELECTABLE);
				usedMaterial.DisableKeyword (KEYWORD_INTERACTABLE);
			} else {
				usedMaterial.shader = Shader.Find("KT/Outline");
				usedMaterial.SetFloat("_Outline", OutlineAmount);
			}
			
			usedMaterial.renderQueue = renderQueue;
			
			// One slot per submesh of the source renderer, at least one, so every submesh gets the
			// outline.
			Material[] materials = new Material[maxMaterialsToUse];
			for (int i = 0; i < maxMaterialsToUse; i++){
				materials[i] = usedMaterial;
			}
			
			highlightRenderer.materials = materials;
			
			// Reading materials returns instanced copies, which are registered here for cleanup.
			InstanceDestroyer.AddObjectToDestroy(highlightRenderer.gameObject, highlightRenderer.materials);
			
			// Starts hidden; On or ScanlineActivate shows it.
			highlight.SetActive(false);
		}
	}

	/// <summary>
	/// In scanline mode Off only changes shader keywords and leaves the object active;
	/// ScanlineDeactivate hides it.
	/// </summary>
	public void Off(){
		if (ScanlineMode) {
			ScanlineOff();
			return;
		}
		
		On(false, HighlightTypeEnum.Selection);
	}

	public void On(HighlightTypeEnum type){
		if (ScanlineMode) {
			ScanlineOn();
			return;
		}
		
		On(true, type);
	}

	/// <summary>
	/// Objects with no highlight of their own still pass the state on to their children.
	/// </summary>
	protected void On(bool on, HighlightTypeEnum type){
		if (highlight != null){
			highlight.SetActive(on);
			if (on) {
				switch (type) {
				case HighlightTypeEnum.Selection:
					highlightAnimator.Play (selectionAnimationState);
					break;
				case HighlightTypeEnum.Interaction:
				default:
					highlightAnimator.Play (interactionAnimationState);
					break;
				}
				this.HighlightType = type;
			}
		}
		
		// GetComponentsInChildren includes this component and deeper descendants, and each child
		// recurses again; the IsOn check avoids repeating work on children already in the target
		// state.
		Highlightable[] childHighlightables = this.GetComponentsInChildren<Highlightable>();
		foreach (Highlightable highlightable in childHighlightables){
			if (highlightable != this && !highlightable.IgnoreAsChildHighlight && highlightable.IsOn() != on){
				highlightable.On(on, type);
			}
		}
	}
	
	protected void ScanlineOn(){
		if (highlightRenderer != null){
			foreach (Material mat in highlightRenderer.materials){
				mat.EnableKeyword(KEYWORD_ON);
				mat.DisableKeyword(KEYWORD_OFF);
			}
		}
	}
	
	protected void ScanlineOff() {
		if (highlightRenderer != null) {
			foreach (Material mat in highlightRenderer.materials) {
				mat.DisableKeyword(KEYWORD_ON);
				mat.EnableKeyword(KEYWORD_OFF);
			}
		}
	}
	
	// The key difference between this and an On() is that this will basically activate this highlightable and every child highlightable
	// BUT will not activate the child highlightables of a link. This can save a lot of performance.
	public void ScanlineActivate(HighlightTypeEnum type){
		// Does nothing outside scanline mode or without a highlight, and then children are not
		// visited either.
		if (highlight == null || !ScanlineMode) {
			return;
		}
		
		highlight.SetActive(true);
		switch (type) {
		case HighlightTypeEnum.Selection:
			foreach (Material mat in highlightRenderer.materials) {
				mat.EnableKeyword (KEYWORD_SELECTABLE);
				mat.DisableKeyword (KEYWORD_INTERACTABLE);
			}
			break;
		case HighlightTypeEnum.Interaction:
			foreach (Material mat in highlightRenderer.materials) {
				mat.DisableKeyword (KEYWORD_SELECTABLE);
				mat.EnableKeyword (KEYWORD_INTERACTABLE);
			}
			break;
		}
		
		Highlightable[] childHighlightables = this.GetComponentsInChildren<Highlightable>();
		foreach (Highlightable highlightable in childHighlightables) {
			// Children already on are skipped along with their subtrees, which keeps repeat calls
			// cheap.
			if (highlightable != this && !highlightable.IgnoreAsChildHighlight && !highlightable.IsOn()) {
				highlightable.ScanlineActivate(type);
			}
		}
	}
	
	public void ScanlineDeactivate(){
		if (highlight == null || !ScanlineMode) {
			return;
		}
		highlight.SetActive(false);
		
		Highlightable[] childHighlightables = this.GetComponentsInChildren<Highlightable>();
		foreach (Highlightable highlightable in childHighlightables){
			if (highlightable != this && !highlightable.IgnoreAsChildHighlight && highlightable.IsOn()) {
				highlightable.ScanlineDeactivate();
			}
		}
	}
	
	/// On a link, the child highlights will have the correct highlight type. So recursively check this link and every child,
	/// and get the first one that is activated.
	public HighlightTypeEnum GetHighlightType(){
		// A highlight that was never turned on reports the enum default, Selection.
		if (highlight != null){
			return this.HighlightType;
		}
		
		// Otherwise, search through children.
		Highlightable[] childHighlightables = this.GetComponentsInChildren<Highlightable>();
		foreach (Highlightable highlightable in childHighlightables){
			// Returns the type of the first child found that has a highlight, whether or not it is
			// active.
			if (highlightable != null && !highlightable.IgnoreAsChildHighlight && highlightable.highlight != null){	// Check highlight here so it is faster
				return highlightable.HighlightType;
			}
		}
		
		// If there is no highlightable, then just return the default.
		return HighlightTypeEnum.Selection;
	}

	/// <summary>
	/// Objects without their own highlight always report off, even if their children are lit.
	/// </summary>
	public bool IsOn(){
		if (highlight != null) {
			return highlight.activeSelf;
		}

		return false;
	}
}
