/// <summary>
/// Pairs a friend id with an amount, both public and mutable.
/// </summary>
public class GiftFriend {
	public string id;
	public int amount;

	public GiftFriend(string id, int amount) {
		this.id = id;
		this.amount = amount;
	}
}
