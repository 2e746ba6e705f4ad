// Stand-in for I2 Localization's eTermType: the kind of object a term translates to.
namespace I2.Loc
{
	public enum eTermType
	{
		Text,
		Font,
		Texture,
		AudioClip,
		GameObject,
		Sprite,
		Material,
		Child,
		Mesh,
		TextMeshPFont,
		Object,
		Video
	}
}
