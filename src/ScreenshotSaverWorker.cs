/*
 * Captures one rendered frame as a PNG at FilePath and then removes itself. Unity calls
 * OnRenderImage on a camera's GameObject after that camera renders.
 */
using UnityEngine;
using log4net;
using Assets.Scripts.Logging;
using System.IO;

public class ScreenshotSaverWorker : MonoBehaviour
{
    public string FilePath;

    private void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        RenderTexture previousTexture = RenderTexture.active;
        // ReadPixels reads from the active render texture, so src is made active here and the
        // previous one is restored afterwards.
        RenderTexture.active = src;
        Texture2D screenCapture = new Texture2D(src.width, src.height, TextureFormat.RGB24, false);
        screenCapture.ReadPixels(new Rect(0f, 0f, src.width, src.height), 0, 0);
        
        // Flip the texture vertically so it's the right way up.
        Texture2D flippedScreenCapture = FlipTexture(screenCapture);

        byte[] textureBytes = flippedScreenCapture.EncodeToPNG();
        Destroy(screenCapture);
        Destroy(flippedScreenCapture);
        RenderTexture.active = previousTexture;

        // Copying src to dest keeps the frame on screen, since OnRenderImage must write dest.
        Graphics.Blit(src, dest);

        File.WriteAllBytes(this.FilePath, textureBytes);

        Destroy(this);
    }

    private Texture2D FlipTexture(Texture2D original)
    {
        Texture2D flipped = new Texture2D(original.width, original.height);
        int xN = original.width;
        int yN = original.height;

        for (int i = 0; i < xN; i++)
        {
            for (int j = 0; j < yN; j++)
            {
                // Row j goes to row yN-1-j: with a height of 4, rows 0 and 3 swap, as do rows 1
                // and 2.
                flipped.SetPixel(i, yN - j - 1, original.GetPixel(i, j));
            }
        }

        flipped.Apply();
        return flipped;
    }
}
