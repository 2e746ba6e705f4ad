/*
 * Holds a strike's source details and returns its component term: the stored name for mod and
 * needy mod types, otherwise a lookup by type.
 */
using Assets.Scripts.Missions;

namespace Assets.Scripts.Records
{
  public class StrikeSource
  {
    public ComponentTypeEnum ComponentType;

    public string ComponentName;
    public InteractionTypeEnum InteractionType;

    public float Time;

    public string GetComponentNameTerm()
    {
      if (ComponentType == ComponentTypeEnum.Mod || ComponentType == ComponentTypeEnum.NeedyMod)
      {
        return ComponentName;
      }

      return MissionUtil.GetTermForModuleName(ComponentType);
    }
  }
}
