/// <summary>
/// Holds four arrays of zombie names and an enum of zombie types; every name in the arrays is also
/// an enum member, while RemoteMaleZombie1 and RemoteMaleZombie2 appear in no array.
/// </summary>
public  static class Const{
	
	/// <summary>
	/// t1 has nine entries, t2 eight, t3 seven and t4 one; array positions do not follow the enum's
	/// order.
	/// </summary>
	public static string[] t1 = new string[]{"FemaleZombie1",
		"FemaleZombie2",
		"FemaleZombie3",
		"FemaleZombie4",
		"MaleZombie1",
		"MaleZombie2",
		"MaleZombie3",
		"MaleZombie4","dog"};
	
	public static string[] t2 = new string[]{"crawlFemaleZombie1",
		"crawlMaleZombie1",
		"FatZombie1",
		"FatZombie2",
		"MaleRunZombie1",
		"MaleRunZombie2",
		"FemaleRunZombie1",
		"FemaleRunZombie2"};
	
	public static string[] t3 =    new string[]{"crawlFemaleZombie2",
		"crawlMaleZombie2", "crawlFatZombie1", "crawlFatZombie2", "FatRunZombie1", "FatRunZombie2", "pangpang_gai"};
	
	public static string[] t4 =    new string[]{"police"};
	
	
	/**
	 * 僵尸类型
	 * 
	 * */
	public enum ZombieType{
		/// <summary>
		/// Values follow declaration order from 0, so inserting or reordering members changes their
		/// integer values.
		/// </summary>
		crawlFatZombie1,
		crawlFatZombie2,
		crawlFemaleZombie1,
		crawlFemaleZombie2,
		crawlMaleZombie1,
		crawlMaleZombie2,
		dog,
		FatZombie1,
		FatZombie2,
		FemaleZombie1,
		FemaleZombie2,
		FemaleZombie3,
		FemaleZombie4,
		MaleZombie1,
		MaleZombie2,  
		MaleZombie3,
		MaleZombie4,
		pangpang_gai,
		police,
		RemoteMaleZombie1,
		RemoteMaleZombie2,
		MaleRunZombie1,
		MaleRunZombie2,
		FemaleRunZombie1,
		FemaleRunZombie2,
		FatRunZombie1,
		FatRunZombie2
	}
}
