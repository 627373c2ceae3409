/*
 * Value type that pairs a gold amount with a cash amount, with component-wise arithmetic,
 * comparison and scaling operators.
 */
using UnityEngine;

public struct Resource {

	public int gold;
	public int cash;

	public Resource(int gold, int cash) {
		this.gold = gold;
		this.cash = cash;
	}
	
	public static Resource operator+(Resource r1, Resource r2) {
		return new Resource(r1.gold + r2.gold, r1.cash + r2.cash);
	}
	
	public static Resource operator-(Resource r1, Resource r2) {
		return new Resource(r1.gold - r2.gold, r1.cash - r2.cash);
	}
	
	/// <summary>
	/// Ordering requires both components to agree, so it is not a total order: (5,1) and (1,5) are
	/// neither &lt;, &gt; nor ==. &gt;= holds only when both gold and cash are at least as large.
	/// </summary>
	public static bool operator>	(Resource r1, Resource r2) {
		if (r1.gold > r2.gold && r1.cash > r2.cash) {
			return true;
		}
		return false;
	}
	
	public static bool operator<	(Resource r1, Resource r2) {
		if (r2.gold > r1.gold && r2.cash > r1.cash) {
			return true;
		}
		return false;
	}
	
	public static bool operator==	(Resource r1, Resource r2) {
		if (r1.gold == r2.gold && r1.cash == r2.cash) {
			return true;
		}
		return false;
	}
	
	public static bool operator>=	(Resource r1, Resource r2) {
		if (r1.gold >= r2.gold && r1.cash >= r2.cash) {
			return true;
		}
		return false;
	}
	
	public static bool operator<=	(Resource r1, Resource r2) {
		if (r2.gold >= r1.gold && r2.cash >= r1.cash) {
			return true;
		}
		return false;
	}
	
	public static bool operator!=	(Resource r1, Resource r2) {
		if (r1.gold == r2.gold && r1.cash == r2.cash) {
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Scaling by an int multiplies exactly, in unchecked int arithmetic.
	/// </summary>
	public static Resource operator*(Resource r, int num) {
		return new Resource(r.gold*num, r.cash*num);
	}
	
	/// <summary>
	/// Scaling by double or float truncates each component toward zero; for example, (10,3)*0.5
	/// gives (5,1).
	/// </summary>
	public static Resource operator*(Resource r, double rate) {
		return new Resource((int)(r.gold*rate), (int)(r.cash*rate));
	}
	
	public static Resource operator*(Resource r, float rate) {
		return new Resource((int)(r.gold*rate), (int)(r.cash*rate));
	}
}
