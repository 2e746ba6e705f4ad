/// <summary>
/// Names six linear and angular node state properties, from acceleration down to position and
/// orientation.
/// </summary>
public enum NodeStatePropertyType
{
  Acceleration = 0,
  AngularAcceleration = 1,
  Velocity = 2,
  AngularVelocity = 3,
  Position = 4,
  Orientation = 5,
}
