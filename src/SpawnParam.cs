/// <summary>
/// Holds ObstacleType, the kinds an obstacle can be: normal or tube.
/// </summary>
public class SpawnParam {

	public enum ObstacleType {
		NORMAL,
		TUBE
	}
}
