/*
 * Declares two functions from the native PS4Native library, called through platform invoke.
 */
using System.Runtime.InteropServices;


public class PS4Native
{

    [DllImport("PS4Native")]
    public static extern void SetSharePlayProhibitionModeControlOnly();

    [DllImport("PS4Native")]
    public static extern bool IsHMDPresent();

}
