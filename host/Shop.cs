// Level 0, the shop.
public static class Shop
{
	public static void Build () { }
	public static void Prefabs () { }
}
