// Stand-in for I2 Localization's ILocalizationParamsManager: something that gives values for {[NAME]} parameters.
namespace I2.Loc
{
	public interface ILocalizationParamsManager
	{
		string GetParameterValue(string Param);
	}
}
