/// <summary>
/// Pairs a reward group asset with a quantity, both set in serialized data.
/// </summary>
[System.Serializable]
public class RewardGroupCollection
{
	public RewardGroupSO types;
	public int quantity;
}
