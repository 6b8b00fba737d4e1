/// <summary>
/// Plain data holder with a cost array, not a MonoBehaviour component.
/// </summary>
public class UpgradeItemSettings_CS {
	
	public int[] cost;
	
}
