// Level 2, "roll": the capsule machine.
public static class Roll
{
	public static void Build () { }
	public static void Prefabs () { }
}
