/// <summary>
/// One line of the pack list; times are seconds since install, End 0 meaning no end.
/// </summary>
public class Pack {
	public string IDProduct;
	public int PType;
	public string Name;
	public int WeaponId = -1;
	public int Weapon2Id = -1;
	public int Region;
	public bool Deal;
	public int Percentage;
	public long Start;
	public long End;
	public string Prefab;

	// starter, double, extreme and weapon packs are bought once
	public bool OneOff {
		get { return PType == 10 || PType == 11 || PType == 12 || PType >= 20; }
	}
}
