/// <summary>
/// The interaction hint's sweep: where the scanline currently sits, 0 when at rest.
/// </summary>
public static class Scanline
{
	public static float Offset { get; set; }
}
