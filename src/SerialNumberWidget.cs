using TMPro;

/// <summary>
/// The serial number plate: five letters or digits, then a digit.
/// </summary>
public class SerialNumberWidget : Widget
{
	protected const string Characters = "ABCDEFGHIJKLMNPQRSTUVWXZ0123456789";

	public TextMeshPro Text;

	public string SerialNumber { get; protected set; }

	public override void Init(System.Random rand)
	{
		char[] serial = new char[6];
		for (int i = 0; i < 5; i++)
		{
			serial[i] = Characters[rand.Next(Characters.Length)];
		}
		serial[5] = (char)('0' + rand.Next(10));
		SerialNumber = new string(serial);
	}

	public override void Activate()
	{
		Text.text = SerialNumber;
	}
}
