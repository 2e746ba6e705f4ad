/*
 * Plays single tones from four fixed frequencies through a ToneGenerator using on-screen buttons,
 * after switching the audio output to 22050 Hz. The labels show both the output rate and the
 * configured rate, so the change made in Awake can be checked.
 */
using UnityEngine;

public class SimonToneTester : MonoBehaviour
{
	public ToneGenerator toneGenerator;

	/// <summary>
	/// Frequencies in hertz; tones lists them in this order, so button N plays tones[N].
	/// </summary>
	protected static readonly float C = 554.37f;
	protected static readonly float E = 659.25f;
	protected static readonly float G = 783.99f;
	protected static readonly float B = 987.77f;

	protected float[] tones = new float[] { C, E, G, B };

	private void Awake()
	{
		AudioConfiguration audioConfig = AudioSettings.GetConfiguration();
		audioConfig.sampleRate = 22050;
		// Changes to the configuration only apply through AudioSettings.Reset, and the bool it
		// returns is logged.
		Debug.Log("Audio settings changed: " + AudioSettings.Reset(audioConfig));
	}

	private void OnGUI()
	{
		GUILayout.Label(string.Format("AudioSettings.outputSampleRate: {0}", AudioSettings.outputSampleRate));
		GUILayout.Label(string.Format("AudioSettings.GetConfiguration().sampleRate: {0}", AudioSettings.GetConfiguration().sampleRate));

		using (new GUILayout.HorizontalScope())
		{
			// Each button passes a one-element array to PlayTune, so every press plays a single
			// note.
			if (GUILayout.Button("Play C", GUILayout.Width(100), GUILayout.Height(100)))
			{
				toneGenerator.PlayTune(new float[] { tones[0] });
			}
			else if (GUILayout.Button("Play E", GUILayout.Width(100), GUILayout.Height(100)))
			{
				toneGenerator.PlayTune(new float[] { tones[1] });
			}
			else if (GUILayout.Button("Play G", GUILayout.Width(100), GUILayout.Height(100)))
			{
				toneGenerator.PlayTune(new float[] { tones[2] });
			}
			else if (GUILayout.Button("Play B", GUILayout.Width(100), GUILayout.Height(100)))
			{
				toneGenerator.PlayTune(new float[] { tones[3] });
			}
		}
	}
}
